using UnityEngine;

/// <summary>
/// instance is the live object of type T in the scene. It does not rely on Awake (a subclass may
/// hide it), and after a scene load destroyed the cached object the new one is looked up.
/// </summary>
public class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour {
	private static T cached;

	public static T instance {
		get {
			// A destroyed object equals null, so a stale cache is replaced.
			if(cached == null)
				cached = FindObjectOfType<T>();
			return cached;
		}
	}
}
