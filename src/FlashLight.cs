/*
 * Fades the attached light every frame, lowering its intensity by LightMult units per second of
 * elapsed time.
 */
using UnityEngine;
[RequireComponent (typeof (Light))]
public class FlashLight : MonoBehaviour
{
    public float LightMult = 2.0f;
	// Update is called once per frame
	void Update ()
	{
        if (!GetComponent<Light>())
        {
            return;
        }
        GetComponent<Light>().intensity -= LightMult * Time.deltaTime;
    }
}
