using UnityEngine;
using System;
using System.Collections;

public class LoadSceneManager : MonoBehaviour {

	/// <summary>
	/// A target of 1.775 is close to 1136 / 640.
	/// </summary>
	private const float wantedAspectRatio = 1.775f;

	public GameObject logo;

	/// <summary>
	/// Letterboxes the camera, writes a new player's save when there is none, and lets the map
	/// load its animations and pools again on this launch.
	/// </summary>
	private void Awake () {
		setCamera ();
		if (!PlayerPrefs.HasKey ("OpenLevelId")) {
			PlayerPrefs.SetInt ("OpenLevelId", 1);
			PlayerPrefs.SetInt ("AngelManual", 5);
			PlayerPrefs.SetInt ("AngleResourse", 1);
			PlayerPrefs.SetInt ("BgVoice", 1);
			PlayerPrefs.SetInt ("SoundVoice", 1);
			PlayerPrefs.SetString ("Name", "天使");
			AngleInfo.Angle.Rank = 1;
			// Line 1: the levels whose pass gives gold; line 2: the gold of each.
			string[] rewards = Resources.Load<TextAsset> ("Config/LevelReward").text.Split ('\n');
			PrefsUtil.SetArrayInt ("LevelRewardId", Array.ConvertAll (rewards [0].Trim ().Split (','), int.Parse));
			PrefsUtil.SetArrayInt ("LevelRewardAmount", Array.ConvertAll (rewards [1].Trim ().Split (','), int.Parse));
			GamePayImpl.setAngleBase (100001);
		}
		PlayerPrefs.SetInt ("alreadyLoad", 0);
	}

	/// <summary>
	/// Scaling by the inverse of the screen-to-1136x640 ratio keeps the logo's size independent of
	/// resolution.
	/// </summary>
	private void Start () {
		logo.transform.localScale = new Vector3 (1 / getWidthScale (camera), 1 / getHeightScale (camera), 1);
		StartCoroutine (loadMap ());
	}

	/// <summary>
	/// After the logo has shown, the loading scene loads the map.
	/// </summary>
	private IEnumerator loadMap () {
		yield return new WaitForSeconds (2);
		PlayerPrefs.SetString ("LastScene", "LoadScene");
		PlayerPrefs.SetString ("LoadScene", "MapScene");
		Application.LoadLevel ("LoadingScene");
	}

	public static float getWidthScale(Camera cam){
		return Screen.width * cam.rect.width / 1136;
	}

	public static float getHeightScale(Camera cam){
		return Screen.height * cam.rect.height / 640;
	}

	private void setCamera(){
		float aspect = Screen.width * 1.0f / Screen.height;
		if (Screen.width == 640 && Screen.height == 1136) {
			this.camera.rect = new Rect (0, 0, 1, 1);
		} else {
			float normalizedWidth;
			// Wider screens get vertical bars and narrower ones horizontal bars: aspect 2.0 gives
			// normalizedWidth 0.1125, so the view is inset 0.05625 on each side.
			if (aspect > wantedAspectRatio){
				normalizedWidth = 1.0f - wantedAspectRatio / aspect;
				this.camera.rect = new Rect (normalizedWidth / 2, 0, 1.0f - normalizedWidth, 1);
			}else{
				normalizedWidth = 1.0f - aspect / wantedAspectRatio;
				this.camera.rect = new Rect (0, normalizedWidth / 2, 1, 1.0f - normalizedWidth);
			}
		}
	}
}
