/*
 * Flies a pooled missile that damages what it strikes and can steer toward tagged targets. Each
 * spawn resets its timers, fetches targets by tag and pushes it forward. Each frame it ages and,
 * as a seeker, turns toward the target most nearly ahead, refetching targets every
 * targetListUpdateRate seconds. Collisions, qualifying triggers and expiry return it to the pool.
 */
using UnityEngine;

public class HomingMissile : MonoBehaviour
{
    public MissileType missileType;
    public float seekRate = 1f;
    public GameObject explosion;
    public string targetTag = StaticConfig.ENEMY_TAG;
    public float targetListUpdateRate = 1f;
    public float distanceToLockTarget;
    public float damage = 10f;
    public float speed = 10f;
    public float initialForce = 1000f;
    public float lifetime = 10f;
    private float lifeTimer = 0f;
    private float targetListUpdateTimer = 0f;
    private GameObject[] targetList;

    private Rigidbody missileRigidbody;

    void Awake()
    {
        missileRigidbody = GetComponent<Rigidbody>();
    }
	// Update is called once per frame
	void Update () {
        lifeTimer += Time.deltaTime;
        // Expiry counts from OnSpawned, so a missile that hits nothing is pooled away after
        // lifetime seconds.
        if (lifeTimer >= lifetime)
        {
            // destroy
            Explode(transform.position);
        }
        // Without a spawn impulse the missile is driven directly, with its velocity rewritten each
        // frame along its current facing.
        if (initialForce == 0)
        {
            missileRigidbody.velocity = transform.forward * speed;
        }
        if (missileType == MissileType.Seeker)
        {
            // Update the target list
            targetListUpdateTimer += Time.deltaTime;
            if (targetListUpdateTimer >= targetListUpdateRate)
            {
                UpdateTargetList();
            }
            if (targetList != null)
            {
                // Starting at -1, the lowest dot product, lets any target not exactly behind
                // replace the default aim point 1000 units straight ahead.
                float max = -1;
                Vector3 targetPos = transform.position + transform.forward * 1000;
                foreach (GameObject target in targetList)
                {
                    if (target != null)
                    {
                        Vector3 diff = target.transform.position - transform.position;
                        // This cosine ranks targets by angle off the nose, not by distance: one
                        // 10° off scores about 0.98 and beats one 40° off at about 0.77.
                        float result = Vector3.Dot(diff.normalized, transform.forward);
                        if (result > max)
                        {
                            targetPos = target.transform.position;
                            max = result;
                        }
                    }
                }
                // target
                Quaternion rotation = Quaternion.LookRotation(targetPos - transform.position);
                // Each frame covers the fraction deltaTime*seekRate of the remaining turn, about
                // 1.7% at 60 fps with seekRate 1.
                transform.rotation = Quaternion.Lerp(transform.rotation, rotation, Time.deltaTime * seekRate);
            }
        }
    }

    private void UpdateTargetList()
    {
        targetList = GameObject.FindGameObjectsWithTag(targetTag);
        targetListUpdateTimer = 0;
    }

    void OnCollisionEnter(Collision col)
    {
        // Hit
        Hit(col);
        
    }

	void OnTriggerEnter(Collider collider) {
    	if (collider.gameObject.tag != StaticConfig.BULLET_TAG && collider.gameObject.layer != LayerMask.NameToLayer(StaticConfig.ENEMY_LAYER)) {
    	    TriggerHit(collider);
    	}
	}
	
	void TriggerHit(Collider collider) {
    	// Players and enemies receive damage at their root object and the missile leaves without
    	// an explosion effect; any other trigger makes it explode in place.
    	if (collider.gameObject.tag == StaticConfig.PLAYER_TAG || collider.gameObject.tag == StaticConfig.ENEMY_TAG) { 
    	    DamageInit damageInit = new DamageInit();
    	    damageInit.damage = (int)damage;
    	    collider.transform.root.gameObject.SendMessage("ApplyDamage", damageInit, SendMessageOptions.DontRequireReceiver);
    	    PoolBoss.Despawn(gameObject.transform);
    	} else {
    	    Explode(gameObject.transform.position);
    	}
	}
	
    void Hit(Collision col)
    {
        // Explosion
        Explode(col.contacts[0].point);
        // Damage
        col.collider.gameObject.SendMessageUpwards("ChangeHealth", -damage, SendMessageOptions.DontRequireReceiver);
    }

    void Explode(Vector3 pos)
    {
        // create effect
        if (explosion != null)
        {
            PoolBoss.SpawnInPool(explosion.transform, pos, Quaternion.identity);
        }
        PoolBoss.Despawn(gameObject.transform);
    }

	public void ApplyMultiplyDamage(float amount)
	{
    	damage *= amount;
	}
	
	public void ApplyMultiplyInitialForce(float amount)
    {
        initialForce *= amount;
    }
	
	void OnSpawned()
	{
    	// Pooled instances are reused, so per-flight state resets here, while changes to damage
    	// and initialForce are not undone.
    	lifeTimer = 0;
    	targetListUpdateTimer = 0;
    	targetList = null;
    	UpdateTargetList();
    	missileRigidbody.AddRelativeForce (0,0,initialForce);
	}
	
	void OnDespawned()
	{
            
	}
}
