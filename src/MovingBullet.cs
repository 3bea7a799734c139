/*
 * Moves a pooled bullet, either pushed along its facing at a speed ramping toward speedMax or,
 * when physics moves it, turned to face its velocity. A coroutine despawns it lifetime seconds
 * after each spawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class MovingBullet : Weapon {
    private Rigidbody bulletRigidbody;
    public float speed = 80;
    public float speedMax = 80;
    public float speedMult=1;
    public float lifetime = 0.5f;
    // Start is called before the first frame update
    void Start()
    {
        bulletRigidbody=GetComponent<Rigidbody>();
    }

   
    void FixedUpdate()
    {
        if (bulletRigidbody == null)
        {
            return;
        }
        if (!rigidbodyProjectile)
        {
            bulletRigidbody.velocity = transform.forward * speed;
        }
        else
        {
            // Zero velocity has no direction, so the heading is kept.
            if(bulletRigidbody.velocity.normalized != Vector3.zero)
            {
                transform.forward=bulletRigidbody.velocity.normalized;
            }
        }
        // For example, speed 60 with speedMult 1 reaches 80 after 20 s.
        if (speed < speedMax)
        {
            speed += speedMult * Time.fixedDeltaTime;
        }
    }
    void OnSpawned()
    {
        StartCoroutine(CountLifeTime());
    }
    void OnDespawned()
    {

    }
    IEnumerator CountLifeTime()
    {
        yield return new WaitForSeconds(lifetime);
        PoolBoss.Despawn(gameObject.transform);
    }
}
