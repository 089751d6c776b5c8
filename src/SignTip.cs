/*
 * Runs the seven-day sign-in panel. initInfo stores the map manager and the zero-based day, labels
 * the day and shows a mark for each day already signed. OnSignClick signs that day once, saves the
 * marks, adds the day's reward from Config/SignReward to AngleInfo.Angle and opens a
 * SignRewardTip. OnCloseClick despawns the panel and calls back the map manager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// 七日签到
/// </summary>
public class SignTip : MonoBehaviour {
	//已签到标记
	public GameObject[] signMarks;
	public Text dayInfo;
	private MapManager mapManager;
	private int signDay;

	public void initInfo(MapManager mapManager, int signDay, int openStyle){
		this.mapManager = mapManager;
		this.signDay = signDay;
		dayInfo.text = "第" + (signDay + 1) + "天";
		int[] marks = getSignMarks ();
		// Assumes at least seven signMarks, one per day; marks[i] is 1 for a signed day.
		for (int i = 0; i < 7; i++) {
			signMarks [i].SetActive (marks [i].Equals (1));
		}
	}

	private int[] getSignMarks(){
		// No marks are saved before the first sign of a cycle.
		int[] marks = PrefsUtil.GetArrayInt ("signMark");
		// When fewer than seven values are saved, all seven days read as unsigned, and
		// marks[signDay] stays in range for signDay 0 to 6.
		return marks.Length < 7 ? new int[7] : marks;
	}

	//签到
	public void OnSignClick(){
		SoundManager.getInstance ().Play (SoundInfo.getMusicName (FileType.SOUND_BUTTON));
		int[] marks = getSignMarks ();
		// A day already signed returns before any reward is given, so one day pays out at most
		// once.
		if (marks [signDay].Equals (1)) {
			return;
		}
		marks [signDay] = 1;
		PrefsUtil.SetArrayInt ("signMark", marks);
		signMarks [signDay].SetActive (true);

		// Each line of the table is one day's reward: its kind and amount, e.g. "Gold 2000".
		string[] reward = Resources.Load<TextAsset> ("Config/SignReward").text.Split ('\n') [signDay].Trim ().Split (' ');
		int count = int.Parse (reward [1]);
		if (reward [0].Equals ("Gold")) {
			AngleInfo.Angle.Gold += count;
		} else if (reward [0].Equals ("Diamonds")) {
			AngleInfo.Angle.Diamonds += count;
		} else {
			AngleInfo.Angle.Manual += count;
			if (AngleInfo.Angle.Manual >= 5) {
				PlayerPrefs.SetInt ("startRevivorManual", 0);
			}
		}

		GameObject product = Instantiate (Resources.Load<GameObject> ("Prefab/Pool/SignReward"), Vector3.zero, Quaternion.identity) as GameObject;
		product.transform.parent = this.transform.parent;
		product.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
		product.GetComponent<RectTransform> ().localPosition = Vector3.zero;
		product.GetComponent<SignRewardTip> ().initInfo (signDay);
		MapTopInfo.updateInfo = true;
	}

	public void OnCloseClick(){
		SoundManager.getInstance ().Play (SoundInfo.getMusicName (FileType.SOUND_BUTTON));
		Singleton<MapPrefabPoolManager>.Instance.spawnPool.Despawn (this.transform);
		mapManager.dealMapSceneTip ();
	}
}
