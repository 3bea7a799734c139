using UnityEngine;

public class WeaponDamageBase : MonoBehaviour
{
    [HideInInspector]
    public GameObject owner;
    public int damage = 20;

    public string[] targetTag=new string[] { "Enemy" };
    public GameObject effect;
    public float lifeTimeEffect = 3;
}
public class Weapon : MonoBehaviour
{
    /// <summary>
    /// When true, MovingBullet leaves velocity to the Rigidbody and only aligns the bullet's facing
    /// with it.
    /// </summary>
    public bool rigidbodyProjectile = false;
    public Vector3 torqueSpeedAxis;
    public GameObject torqueObject;
    [HideInInspector]
    public GameObject owner;
    [HideInInspector]
    public GameObject target;
    public string[] targetTag = new string[] { "Enemy" };
}
