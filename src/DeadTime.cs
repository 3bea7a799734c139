using UnityEngine;

public class DeadTime : MonoBehaviour {
	public float lifeTime = 3f;

	// Use this for initialization
	void Start () {
		// The object is removed lifeTime seconds after Start; 3 seconds by default.
		Destroy(this.gameObject, lifeTime);
	}
	
}
