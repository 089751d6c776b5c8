/*
 * Shows one diamond shop tier and starts payment for its pay point when bought.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 钻石商城的一档：钻石数量和价格，购买走它的计费点
/// </summary>
public class DiamondsShopItem : MonoBehaviour {

	public Text diamonds;

	public Text price;

	/// <summary>
	/// Set by initInfo and passed to the pay instance on the buy click, so initInfo must run first.
	/// </summary>
	private int payPoint;

	public void initInfo(DiamondsShopInfo info){
		payPoint = info.PayPoint;
		diamonds.text = info.Diamonds + "";
		// Prices are kept in fen, so 10 shows 0.1元.
		price.text = PayInfo.getPayInfo (payPoint).getMoney () / 100f + "元";
	}

	public void BtnBuyClick(){
		SoundManager.getInstance ().Play (SoundInfo.getMusicName (FileType.SOUND_BUTTON));
		GameManager.getPayInstance ().pay (payPoint);
	}
}
