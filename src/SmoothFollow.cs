// ReSharper disable once RedundantUsingDirective
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance = 3.0f;
    public float height = 3.0f;
    public float damping = 5.0f;
    public bool smoothRotation = true;
    public float rotationDamping = 10.0f;

    /// <summary>
    /// In FixedUpdate, Time.deltaTime returns the fixed step. Each call closes damping × step of
    /// the gap to the point height above and distance behind the target, for example 5 × 0.02 =
    /// 10%.
    /// </summary>
    void FixedUpdate() {
        var wantedPosition = target.TransformPoint(0, height, -distance);
        transform.position = Vector3.Lerp(transform.position, wantedPosition, Time.deltaTime * damping);

        if (smoothRotation)
        {
            var wantedRotation = Quaternion.LookRotation(target.position - transform.position, target.up);
            transform.rotation = Quaternion.Slerp(transform.rotation, wantedRotation, Time.deltaTime * rotationDamping);
        }
        else transform.LookAt(target, target.up);
    }
	
	void Update(){
		// Escape, which the Android back key also sends, quits the app.
		if(Input.GetKeyDown(KeyCode.Escape)){
			Application.Quit();
		}
	}
}
