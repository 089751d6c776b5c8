/*
 * Runs the role screen on the map. initInfo blocks map touches, fills the backpack grid, builds
 * the hero figure and may add a one-time role-up guide. Clicking a grid item opens a single pooled
 * prop view, and wear and sell then act on the stored prop and its grid index. Both actions update
 * the prefs-backed backpack and worn ids, the grid and the figure. closeView resets the touch and
 * figure flags and calls back into MapManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 角色界面：背包、角色属性、道具查看（穿戴、出售）
/// </summary>
public class RoleView : MonoBehaviour {
	public GridViewManager gridViewScript;
	public AngelInfoPart angleInfoScript;
	//购买翅膀后刷新界面
	public static bool showWingBtn = false;
	private MapManager mapManager;
	//查看的道具
	private PropInfo showProp;
	/// <summary>
	/// Grid index of showProp, used to change or remove its cell.
	/// </summary>
	private int showSequence;
	private GameObject propInfoView;

	public void initInfo(MapManager mapManager){
		this.mapManager = mapManager;
		MapManager.canTouch = false;
		Singleton<MapPrefabPoolManager>.Instance.addPool ("BackpackItem");
		initGridData ();
		AngelInfoPart.angelActive = true;
		AngelInfoPart.angelState = 1;
		angleInfoScript.initBaseInfo ();
		// The guide shows only once, because the pref is deleted before the guide is made.
		if (PlayerPrefs.GetInt ("guideRoleUp").Equals (1)) {
			PlayerPrefs.DeleteKey ("guideRoleUp");
			GameObject guide = Instantiate (Resources.Load<GameObject> ("Prefab/MapPool/RoleUpClickGuide"), Vector3.zero, Quaternion.identity) as GameObject;
			guide.transform.parent = this.transform;
			guide.transform.localScale = new Vector3 (1, 1, 1);
			guide.transform.localPosition = Vector3.zero;
			guide.GetComponent<RoleUpClickGuide> ().initInfo (this);
		}
	}

	void Update () {
		if (showWingBtn) {
			showWingBtn = false;
			initGridData ();
			angleInfoScript.initBaseInfo ();
		}
	}

	public void initGridData(){
		// Each backpack id becomes its PropInfo, so a prop held twice fills two cells.
		PropInfo[] props = System.Array.ConvertAll (GamePropManager.Instance.BackpackIds, ReadConfigureInfo.getPropInfo);
		gridViewScript.initItemData (this, props);
	}

	public void OnItemClick(PropInfo prop, int sequence){
		SoundManager.getInstance ().Play (SoundInfo.getMusicName (FileType.SOUND_BUTTON));
		showProp = prop;
		showSequence = sequence;
		// One prop view is reused for every click; closePropInfo despawns it and clears the field,
		// so the next click spawns a new one.
		if (propInfoView == null) {
			Singleton<MapPrefabPoolManager>.Instance.addPool ("PropInfoView");
			propInfoView = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("PropInfoView").gameObject;
			propInfoView.transform.parent = this.transform;
			propInfoView.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
			propInfoView.GetComponent<RectTransform> ().localPosition = Vector3.zero;
		}
		propInfoView.GetComponent<PropGUIView> ().initInfo (prop);
	}

	//穿戴：替换同部位的装备（换下的放回格子），没有则直接穿上
	public void OnWearClick(){
		SoundManager.getInstance ().Play (SoundInfo.getMusicName (FileType.SOUND_BUTTON));
		int[] wearIds = GamePropManager.Instance.WearDecorationIds;
		bool change = false;
		// Example: wearing a slot-3 piece while another slot-3 piece is worn overwrites the worn
		// id at that index, and the old piece goes back into the backpack and takes the clicked
		// cell.
		for (int i = 0; i < wearIds.Length; i++) {
			PropInfo wearOne = ReadConfigureInfo.getPropInfo (wearIds [i]);
			if (wearOne.DecorationID.Equals (showProp.DecorationID)) {
				wearIds [i] = showProp.Id;
				GamePropManager.Instance.addBackPackId (wearOne, 1);
				gridViewScript.changeItem (wearOne, showSequence);
				change = true;
				break;
			}
		}
		// If nothing is worn in that slot, the id is appended and the clicked cell is removed.
		if (!change) {
			List<int> ids = new List<int> (wearIds);
			ids.Add (showProp.Id);
			wearIds = ids.ToArray ();
			gridViewScript.removeItem (showSequence);
		}
		// Runs in both cases. The worn ids are saved first, because setSuit and the stat refresh
		// read them back from prefs before the figure is rebuilt.
		GamePropManager.Instance.MinusBackPackId (showProp, 1);
		GamePropManager.Instance.WearDecorationIds = wearIds;
		GamePropManager.Instance.setSuit ();
		GamePropManager.Instance.refrashAnglePreprotyInfos ();
		angleInfoScript.initBaseInfo ();
		MapAngelManager.updateInfo = true;
		closePropInfo ();
	}

	//出售
	public void OnSellClick(){
		SoundManager.getInstance ().Play (SoundInfo.getMusicName (FileType.SOUND_BUTTON));
		// A sale adds SellMoney gold and removes one unit of this id from the backpack.
		AngleInfo.Angle.Gold += showProp.SellMoney;
		GamePropManager.Instance.MinusBackPackId (showProp, 1);
		gridViewScript.removeItem (showSequence);
		GridViewManager.updateInfo = true;
		MapTopInfo.updateInfo = true;
		showResultTip (new string[]{"获得金币" + showProp.SellMoney}, string.Empty);
		closePropInfo ();
	}

	private void closePropInfo(){
		if (propInfoView != null) {
			Singleton<MapPrefabPoolManager>.Instance.spawnPool.Despawn (propInfoView.transform);
			propInfoView = null;
		}
	}

	//角色升级
	public void OnRoleUpClick(){
		Singleton<MapPrefabPoolManager>.Instance.addPool ("RoleUpTip");
		GameObject obj = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("RoleUpTip").gameObject;
		obj.transform.parent = this.transform;
		obj.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
		obj.GetComponent<RectTransform> ().localPosition = Vector3.zero;
		obj.GetComponent<RoleUpTip> ().initInfo (this);
	}

	public void closeView(){
		SoundManager.getInstance ().Play (SoundInfo.getMusicName (FileType.SOUND_BUTTON));
		closePropInfo ();
		AngelInfoPart.angelActive = false;
		MapAngelManager.updateInfo = true;
		MapManager.canTouch = true;
		// The touch and figure flags are reset before MapManager checks the fight value and pay
		// tips, and the view goes back to the pool last.
		mapManager.chargeFightChange ();
		mapManager.dealPayTip ();
		Singleton<MapPrefabPoolManager>.Instance.spawnPool.Despawn (this.transform);
	}

	public void showResultTip(string[] texts, string suitDesc){
		StartCoroutine (showResultTips (texts, suitDesc));
	}

	/// <summary>
	/// The suit text, when given, shows after the other texts, and each floating text starts 0.8
	/// seconds after the one before it.
	/// </summary>
	private IEnumerator showResultTips(string[] texts, string suitDesc){
		List<string> showTips = new List<string> (texts);
		if (!string.IsNullOrEmpty (suitDesc)) {
			showTips.Add (suitDesc);
		}
		Singleton<MapPrefabPoolManager>.Instance.addPool ("GetDropDesc");
		for (int i = 0; i < showTips.Count; i++) {
			GameObject descObj = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("GetDropDesc").gameObject;
			descObj.transform.parent = this.transform.parent;
			descObj.GetComponent<RectTransform> ().localPosition = Vector3.zero;
			descObj.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
			descObj.GetComponent<GetDropDesc> ().initInfo (showTips [i]);
			yield return new WaitForSeconds (0.8f);
		}
	}
}
