using UnityEngine;

/// <summary>
/// A normal level node on the map: step art, two number digits, and a lock over levels not yet
/// open. LevelLayerManager names the node "level_"+id, which MapManager's click test reads.
/// </summary>
public class SmallLevelPrefab : MonoBehaviour {
	public SpriteRenderer step;
	public SpriteRenderer[] levelNums;
	public GameObject lockIcon;
	private bool isOpenLevel;

	public void initInfo(Sprite stepSprite, Sprite[] numberSprites, LevelInfo levelInfo){
		step.sprite = stepSprite;
		levelNums [0].sprite = numberSprites [0];
		levelNums [1].sprite = numberSprites [1];
		lockIcon.SetActive (levelInfo.Id > PlayerPrefs.GetInt ("OpenLevelId"));
		isOpenLevel = levelInfo.Id.Equals (PlayerPrefs.GetInt ("OpenLevelId"));
		if (isOpenLevel) {
			MapManager.currentLevelPos = transform.position;
		}
	}

	void Update () {
		// The level layer slides and scrolls, so the open level keeps the arrow's target current.
		if (isOpenLevel) {
			MapManager.currentLevelPos = transform.position;
		}
	}
}
