using UnityEngine;

/// <summary>
/// First-visit guide over the map: it stands in for level 1 (hidden while it shows) and its click
/// opens level 1 the way a click on the level node does.
/// </summary>
public class LevelGuide : MonoBehaviour {
	private LevelLayerManager levelMgr;

	public void initInfo(LevelLayerManager levelMgr){
		this.levelMgr = levelMgr;
	}

	public void OnButtonClick(){
		levelMgr.setLevel1 (true);
		MapManager.canTouch = false;
		SoundManager.getInstance ().Play (SoundInfo.getMusicName (3));
		Singleton<MapPrefabPoolManager>.Instance.addPool ("EnterTip");
		GameObject enterTipObj = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("EnterTip").gameObject;
		// The guide sits in the gui layer; the enter tip goes one level up, as MapManager puts it.
		enterTipObj.transform.parent = transform.parent.parent;
		enterTipObj.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
		enterTipObj.GetComponent<RectTransform> ().localPosition = Vector3.zero;
		enterTipObj.GetComponent<EnterManager> ().initInfo (1);
		Destroy (this.gameObject);
	}
}
