/*
 * Spins this object about its local up axis at rotateSpeed degrees per second.
 */
using UnityEngine;

public class Radar : MonoBehaviour
{
    public float rotateSpeed = 2f;

    void Update()
    {
        transform.Rotate(Vector3.up * (rotateSpeed * Time.deltaTime));
    }
}
