/*
 * Builds a horizontal level map around the player's open level, read from the OpenLevelId
 * preference. Start places eight levels at once. loadFrontLevels steps one page of eight back, and
 * loadLevel spawns that page one level per frame, showing loadPart until it ends. Each level is a
 * pooled boss or small prefab placed 2.5 units apart by level number, named level_<i> and appended
 * to levelObjs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelLayerManager : MonoBehaviour {

	public Sprite[] bigSteps;
	public Sprite[] levelSprites;
	public List<BossLevelManager> bossScripts = new List<BossLevelManager>();
	public List<GameObject> levelObjs = new List<GameObject>();
	public int currentPage;
	private int openLevel;
	public GameObject loadPart;
	private float offY;
	/// <summary>
	/// Default x of the open level; Start shifts it for early open levels.
	/// </summary>
	private float startX = -0.5f;
	private GameObject guideObj;
	private GameObject arrow_down;

	private void Start () {
		Singleton<MapPrefabPoolManager>.Instance.addPool ("SmallLevelPrefab");
		Singleton<MapPrefabPoolManager>.Instance.addPool ("BossLevelPrefab");
		openLevel = PlayerPrefs.GetInt ("OpenLevelId");
		// For open level 1 this gives 5 + (1-4)*2.5 = -2.5, and for level 2 it gives 0.
		if (openLevel - 2 <= 0) {
			startX = 5f+(openLevel - 4) * 2.5f;
		}
		initLevel ();
	}

	private void initLevel(){
		// The window runs downward over eight levels: open level 10 on page 0 covers 14 down to 7.
		// Numbers outside 1 to 200 are skipped.
		for (int i = openLevel + 4 + 8 * currentPage; i > openLevel - 4 + 8 * currentPage; i--) {
			if (i <= 0 || i > 200) {
				continue;
			}
			LevelInfo levelInfo = ReadConfigureInfo.ReadLevelInfo (i);
			// Boss levels reset offY, so the next small level restarts the zigzag at +0.5.
			if (levelInfo.BossId > 0) {
				offY = 0;
				GameObject levelObj = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("BossLevelPrefab").gameObject;
				levelObj.transform.parent = transform;
				levelObj.transform.localScale = new Vector3(1, 1, 1);
				levelObj.transform.localPosition = new Vector3 (startX + (i - openLevel) * 2.5f, -1.5f + offY, 0);
				// Level numbers are drawn as two digit sprites: 7 uses sprites 0 and 7, and 42
				// uses 4 and 2.
				if (i < 10) {
					levelObj.GetComponent<BossLevelManager>().initInfo(new Sprite[]{levelSprites[0],levelSprites[i]}, levelInfo);
				}else if(i < 100){
					levelObj.GetComponent<BossLevelManager>().initInfo(new Sprite[]{levelSprites[i/10],levelSprites[i % 10]}, levelInfo);
				}
				levelObj.name = "level_"+i;
				levelObjs.Add (levelObj);
			} else {
				if(offY.Equals(0)){
					offY = 0.5f;
				}else if(offY > 0){
					offY = UnityEngine.Random.Range (-4, -2) / 10f;
				}else if(offY < 0){
					offY = UnityEngine.Random.Range (1, 5) / 10f;
				}
				GameObject levelObj = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("SmallLevelPrefab").gameObject;
				levelObj.transform.parent = transform;
				levelObj.transform.localScale = new Vector3(1, 1, 1);
				levelObj.transform.localPosition = new Vector3 (startX + (i - openLevel) * 2.5f, -1f + offY, 0);
				if (i < 10) {
					levelObj.GetComponent<SmallLevelPrefab>().initInfo(bigSteps[i % 2],new Sprite[]{levelSprites[0],levelSprites[i]}, levelInfo);
				}else if(i < 100){
					levelObj.GetComponent<SmallLevelPrefab>().initInfo(bigSteps[i % 2],new Sprite[]{levelSprites[i/10],levelSprites[i % 10]}, levelInfo);
				}
				levelObj.name = "level_"+i;
				levelObjs.Add (levelObj);
			}
		}
	}

	private IEnumerator loadLevel(){
		yield return 0;
		for (int i = openLevel + 4 + 8 * currentPage; i > openLevel - 4 + 8 * currentPage; i--) {
			if (i <= 0 || i > 200) {
				continue;
			}
			LevelInfo levelInfo = ReadConfigureInfo.ReadLevelInfo (i);
			if (levelInfo.BossId > 0) {
				GameObject levelObj = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("BossLevelPrefab").gameObject;
				levelObj.transform.parent = transform;
				levelObj.transform.localScale = new Vector3(1, 1, 1);
				levelObj.transform.localPosition = new Vector3 (startX + (i - openLevel) * 2.5f, -1.2f, 0);
				if (i < 10) {
					levelObj.GetComponent<BossLevelManager>().initInfo(new Sprite[]{levelSprites[0],levelSprites[i]}, levelInfo);
				}else if(i < 100){
					levelObj.GetComponent<BossLevelManager>().initInfo(new Sprite[]{levelSprites[i/10],levelSprites[i % 10]}, levelInfo);
				}
				levelObj.name = "level_"+i;
				levelObjs.Add (levelObj);
			} else {
				// Here odd levels dip to -0.6 to -0.2 and even ones rise 0.1 to 0.5, fixed by
				// parity rather than by the previous level.
				offY = UnityEngine.Random.Range (1, 6) / 10f;
				if (i % 2 > 0) {
					offY = UnityEngine.Random.Range (-6, -1) / 10f;
				}
				GameObject levelObj = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("SmallLevelPrefab").gameObject;
				levelObj.transform.parent = transform;
				levelObj.transform.localScale = new Vector3(1, 1, 1);
				levelObj.transform.localPosition = new Vector3 (startX + (i - openLevel) * 2.5f, -0.8f + offY, 0);
				if (i < 10) {
					levelObj.GetComponent<SmallLevelPrefab>().initInfo(bigSteps[i % 2],new Sprite[]{levelSprites[0],levelSprites[i]}, levelInfo);
				}else if(i < 100){
					levelObj.GetComponent<SmallLevelPrefab>().initInfo(bigSteps[i % 2],new Sprite[]{levelSprites[i/10],levelSprites[i % 10]}, levelInfo);
				}
				levelObj.name = "level_"+i;
				levelObjs.Add (levelObj);
			}
			// One level is placed per frame; loadPart hides only after the whole page is placed,
			// which lets loadFrontLevels run again.
			yield return 0;
		}
		loadPart.SetActive (false);
	}

	/// <summary>
	/// Levels are appended in descending order within each page and pages go backward, so the last
	/// entry is the lowest level spawned so far.
	/// </summary>
	public void setLevel1(bool isActive){
		levelObjs[levelObjs.Count - 1].SetActive(isActive);
	}

	public void addArrowDown(){
		// Only one arrow exists; later calls keep the first one and its position.
		if (arrow_down != null) {
			return;
		}
		Singleton<MapPrefabPoolManager>.Instance.addPool ("arrow_down");
		arrow_down = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("arrow_down").gameObject;
		arrow_down.transform.parent = transform;
		arrow_down.transform.localScale = new Vector3 (1, 1, 1);
		arrow_down.transform.position = MapManager.currentLevelPos;
	}

	public void loadFrontLevels(){
		// Stops once the earliest level shown is 1 or below, or while a page still loads; otherwise
		// it moves back one page and loads it.
		if (openLevel - 4 + currentPage * 8 <= 0 || loadPart.activeSelf) {
			return;
		}
		// The page drops before loadLevel starts, so loadLevel reads the new page's range.
		currentPage--;
		loadPart.transform.position = new Vector3 (-5.2f, 0, 0);
		loadPart.SetActive (true);
		StartCoroutine (loadLevel ());
	}
}
