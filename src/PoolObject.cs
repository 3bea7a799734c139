using UnityEngine;

public class PoolObject : MonoBehaviour {
	public static PoolObject instance = null;	

	/// <summary>
	/// The first PoolObject is kept and survives scene loads. Any later one destroys its own game
	/// object.
	/// </summary>
	void Start () {
		//Check if instance already exists
		if (instance == null)
			//if not, set instance to this
			instance = this;
		//If instance already exists and it's not this:
		else if (instance != this) 
			//Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a PoolObject.
			Destroy(gameObject);    
		//Sets this to not be destroyed when reloading scene
		DontDestroyOnLoad(gameObject);
	}
}
