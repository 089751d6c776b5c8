using UnityEngine;

public class LoadSceneManager : MonoBehaviour {

	/// <summary>
	/// A target of 1.775 is close to 1136 / 640.
	/// </summary>
	private const float wantedAspectRatio = 1.775f;

	public GameObject logo;

	private void Awake () {
	}

	/// <summary>
	/// Scaling by the inverse of the screen-to-1136x640 ratio keeps the logo's size independent of
	/// resolution.
	/// </summary>
	private void Start () {
		logo.transform.localScale = new Vector3 (1 / getWidthScale (camera), 1 / getHeightScale (camera), 1);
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
