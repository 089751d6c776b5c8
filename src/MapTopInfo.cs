/*
 * Keeps the map's top bar in step with AngleInfo.Angle: the texts fill on Start, and again on the
 * frame after another script sets updateInfo. updateManualTime receives a count of seconds from
 * outside and shows it as mm:ss. The diamond icon opens the shop from the map pool with open style
 * 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// 地图顶部信息栏：金币、钻石、宝石数量和宝石恢复倒计时
/// </summary>
public class MapTopInfo : MonoBehaviour {
	public Text goldInfo;
	public Text diamondInfo;
	public Text manualInfo;
	//宝石恢复计时器
	public Text timer;
	//是否需要更新信息
	public static bool updateInfo = false;
	//地图上是否有提示框打开
	public static bool onTipState = false;

	void Start () {
		initInfo ();
	}

	void Update () {
		if (updateInfo) {
			updateInfo = false;
			initInfo ();
		}
	}

	private void initInfo(){
		goldInfo.text = AngleInfo.Angle.Gold + "";
		diamondInfo.text = AngleInfo.Angle.Diamonds + "";
		initManulInfo ();
	}

	public void initManulInfo(){
		manualInfo.text = AngleInfo.Angle.Manual + "";
		// At 5 or more the timer text is cleared, so no countdown shows.
		if (AngleInfo.Angle.Manual >= 5) {
			timer.text = string.Empty;
		}
	}

	public void updateManualTime(int time){
		manualInfo.text = AngleInfo.Angle.Manual + "";
		// For example, 125 seconds shows 02:05.
		timer.text = "剩余时间 " + (time / 60).ToString ("00") + ":" + (time % 60).ToString ("00");
	}

	//点击钻石图标打开钻石商城（顶部图标进入）
	public void OnDiamondClick(){
		SoundManager.getInstance ().Play (SoundInfo.getMusicName (FileType.SOUND_BUTTON));
		Singleton<MapPrefabPoolManager>.Instance.addPool ("DiamondsShopView");
		GameObject shop = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("DiamondsShopView").gameObject;
		shop.transform.parent = this.transform.parent;
		shop.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
		shop.GetComponent<RectTransform> ().localPosition = Vector3.zero;
		shop.GetComponent<DiamondsShopView> ().initInfo (1);
	}
}
