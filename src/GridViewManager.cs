/*
 * Lays out a backpack grid four cells wide. initItemData merges stackable props by Id, sizes the
 * scroll content and starts waitLoad, which one frame later spawns pooled item cells and then
 * empty padding cells. moveListener runs after loading and on scrolling, and keeps active only the
 * cells near the visible page. removeItem and changeItem update a cell in place and refresh the
 * upgrade markers (canUp) of equipment cells, comparing Worth per DecorationID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GridViewManager : MonoBehaviour {

	public GameObject viewContent;
	private GameObject[] itemObjs;
	private BackpackItem[] itemScripts;
	[HideInInspector] public int clickSequence;
	private RoleView roleViewScript;
	public Text moneyInfo;

	private Vector3 startPosition = new Vector3 (-146, -44, 0); 
	private float offX = 96;
	private float offY = 92;
	private float column = 4;
	private List<PropInfo> orderprops;
	private int currentPage;
	private bool loadComplete;
	/// <summary>
	/// Static flag any code can raise; the next Update clears it and refreshes the gold label.
	/// </summary>
	public static bool updateInfo = false;

	public void OnSaleAllClick(){
		Singleton<MapPrefabPoolManager>.Instance.addPool ("PropSaleTip");
		GameObject saleTip = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("PropSaleTip").gameObject;
		saleTip.transform.parent = transform.parent.parent.parent;
		saleTip.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
		saleTip.GetComponent<RectTransform> ().localPosition = Vector3.zero;
		saleTip.GetComponent<PropSaleTip> ().initInfo (roleViewScript);
	}

	public void doItemClick(){
		roleViewScript.OnItemClick (orderprops [clickSequence], clickSequence);
	}
		
	public void closeBtnClick(){
		roleViewScript.closeView ();
	}

	void Update () {
		if (updateInfo) {
			updateInfo = false;
			moneyInfo.text = AngleInfo.Angle.Gold+string.Empty;
		}
	}

	public void initItemData(RoleView roleViewScript, PropInfo[] props){
		moneyInfo.text = AngleInfo.Angle.Gold+string.Empty;
		loadComplete = false;
		this.roleViewScript = roleViewScript;
		clear ();
		orderprops = new List<PropInfo> ();
		// Overlapping props keep only their first entry per Id, and all others keep one entry
		// each; the stack size is counted later in waitLoad.
		for (int i = 0; i < props.Length; i++) {
			if (props [i].Overlap) {
				bool had = false;
				for(int l = 0; l < orderprops.Count; l++){
					if(props[i].Id == orderprops [l].Id){
						had = true;
						break;
					}
				}
				if (!had) {
					orderprops.Add (props [i]);
				}
			} else {
				orderprops.Add (props [i]);
			}
		}
		// Height is the row count times the 92-unit row pitch, rounding up: 9 props give
		// (9/4+1)*92 = 276, and 8 give 2*92 = 184.
		if (orderprops.Count % 4 != 0) {
			viewContent.GetComponent<RectTransform> ().sizeDelta = new Vector2 (viewContent.GetComponent<RectTransform> ().sizeDelta.x, (orderprops.Count / 4 + 1) * 92);
		} else {
			viewContent.GetComponent<RectTransform> ().sizeDelta = new Vector2 (viewContent.GetComponent<RectTransform> ().sizeDelta.x, orderprops.Count / 4 * 92);
		}
		// The cells are spawned in waitLoad, one frame later; a load still running stops first.
		StopAllCoroutines ();
		StartCoroutine (waitLoad());
	}

	private IEnumerator waitLoad(){
		yield return 0;
		viewContent.GetComponent<RectTransform> ().localPosition = new Vector3 (0, 0, 0);
		// Slots are rounded up to whole rows with a floor of 20 cells: 9 props give 20 slots, 23
		// give 24, and 28 give 28.
		if (orderprops.Count % 4 != 0) {
			if ((orderprops.Count / 4 + 1) * 4 > 20) {
				itemObjs = new GameObject[(orderprops.Count / 4 + 1) * 4];
			} else {
				itemObjs = new GameObject[20];
			}
		}else{
			if (orderprops.Count > 20) {
				itemObjs = new GameObject[orderprops.Count];
			} else {
				itemObjs = new GameObject[20];
			}
		}
		itemScripts = new BackpackItem[orderprops.Count];
		for (int i = 0; i < orderprops.Count; i++) {
			// Past the 31st cell each spawn waits a frame, spreading large backpacks over several
			// frames.
			if(i > 30){
				yield return 1;
			}
			itemObjs [i] = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("BackpackItem").gameObject;
			itemObjs [i].transform.parent = viewContent.transform;
			itemObjs [i].transform.localScale = new Vector3 (1, 1, 1);
			// Cell i sits in column i % 4 and row i / 4; cell 5 lands at (-146+96, -44-92) = (-50,
			// -136).
			int col_y = (int)(i / column);
			itemObjs [i].GetComponent<RectTransform> ().localPosition = new Vector3 (startPosition.x + i % column * offX, startPosition.y - col_y * offY, 0);
			itemScripts [i] = itemObjs [i].GetComponent<BackpackItem> ();
			// Stackable props show how many times their Id occurs in BackpackIds; others show 1.
			itemScripts [i].initInfo (orderprops [i], orderprops [i].Overlap ? System.Array.FindAll (GamePropManager.Instance.BackpackIds, id => id == orderprops [i].Id).Length : 1, i, roleViewScript.gridViewScript);
		}
		// The prop guide shows once: the key is deleted before the guide is spawned over the first
		// cell.
		if (PlayerPrefs.HasKey ("guideProp")) {
			if (PlayerPrefs.GetInt ("guideProp").Equals (1)) {
				PlayerPrefs.DeleteKey ("guideProp");
				GameObject tip = Instantiate (Resources.Load<GameObject> ("Prefab/MapPool/PropLookGuide"), Vector3.zero, Quaternion.identity) as GameObject;
				tip.transform.parent = viewContent.transform.parent.parent.parent;
				tip.transform.localScale = new Vector3 (1, 1, 1);
				tip.transform.localPosition = new Vector3 (-4, 5, 0);
				tip.GetComponent<PropLookGuide> ().initInfo (roleViewScript.gridViewScript, orderprops [0]);
			}
		}
		Singleton<MapPrefabPoolManager>.Instance.addPool ("NullPropView");
		for (int i = orderprops.Count; i < itemObjs.Length; i++) {
			if(i > 30){
				yield return 10;
			}
			int col_y = (int)(i / column);
			itemObjs [i] = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("NullPropView").gameObject;
			itemObjs [i].transform.parent = viewContent.transform;
			itemObjs [i].transform.localScale = new Vector3 (1, 1, 1);
			itemObjs [i].GetComponent<RectTransform> ().localPosition = new Vector3 (startPosition.x + i % column * offX, startPosition.y - col_y * offY, 0);
		}
		loadComplete = true;
		moveListener ();
	}

	public void moveListener(){
		if (!loadComplete) {
			return;
		}
		// Each page spans 463 units of scroll, and cells are grouped 30 per block; blocks from
		// currentPage-2 through currentPage+1 stay active. At y = 1000, page 2 keeps cells 0 to
		// 119 and hides the rest.
		currentPage = (int)(viewContent.GetComponent<RectTransform> ().localPosition.y / 463);
		for(int i = 0;i < itemObjs.Length;i++){
			if (itemObjs [i] != null) {
				if (i / 30 < currentPage - 2 || i / 30 > currentPage + 1) {
					itemObjs [i].SetActive (false);
				} else {
					itemObjs [i].SetActive (true);
				}
			}
		}
	}

	/// <summary>
	/// Hides the cell and fires its destroy event; the entry stays in orderprops, so indices of
	/// later cells do not shift.
	/// </summary>
	public void removeItem(int itemSequeue){
		itemScripts [itemSequeue].IsVisible = false;
		itemScripts [itemSequeue].DestroyEvent ();
		if (orderprops [itemSequeue].Type.Equals (1)) {
			changeCanup (itemSequeue);
		}
	}

	/// <summary>
	/// Finds the worn item sharing the removed prop's DecorationID, then marks each visible
	/// equipment cell of that slot whose Worth beats the worn one; it stops after the first match.
	/// </summary>
	private void changeCanup(int itemSequeue){
		for (int i = 0; i < GamePropManager.Instance.WearDecorationIds.Length; i++) {
			PropInfo wearEquip = ReadConfigureInfo.getPropInfo (GamePropManager.Instance.WearDecorationIds [i]);
			if (orderprops [itemSequeue].DecorationID.Equals (wearEquip.DecorationID)) {
				for(int j = 0;j < orderprops.Count;j++){
					if(orderprops[j].Type.Equals(1)){
						if(orderprops[j].DecorationID.Equals(wearEquip.DecorationID)){
							if(itemScripts[j].IsVisible && orderprops[j].Worth > wearEquip.Worth){
								itemScripts[j].canUp.gameObject.SetActive(true);
							}else{
								itemScripts[j].canUp.gameObject.SetActive(false);
							}
						}
					}
				}
				break;
			}
		}
	}

	public void changeItem(PropInfo newProp,int itemSequeue){
		itemScripts [itemSequeue].updateInfo (newProp);
		PropInfo oldProp = orderprops [itemSequeue];
		orderprops [itemSequeue] = newProp;
		// For equipment, every cell is re-marked against the replaced prop's Worth: a cell with
		// the same DecorationID that is visible and worth more shows canUp, and every other cell
		// hides it.
		if(newProp.Type.Equals(1)){
			for(int i = 0;i < orderprops.Count;i++){
				if(orderprops[i].Type.Equals(1)){
					if(orderprops[i].DecorationID.Equals(newProp.DecorationID) && orderprops[i].Worth > oldProp.Worth && itemScripts [i].IsVisible){
						itemScripts[i].canUp.SetActive(true);
					}else{
						itemScripts[i].canUp.SetActive(false);
					}
				}else{
					itemScripts[i].canUp.SetActive(false);
				}
			}
		}
	}

	public void clear(){
		if (itemObjs != null) {
			for (int i = 0; i < itemObjs.Length; i++) {
				// Every spawned entry is despawned, including the padding cells; a load cut short
				// leaves the rest null.
				if (itemObjs [i] != null) {
					Singleton<MapPrefabPoolManager>.Instance.spawnPool.Despawn (itemObjs [i].transform);
				}
			}
		}
	}
}
