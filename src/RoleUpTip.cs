/*
 * Rank-up panel. initInfo fills in current stats, per-rank gains, the gold cost of the next rank
 * and both rank numbers as digit sprites, and may add a one-time click guide. OnUpBtnClick spends
 * gold, raises Rank, reruns initInfo to redraw, then plays doUpAnim; without enough gold it opens
 * the gold purchase tip instead.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class RoleUpTip : MonoBehaviour {

	public Image[] currentLevels;
	public Image[] nextLevels;
	public Text attackInfo;
	public Text healthInfo;
	public Text protectInfo;
	public Text addAttack;
	public Text addHealth;
	public Text addProtect;
	public Text needGold;
	public Text currentGold;

	public Sprite[] numSprites;

	/// <summary>
	/// Gains per rank in attack, protect, health order. They are set only for "AngleResourse" 1 or
	/// 3; any other value keeps the previous array, which is all zeros on a fresh panel.
	/// </summary>
	private int[] addValue = new int[3];
	private int needmoney;
	private RoleView roleViewScript;
	private RoleUpTip roleUpTip;
	public Image roleImg;
	/// <summary>
	/// Blocks further upgrades until the 3.5 seconds of doUpAnim have passed.
	/// </summary>
	private bool clickProtect;

	public void initInfo(RoleView roleViewScript)
	{
		this.roleViewScript = roleViewScript;
		// Passed to the click guide so that its tap calls OnUpBtnClick on this panel.
		roleUpTip = this.gameObject.GetComponent<RoleUpTip> ();
		AngelInfoPart.angelState = 2;
		attackInfo.text = AngleInfo.Angle.AttackLevel + "";
		healthInfo.text = AngleInfo.Angle.Health + "";
		protectInfo.text = AngleInfo.Angle.ProtectLevel + "";
		if (PlayerPrefs.GetInt ("AngleResourse").Equals(1)) {
			addValue = new int[]{20,20,240};
			roleImg.sprite =  Resources.Load<SpriteRenderer> ("Prefab/role_img_1").sprite;
		}
		else if(PlayerPrefs.GetInt("AngleResourse").Equals(3))
		{
			addValue = new int[]{40,40,480};
			roleImg.sprite =  Resources.Load<SpriteRenderer> ("Prefab/role_img_3").sprite;
		}

		addAttack.text = addValue[0] + "";
		addProtect.text = addValue[1] + "";
		addHealth.text = addValue[2] + "";
		// The cost is looked up for the rank being reached, not the current one.
		needmoney = ReadConfigureInfo.getRoleUpNeed(AngleInfo.Angle.Rank +1);
		if (needmoney > AngleInfo.Angle.Gold) {
			needGold.color = ColorUtil._red;
		} else {
			needGold.color = ColorUtil._waite;
		}
		needGold.text = needmoney + "";
		currentGold.text = AngleInfo.Angle.Gold + "";
		// Ranks are drawn with digit sprites: 7 shows 0 and 7, and 42 shows 4 and 2, each with the
		// third image hidden, while 135 shows 1, 3 and 5.
		if (AngleInfo.Angle.Rank < 10) {
			currentLevels [0].sprite = numSprites [0];
			currentLevels [1].sprite = numSprites [AngleInfo.Angle.Rank];
			currentLevels [2].gameObject.SetActive (false);
		}else if (AngleInfo.Angle.Rank < 100) {
			currentLevels [0].sprite = numSprites [AngleInfo.Angle.Rank / 10];
			currentLevels [1].sprite = numSprites [AngleInfo.Angle.Rank % 10];
			currentLevels [2].gameObject.SetActive (false);
		} else {
			currentLevels [0].sprite = numSprites [AngleInfo.Angle.Rank / 100];
			currentLevels [1].sprite = numSprites [AngleInfo.Angle.Rank % 100 / 10];
			currentLevels [2].sprite = numSprites [AngleInfo.Angle.Rank % 100 % 10];
			currentLevels [2].gameObject.SetActive (true);
		}

		if (AngleInfo.Angle.Rank+1 < 10) {
			nextLevels [0].sprite = numSprites [0];
			nextLevels [1].sprite = numSprites [AngleInfo.Angle.Rank+1];
			nextLevels [2].gameObject.SetActive (false);
		}else if (AngleInfo.Angle.Rank+1 < 100) {
			nextLevels [0].sprite = numSprites [(AngleInfo.Angle.Rank+1) / 10];
			nextLevels [1].sprite = numSprites [(AngleInfo.Angle.Rank+1) % 10];
			nextLevels [2].gameObject.SetActive (false);
		} else {
			nextLevels [0].sprite = numSprites [(AngleInfo.Angle.Rank+1) / 100];
			nextLevels [1].sprite = numSprites [(AngleInfo.Angle.Rank+1) % 100 / 10];
			nextLevels [2].sprite = numSprites [(AngleInfo.Angle.Rank+1) % 100 % 10];
			nextLevels [2].gameObject.SetActive (true);
		}

		// Deleting the key makes the guide appear once per set, so the initInfo rerun after an
		// upgrade adds no second guide.
		if (PlayerPrefs.HasKey ("RoleUpTip")
			&& PlayerPrefs.GetInt ("RoleUpTip") > 0) {
			PlayerPrefs.DeleteKey ("RoleUpTip");
			GameObject obj = Instantiate (Resources.Load<GameObject> ("Prefab/MapPool/RoleUpTipClick"),Vector3.zero,Quaternion.identity)as GameObject;
			obj.transform.parent = this.transform.parent;
			obj.transform.localScale = new Vector3 (1,1,1);
			obj.transform.localPosition = Vector3.zero;
			obj.GetComponent<RoleUpTipClick>().initInfo(roleUpTip);
		}
	}

	public void OnUpBtnClick()
	{
		if (AngleInfo.Angle.Gold >= needmoney) {
			if (clickProtect) {
				return;
			}
			clickProtect = true;
			// Gold and Rank change before initInfo runs again, so the redraw shows the new rank,
			// the next cost and the next target.
			AngleInfo.Angle.Gold -= needmoney;
			AngleInfo.Angle.Rank++;
			GamePropManager.Instance.refrashAnglePreprotyInfos ();
			initInfo (roleViewScript);
			roleViewScript.angleInfoScript.initBaseInfo ();
			StartCoroutine (doUpAnim ());
		} else {
			Singleton<MapPrefabPoolManager>.Instance.addPool("BuyGoldTip");
			GameObject obj = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn("BuyGoldTip").gameObject;
			obj.transform.parent = this.transform.parent;
			obj.GetComponent<RectTransform>().localScale = new Vector3 (1, 1, 1);
			obj.GetComponent<RectTransform>().localPosition = Vector3.zero;
			obj.GetComponent<BuyGoldTip>().initInfo(2);
		}
		// Set on both branches, including when only the purchase tip opens.
		MapTopInfo.updateInfo = true;
	}

	IEnumerator doUpAnim()
	{
		Singleton<MapPrefabPoolManager>.Instance.addPool("role_up");
		GameObject enterTip = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn("role_up").gameObject;
		enterTip.transform.parent = this.transform;
		enterTip.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
		enterTip.GetComponent<RectTransform>().localPosition = new Vector3(-154,106);
		yield return new WaitForSeconds (1.0f);
		// The lines pair desc entries 0, 1 and 2 with the attack, health and protect gains, which
		// sit in addValue at 0, 2 and 1.
		string[] infos = new string[]{GlobalManager.desc[0]+addValue[0],GlobalManager.desc[1]+addValue[2],GlobalManager.desc[2]+addValue[1]};
		roleViewScript.showResultTip (infos,string.Empty);
		yield return new WaitForSeconds (2.5f);
		clickProtect = false;
	}

	public void OnCLoseBtnClick()
	{
		// Closing gives back the state set to 2 in initInfo, and the tap guard, whose reset in
		// doUpAnim stops with the pooled panel.
		AngelInfoPart.angelState = 1;
		clickProtect = false;
		Singleton<MapPrefabPoolManager>.Instance.spawnPool.Despawn(this.transform);
	}
}
