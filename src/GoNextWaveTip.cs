/*
 * Returns its tip to the game pool three seconds after it starts updating.
 */
using UnityEngine;

public class GoNextWaveTip : MonoBehaviour {

	private float timer = 0;

	private void Update () {
		timer += Time.deltaTime;
		if (timer >= 3) {
			timer = 0;
			Singleton<GamePrefabPoolManager>.Instance.spawnPool.Despawn (transform);
		}
	}
}
