/*
 * Lights the left or right arrow while the CnControls horizontal axis reads exactly -1 or 1, and
 * returns both arrows to the normal colour after release.
 */
using UnityEngine;
using UnityEngine.UI;

public class DPadJoyStick : MonoBehaviour {
	public Image arrowLeft;
	public Image arrowRight;
	public Color normal;
	public Color pressed;

	private bool isPressing;

	// Use this for initialization
	void Start () {
		ResetColor();
	}
	
	// Update is called once per frame
	void Update () {
		if(CnControls.CnInputManager.GetAxis("Horizontal") == -1) {
			isPressing = true;
			arrowLeft.color = pressed;
			arrowRight.color= normal;
			
		} else if(CnControls.CnInputManager.GetAxis("Horizontal") == 1) {
			isPressing = true;
			arrowLeft.color = normal;
			arrowRight.color= pressed;
			
		} else if(isPressing == true) {
			// isPressing limits the reset to the first frame after release. Axis values between -1
			// and 1 also count as released.
			ResetColor();
			isPressing = false;
		}
	}
	
	//--------------
	void ResetColor() {
		arrowLeft.color = arrowRight.color= normal;
	}
}
