/*
 * Fills the pack's texts, starts payment for pay point 3 on buy, and on close puts the tip back
 * into the map pool. When opened from the top icon (openStyle 1), it marks a tip as open and hides
 * the role figure if it was showing, then undoes both on close.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 金币礼包：购买计费点3，获得10000金币
/// </summary>
public class BuyGoldTip : MonoBehaviour {

	public Text goldNum;

	public Text price;

	//打开的方式，1－顶部图标进入
	private int openStyle;

	/// <summary>
	/// Records whether this tip hid the role figure, so that closing restores angelState only in
	/// that case.
	/// </summary>
	private bool changeRole = false;

	public void initInfo(int openStyle){
		this.openStyle = openStyle;
		if (openStyle.Equals (1)) {
			if (AngelInfoPart.angelActive) {
				changeRole = true;
				AngelInfoPart.angelState = 2;
			}
			MapTopInfo.onTipState = true;
		}
		goldNum.text = "10000";
		// Prices are kept in fen, so 600 shows 6元.
		price.text = PayInfo.getPayInfo (3).getMoney () / 100f + "元";
	}

	public void BtnBuyClick(){
		SoundManager.getInstance ().Play (SoundInfo.getMusicName (FileType.SOUND_BUTTON));
		GameManager.getPayInstance ().pay (3);
	}

	public void BtnCloseClick(){
		if (openStyle.Equals (1)) {
			MapTopInfo.onTipState = false;
			if (changeRole) {
				changeRole = false;
				AngelInfoPart.angelState = 1;
			}
		}
		SoundManager.getInstance ().Play (SoundInfo.getMusicName (FileType.SOUND_BUTTON));
		Singleton<MapPrefabPoolManager>.Instance.spawnPool.Despawn (transform);
	}
}
