/*
 * Offers a revive during a five-second countdown, shown by a rotating pointer. initInfo sets the
 * price from the revive count, making it free when the count is 0, and resets the timer. Update
 * ends the game when time runs out. The button either pays and revives or opens the diamond shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReviveTip : MonoBehaviour {
	public GameObject timePin;
	public Image moneyNum;
	public Sprite[] numSprites;
	public GameObject free;
	public GameObject moneyPart;
	private int times;
	private float time;

	private bool onClick;

	public void initInfo(int times){
		this.onClick = false;
		this.time = 0;
		this.times = times;
		if (times > 0) {
			free.SetActive (false);
			moneyPart.SetActive (true);
			moneyNum.gameObject.SetActive (true);
			// Count 1 shows the first number sprite; the price is times * 2 diamonds, so a count
			// of 1 costs 2.
			moneyNum.sprite = numSprites [times-1];
		} else {
			free.SetActive (true);
			moneyPart.SetActive (false);
			moneyNum.gameObject.SetActive (false);
		}
	}

	// Update is called once per frame
	void Update () {
		if (MapTopInfo.onTipState) {
			// While another tip is open, the countdown restarts from zero instead of pausing.
			time = 0;
			return;
		}
		time += Time.deltaTime;
		// The pointer turns 72 degrees a second, one full turn in 5 seconds: from 450 at the start
		// to 90 at the end, which is the same angle.
		timePin.GetComponent<RectTransform> ().eulerAngles = new Vector3 (0, 0, 450 - 72 * time);
		if (time > 5) {
			time = 0;
			GameSceneManager.gameState = GameState.FailResult;
			Singleton<GamePrefabPoolManager>.Instance.spawnPool.Despawn (this.transform);
		}
	}

	public void btnOnClick(){
		if (onClick) {
			return;
		}
		onClick = true;
		if (AngleInfo.Angle.Diamonds >= times * 2) {
			AngleInfo.Angle.Diamonds -= times * 2;

			GameSceneManager.gameState = GameState.Rivive;
			Singleton<GamePrefabPoolManager>.Instance.spawnPool.Despawn (this.transform);
		} else {
			// The flag is cleared again so the button still works after diamonds are bought.
			onClick = false;

			Singleton<MapPrefabPoolManager>.Instance.addPool("DiamondsShopView");
			GameObject diamondsShopView = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("DiamondsShopView").gameObject;
			diamondsShopView.transform.parent = this.transform.parent;
			diamondsShopView.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
			diamondsShopView.GetComponent<RectTransform> ().localPosition = Vector3.zero;
			diamondsShopView.GetComponent<DiamondsShopView> ().initInfo (2);
		}

	}
}
