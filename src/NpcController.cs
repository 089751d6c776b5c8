/*
 * npcDeath hands this object back to the battle spawn pool.
 */
using UnityEngine;

public class NpcController : MonoBehaviour {

	public void npcDeath () {
		Singleton<GamePrefabPoolManager>.Instance.spawnPool.Despawn (transform);
	}
}
