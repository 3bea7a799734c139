// Stand-in for Pool Boss (Dark Tonic's object pooling): spawns reuse a despawned instance of the
// prefab or clone it; instances live under the persistent "PoolBoss" object, so they outlive scene
// loads. OnSpawned / OnDespawned are sent to them; nothing is printed.
using System.Collections.Generic;
using UnityEngine;

public static class PoolBoss
{
	static readonly Dictionary<Transform, List<Transform>> pools = new Dictionary<Transform, List<Transform>> ();
	static Transform root;

	static PoolBoss () {
		Engine.OnReset += delegate { pools.Clear (); root = null; };
	}

	public static Transform SpawnInPool (Transform prefab, Vector3 position, Quaternion rotation) {
		List<Transform> pool;
		if (!pools.TryGetValue (prefab, out pool))
			pools [prefab] = pool = new List<Transform> ();
		pool.RemoveAll (t => !t);
		Transform item = pool.Find (t => !t.gameObject.activeSelf);
		if (item == null) {
			if (!root) {
				root = new GameObject ("PoolBoss").transform;
				Object.DontDestroyOnLoad (root.gameObject);
			}
			item = Object.Instantiate (prefab, position, rotation);
			item.SetParent (root, true);
			pool.Add (item);
		}
		item.position = position;
		item.rotation = rotation;
		item.gameObject.SetActive (true);
		item.gameObject.SendMessage ("OnSpawned", SendMessageOptions.DontRequireReceiver);
		return item;
	}

	public static void Despawn (Transform item) {
		if (!item || !item.gameObject.activeSelf)
			return;
		item.gameObject.SendMessage ("OnDespawned", SendMessageOptions.DontRequireReceiver);
		item.gameObject.SetActive (false);
	}

	public static void DespawnAllPrefabs () {
		foreach (List<Transform> pool in new List<List<Transform>> (pools.Values))
			foreach (Transform item in pool.ToArray ())
				Despawn (item);
	}
}
