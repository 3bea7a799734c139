using UnityEngine;

public class WeaponDamageBase : MonoBehaviour
{
    [HideInInspector]
    public GameObject owner;
    public int damage = 20;

    public string[] targetTag=new string[] { StaticConfig.ENEMY_TAG };
    public GameObject effect;
    public float lifeTimeEffect = 3;

    void OnTriggerEnter(Collider other)
    {
        // The tag may sit on the collider's object or on a parent (pooled planes are children of
        // the pool), and that object takes the damage.
        Transform hit = other.transform;
        while (hit != null && System.Array.IndexOf(targetTag, hit.tag) < 0) hit = hit.parent;
        if (hit == null) return;
        DamageInit dm = new DamageInit();
        dm.damage = damage;
        dm.owner = owner;
        hit.SendMessage("ApplyDamage", dm, SendMessageOptions.DontRequireReceiver);
        if (effect) PoolBoss.SpawnInPool(effect.transform, transform.position, transform.rotation);
        PoolBoss.Despawn(transform);
    }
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
    public string[] targetTag = new string[] { StaticConfig.ENEMY_TAG };
}
