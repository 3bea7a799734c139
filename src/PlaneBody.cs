/*
 * When this body's trigger touches an object on the building layer, it calls Dead(true) on the
 * AIDamageManager of its parent.
 */
using UnityEngine;

public class PlaneBody : MonoBehaviour {

    public LayerMask layer;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer(StaticConfig.BUILDING_COLLIDER_LAYER))
        {
            gameObject.transform.parent.GetComponent<AIDamageManager>().Dead(true);
        }
    }
}
