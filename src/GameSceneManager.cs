using UnityEngine;

/// <summary>
/// What the battle scene shares with its parts: camera, angel, top bar, level and state.
/// </summary>
public class GameSceneManager {

	public static GameState gameState;

	public Transform camTransform;
	public AngleManager angleManager;
	public GameTopManager topManager;
	public LevelInfo currentLevelInfo;
	public bool pauseTime;

	public void UpdateGetGold (int gold) {
		topManager.addGetGold (gold);
	}

	public void clearEffects () {
		Singleton<GamePrefabPoolManager>.Instance.spawnPool.DespawnAll ();
	}
}
