using UnityEngine;

/// <summary>
/// A normal level node on the map: a boss node's digits and lock, with step art under it.
/// </summary>
public class SmallLevelPrefab : BossLevelManager {
	public SpriteRenderer step;

	public void initInfo(Sprite stepSprite, Sprite[] numberSprites, LevelInfo levelInfo){
		step.sprite = stepSprite;
		initInfo (numberSprites, levelInfo);
	}
}
