/*
 * A modal tip for one pay point: it blocks map touches, shows the offer image and the price from
 * the pay table, and on either button turns touches back on and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 计费提示：显示一个计费点的礼包和价格，确认后支付
/// </summary>
public class GamePayTip : MonoBehaviour {

	public Image offer;

	public Text price;

	private int payPoint;

	public void initInfo(int payPoint){
		this.payPoint = payPoint;
		MapManager.canTouch = false;
		// The offer image comes from a prefab whose name ends with the pay point number.
		offer.sprite = Resources.Load<SpriteRenderer> ("Prefab/payPrefab/pay_" + payPoint).sprite;
		// Prices are kept in fen, so 600 shows 6元.
		price.text = PayInfo.getPayInfo (payPoint).getMoney () / 100f + "元";
	}

	public void OnPayClick(){
		SoundManager.getInstance ().Play (SoundInfo.getMusicName (FileType.SOUND_BUTTON));
		GameManager.getPayInstance ().pay (payPoint);
		MapManager.canTouch = true;
		Destroy (this.gameObject);
	}

	public void OnCloseClick(){
		SoundManager.getInstance ().Play (SoundInfo.getMusicName (FileType.SOUND_BUTTON));
		MapManager.canTouch = true;
		Destroy (this.gameObject);
	}
}
