/*
 * Runs the map's function buttons: it shows or hides the first-purchase and lottery buttons from
 * prefs, and on a click it opens the lottery tip, the role view or the first-purchase panel from
 * the map pool. Other scripts ask for work through the static flags updateFunctionBtns and
 * showTipEnd, which Update reads and clears, so each request runs once on the next frame. initInfo
 * must run before any click, because the lottery and role views receive the MapManager it stores.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 地图功能按钮：首充、祈福（抽奖）、角色
/// </summary>
public class FunctionButtonManager : MonoBehaviour {
	//首充按钮
	public GameObject firstPayBtn;
	//祈福按钮
	public GameObject lotteryBtn;
	private MapManager mapManager;
	//需要刷新按钮
	public static bool updateFunctionBtns = false;
	//提示框关闭，恢复地图触摸
	public static bool showTipEnd = false;

	public void initInfo(MapManager mapManager){
		this.mapManager = mapManager;
		updateBtnInfo ();
	}

	void Update () {
		if (updateFunctionBtns) {
			updateFunctionBtns = false;
			updateBtnInfo ();
		}
		if (showTipEnd) {
			showTipEnd = false;
			MapManager.canTouch = true;
		}
	}

	public void updateBtnInfo(){
		// The first-purchase offer stays until the gold pack (pay point 3) is bought; the lottery
		// button appears once the lottery has been opened.
		firstPayBtn.SetActive (PlayerPrefs.GetInt ("HasBuyGold") != 1);
		lotteryBtn.SetActive (PlayerPrefs.HasKey ("showLotteryTip"));
	}

	//祈福
	public void QiFuClick(){
		SoundManager.getInstance ().Play (SoundInfo.getMusicName (FileType.SOUND_BUTTON));
		Singleton<MapPrefabPoolManager>.Instance.addPool ("LotteryTip");
		GameObject lotteryTip = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("LotteryTip").gameObject;
		lotteryTip.transform.parent = this.transform.parent;
		// Scale and position are reset after reparenting, so the pooled tip appears at full size
		// in the centre of its new parent.
		lotteryTip.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
		lotteryTip.GetComponent<RectTransform> ().localPosition = Vector3.zero;
		lotteryTip.GetComponent<Lotterydiamond> ().initInfo (mapManager);
	}

	//角色
	public void RoleClick(){
		SoundManager.getInstance ().Play (SoundInfo.getMusicName (FileType.SOUND_BUTTON));
		Singleton<MapPrefabPoolManager>.Instance.addPool ("RoleView");
		GameObject roleView = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("RoleView").gameObject;
		// Unlike the lottery tip, the role view goes two levels up, into the parent of this bar's
		// parent.
		roleView.transform.parent = this.transform.parent.parent;
		roleView.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
		roleView.GetComponent<RectTransform> ().localPosition = Vector3.zero;
		roleView.GetComponent<RoleView> ().initInfo (mapManager);
	}

	//首充
	public void FirstPayClick(){
		SoundManager.getInstance ().Play (SoundInfo.getMusicName (FileType.SOUND_BUTTON));
		// Map touches stay off until something sets showTipEnd or canTouch again.
		MapManager.canTouch = false;
		Singleton<MapPrefabPoolManager>.Instance.addPool ("FirstPayManager");
		GameObject firstPay = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("FirstPayManager").gameObject;
		firstPay.transform.parent = this.transform.parent;
		firstPay.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
		firstPay.GetComponent<RectTransform> ().localPosition = Vector3.zero;
	}
}
