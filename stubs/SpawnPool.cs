// Stands in for the prefab pool plugin behind the pool managers' spawnPool: instances are reused after Despawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpawnPool {
	private Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject> ();
	private Dictionary<string, List<GameObject>> despawned = new Dictionary<string, List<GameObject>> ();
	private Dictionary<GameObject, string> spawned = new Dictionary<GameObject, string> ();

	public bool HasPrefab (string prefabName) {
		return prefabs.ContainsKey (prefabName);
	}

	public void AddPrefab (GameObject prefab) {
		prefabs [prefab.name] = prefab;
		despawned [prefab.name] = new List<GameObject> ();
	}

	// Reuses a despawned instance of the prefab, else makes a new one; objects destroyed by a scene load are forgotten.
	public Transform Spawn (string prefabName) {
		GameObject prefab = prefabs [prefabName];
		List<GameObject> free = despawned [prefabName];
		free.RemoveAll (g => g == null);
		spawned = spawned.Where (p => p.Key != null).ToDictionary (p => p.Key, p => p.Value);
		GameObject obj;
		if (free.Count > 0) {
			obj = free [0];
			free.RemoveAt (0);
		} else {
			obj = (GameObject)Object.Instantiate (prefab, Vector3.zero, Quaternion.identity);
		}
		spawned [obj] = prefabName;
		obj.SetActive (true);
		return obj.transform;
	}

	public void Despawn (Transform instance) {
		GameObject obj = instance.gameObject;
		string prefabName;
		if (spawned.TryGetValue (obj, out prefabName)) {
			spawned.Remove (obj);
			despawned [prefabName].Add (obj);
		}
		obj.SetActive (false);
	}

	public void DespawnAll () {
		foreach (GameObject obj in spawned.Keys.Where (g => g != null).ToList ()) Despawn (obj.transform);
	}
}
