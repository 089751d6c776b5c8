/*
 * Lets the player sell backpack props of type 1 by quality tier. Five toggle pairs, OnCheck_N to
 * select and OnChoice_N to deselect, map tiers 1 to 5 onto item qualities 2 to 6. Each toggle
 * keeps a flag per tier in choice_types and adds or subtracts that tier's total sell price in
 * money. OnConfirmBtnClick credits money as gold, removes each backpack prop in a selected tier,
 * shows a popup with the amount, clears all selections and rebuilds the roleView grid.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PropSaleTip : MonoBehaviour {
	public GameObject[] choice_btns;
	public Text moneyInfo;
	public Text totleMoney;
	/// <summary>
	/// Running total of sell prices for the selected tiers, shown in moneyInfo.
	/// </summary>
	private int money;

	/// <summary>
	/// One flag per tier, 1 when selected; the index is the item quality minus 2.
	/// </summary>
	private int[] choice_types = new int[5];
	private RoleView roleView;
	private bool onClickPro;

	public void initInfo(RoleView roleView){
		this.roleView = roleView;

		this.choice_types = new int[5];
		// money is zeroed before the two checks run, so the starting total covers just the white
		// and green tiers.
		this.money = 0;
		this.totleMoney.text = AngleInfo.Angle.Gold+"";
		for (int i = 0; i < choice_btns.Length; i++) {
			choice_btns [i].SetActive (false);
		}
		// The white and green tiers start selected each time the tip opens.
		OnCheck_1Click ();
		OnCheck_2Click ();
	}

	//出售
	public void OnConfirmBtnClick(){
		// Blocks a second confirm until this one finishes.
		if (onClickPro) {
			return;
		}
		onClickPro = true;

		//添加金币
		AngleInfo.Angle.Gold += money;
		this.totleMoney.text = AngleInfo.Angle.Gold+"";

		//删除道具
		PropInfo propInfo = new PropInfo ();
		List<PropInfo> propList = new List<PropInfo> ();
		// An id that appears twice in BackpackIds gives two entries, and each entry is removed one
		// unit at a time.
		for (int i = 0; i < GamePropManager.Instance.BackpackIds.Length; i++) {
			propInfo = ReadConfigureInfo.getPropInfo (GamePropManager.Instance.BackpackIds [i]);
			if (propInfo.Type.Equals (1)) {
				// Quality 2 maps to index 0 and quality 6 maps to index 4.
				if (choice_types[propInfo.Quality-2].Equals(1)) {
					propList.Add (propInfo);
				}
			}
		}

		//添加 获得出售弹出框
		Singleton<MapPrefabPoolManager>.Instance.addPool ("GetDropDesc");
		GameObject getDropDesc = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("GetDropDesc").gameObject;
		getDropDesc.transform.parent = this.transform.parent;
		getDropDesc.GetComponent<RectTransform> ().localPosition = Vector3.zero;
		getDropDesc.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
		getDropDesc.GetComponent<GetDropDesc> ().initInfo ("获得金币" + money);

		MapTopInfo.updateInfo = true;

		// Removal waits until the list is built, so BackpackIds is not changed while it is being
		// walked.
		for (int i = 0; i < propList.Count; i++) {
			GamePropManager.Instance.MinusBackPackId (propList [i], 1);
		}
		propList = new List<PropInfo> ();
		this.money = 0;

		moneyInfo.text = "0";

		// After a sale no tier stays selected, whereas initInfo preselects two.
		choice_types = new int[5]; 

		for (int i = 0; i < choice_btns.Length; i++) {
			choice_btns [i].SetActive (false);
		}

		roleView.initGridData ();
		onClickPro = false;
	}

	//取消
	public void OnCancelBtnClick(){
		if (onClickPro) {
			return;
		}

		// Returns the tip to the pool instead of destroying it, so initInfo must reset its state
		// on the next spawn.
		Singleton<MapPrefabPoolManager>.Instance.spawnPool.Despawn(this.transform);
	}

	/// <summary>
	/// 白色出售
	/// </summary>
	public void OnCheck_1Click(){
		choice_btns[0].SetActive (true);
		choice_types [0] = 1;
		// Select and deselect scan the backpack the same way, so switching a tier on and off nets
		// zero while the backpack is unchanged. For example, two quality 2 items selling for 10
		// each add 20 here, and OnChoice_1Click subtracts 20.
		PropInfo propInfo = new PropInfo ();
			for (int j = 0; j < GamePropManager.Instance.BackpackIds.Length; j++) {
				propInfo = ReadConfigureInfo.getPropInfo (GamePropManager.Instance.BackpackIds [j]);
				if (propInfo.Type.Equals (1)) {
					if(propInfo.Quality.Equals(2)){
						money += propInfo.SellMoney;
					}
				}
			}
		moneyInfo.text = string.Empty + money;
	}

	/// <summary>
	/// Deselecting subtracts the tier's sum as the backpack stands now.
	/// </summary>
	public void OnChoice_1Click(){
		choice_btns[0].SetActive (false);
		choice_types [0] = 0;
		PropInfo propInfo = new PropInfo ();
		for (int j = 0; j < GamePropManager.Instance.BackpackIds.Length; j++) {
			propInfo = ReadConfigureInfo.getPropInfo (GamePropManager.Instance.BackpackIds [j]);
			if (propInfo.Type.Equals (1)) {
				if(propInfo.Quality.Equals(2)){
					money -= propInfo.SellMoney;
				}
			}
		}
		moneyInfo.text = string.Empty + money;
	}

	/// <summary>
	/// 绿色出售
	/// </summary>
	public void OnCheck_2Click(){
		choice_btns[1].SetActive (true);
		choice_types [1] = 1;
		PropInfo propInfo = new PropInfo ();
		for (int j = 0; j < GamePropManager.Instance.BackpackIds.Length; j++) {
			propInfo = ReadConfigureInfo.getPropInfo (GamePropManager.Instance.BackpackIds [j]);
			if (propInfo.Type.Equals (1)) {
				if(propInfo.Quality.Equals(3)){
					money += propInfo.SellMoney;
				}
			}
		}
		moneyInfo.text = string.Empty + money;
	}

	public void OnChoice_2Click(){
		choice_btns[1].SetActive (false);
		choice_types [1] = 0;
		PropInfo propInfo = new PropInfo ();
		for (int j = 0; j < GamePropManager.Instance.BackpackIds.Length; j++) {
			propInfo = ReadConfigureInfo.getPropInfo (GamePropManager.Instance.BackpackIds [j]);
			if (propInfo.Type.Equals (1)) {
				if(propInfo.Quality.Equals(3)){
					money -= propInfo.SellMoney;
				}
			}
		}
		moneyInfo.text = string.Empty + money;
	}

	/// <summary>
	/// 蓝色出售
	/// </summary>
	public void OnCheck_3Click(){
		// Blue tier: quality 4, flag index 2.
		choice_btns[2].SetActive (true);
		choice_types [2] = 1;
		PropInfo propInfo = new PropInfo ();
		for (int j = 0; j < GamePropManager.Instance.BackpackIds.Length; j++) {
			propInfo = ReadConfigureInfo.getPropInfo (GamePropManager.Instance.BackpackIds [j]);
			if (propInfo.Type.Equals (1)) {
				if(propInfo.Quality.Equals(4)){
					money += propInfo.SellMoney;
				}
			}
		}
		moneyInfo.text = string.Empty + money;
	}

	public void OnChoice_3Click(){
		choice_btns[2].SetActive (false);
		choice_types [2] = 0;
		PropInfo propInfo = new PropInfo ();
		for (int j = 0; j < GamePropManager.Instance.BackpackIds.Length; j++) {
			propInfo = ReadConfigureInfo.getPropInfo (GamePropManager.Instance.BackpackIds [j]);
			if (propInfo.Type.Equals (1)) {
				if(propInfo.Quality.Equals(4)){
					money -= propInfo.SellMoney;
				}
			}
		}
		moneyInfo.text = string.Empty + money;
	}

	/// <summary>
	/// 紫色出售
	/// </summary>
	public void OnCheck_4Click(){
		// Purple tier: quality 5, flag index 3.
		choice_btns[3].SetActive (true);
		choice_types [3] = 1;
		PropInfo propInfo = new PropInfo ();
		for (int j = 0; j < GamePropManager.Instance.BackpackIds.Length; j++) {
			propInfo = ReadConfigureInfo.getPropInfo (GamePropManager.Instance.BackpackIds [j]);
			if (propInfo.Type.Equals (1)) {
				if(propInfo.Quality.Equals(5)){
					money += propInfo.SellMoney;
				}
			}
		}
		moneyInfo.text = string.Empty + money;
	}
	public void OnChoice_4Click(){
		choice_btns[3].SetActive (false);
		choice_types [3] = 0;
		PropInfo propInfo = new PropInfo ();
		for (int j = 0; j < GamePropManager.Instance.BackpackIds.Length; j++) {
			propInfo = ReadConfigureInfo.getPropInfo (GamePropManager.Instance.BackpackIds [j]);
			if (propInfo.Type.Equals (1)) {
				if(propInfo.Quality.Equals(5)){
					money -= propInfo.SellMoney;
				}
			}
		}
		moneyInfo.text = string.Empty + money;
	}

	/// <summary>
	/// 金色出售
	/// </summary>
	public void OnCheck_5Click(){
		// Gold tier: quality 6, flag index 4.
		choice_btns[4].SetActive (true);
		choice_types [4] = 1;
		PropInfo propInfo = new PropInfo ();
		for (int j = 0; j < GamePropManager.Instance.BackpackIds.Length; j++) {
			propInfo = ReadConfigureInfo.getPropInfo (GamePropManager.Instance.BackpackIds [j]);
			if (propInfo.Type.Equals (1)) {
				if(propInfo.Quality.Equals(6)){
					money += propInfo.SellMoney;
				}
			}
		}
		moneyInfo.text = string.Empty + money;
	}

	public void OnChoice_5Click(){
		choice_btns[4].SetActive (false);
		choice_types [4] = 0;
		PropInfo propInfo = new PropInfo ();
		for (int j = 0; j < GamePropManager.Instance.BackpackIds.Length; j++) {
			propInfo = ReadConfigureInfo.getPropInfo (GamePropManager.Instance.BackpackIds [j]);
			if (propInfo.Type.Equals (1)) {
				if(propInfo.Quality.Equals(6)){
					money -= propInfo.SellMoney;
				}
			}
		}
		moneyInfo.text = string.Empty + money;
	}
}
