/*
 * A map spawn pool that loads each prefab from Prefab/MapPool by name, only once.
 */
using UnityEngine;

public class MapPrefabPoolManager {

	public SpawnPool spawnPool = new SpawnPool ();

	public void addPool (string name) {
		if (!spawnPool.HasPrefab (name)) {
			spawnPool.AddPrefab (Resources.Load<GameObject> ("Prefab/MapPool/" + name));
		}
	}
}
