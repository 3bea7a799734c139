/*
 * Each frame passes the DPad's X axis and the shoot input to the plane.
 */
using UnityEngine;
using TouchControlsKit;

public class InputController : MonoBehaviour {
    public PlaneController planeControl;

    public void Update() {
        planeControl.MoveDirection = new Vector2(TCKInput.GetAxis("DPad", AxisType.X), 0);
        if (Input.GetKey(KeyCode.Space) || TCKInput.GetButton("btn_Shooting")) {
            // While shooting is held, IsShooting alternates: it is set true on one frame and
            // cleared on the next.
            if (!planeControl.IsShooting) {
                planeControl.IsShooting = true;
                return;
            }
        }
        planeControl.IsShooting = false;
    }
}
