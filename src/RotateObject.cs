using UnityEngine;

public class RotateObject : MonoBehaviour {
	public RotateDirection direction;

	private Vector3 rotate;
	/// <summary>
	/// Spins at 1500 degrees per second.
	/// </summary>
	private float rotateSpeed = 1500f;
	
	// Use this for initialization
	void Start () {
		// Any direction without a case leaves rotate at zero, so the object does not spin.
		switch(direction) {
		case RotateDirection.Left:
			rotate	= Vector3.left;
			break;
		case RotateDirection.Right:
			rotate	= Vector3.right;
			break;
		case RotateDirection.Up:
			rotate	= Vector3.up;
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(rotate * Time.deltaTime * rotateSpeed);
	}
}
