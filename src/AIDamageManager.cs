/*
 * Tracks an enemy plane's hit points, shows hit feedback and handles its death.
 * RestartDamageManager must run before any damage, since it sets hpMax and caches the body
 * material that the hit flash restores. ApplyDamage lowers hp, lights the fire particles below
 * half health, starts the flash and calls Dead once hp reaches zero. Dead lowers the spawned-enemy
 * count, then despawns the plane either at once or after a delay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AIDamageManager : MonoBehaviour
{
	public int hp = 100;
	public AudioClip[] hitSound;
	public GameObject effect;
	public float timeWaitDeadEffect =1;
	public ParticleSystem onFireParticle;
	public Material getHitMat;
	public Renderer bodyRender;
	
	public float getHitTime =0.3f;
	private int hpMax;
	private PlaneAIController aiController;
	private bool onHitting;
	private bool firstInit;
	private Material normalMat;
	

	public void RestartDamageManager()
	{
		hpMax = hp;
		if(onFireParticle)
			onFireParticle.Stop();

		aiController = GetComponent<PlaneAIController>();
		onHitting = false;
		// Only the first call caches the material, so later restarts restore that original rather
		// than a leftover hit material.
		if(firstInit)
			bodyRender.material = normalMat;
		else
		{
			normalMat = bodyRender.material;
			firstInit = true;
		}
	}
	
	public void ApplyDamage(DamageInit dm)
	{
		if(hp < 0) return;
		
		if(hitSound.Length>0)
			AudioSource.PlayClipAtPoint(hitSound[Random.Range(0, hitSound.Length)], transform.position);
		
		hp -= dm.damage;
		
		// With hpMax 100 the threshold is 50, so fire starts once hp falls to 49 or below.
		if(onFireParticle && hp < (int)(hpMax/2f))
			onFireParticle.Play();
		
		// The onHitting flag allows only one flash coroutine at a time, so hits during getHitTime
		// don't restart it.
		if(!onHitting)
		StartCoroutine(GetHit());
		
		if(hp <= 0)
		{
			// A kill is counted only when the damage owner has a PlaneController.
			if(dm.owner.gameObject.GetComponent<PlaneController>() != null)
			{
				DataManager.instance.LevelEnemiesKilled++;
				InGameGUIManager.instance.UpdateEnemiesKilled(DataManager.instance.LevelEnemiesKilled);
			}
			Dead(true);
		}

	}

	public void Dead(bool isImmediate)
	{
		EnemyManager.instance.CurrentEnemiesSpawned--;
		// Immediate death spawns the effect at once, while otherwise the controller is notified
		// first and the effect waits timeWaitDeadEffect seconds.
		if(isImmediate)
			ShowEffect();
		else
		{
			aiController.OnAIDead();
			StartCoroutine(WaitForDeadEffect());
		}

	}

	void ShowEffect()
	{
		if(effect)
		PoolBoss.SpawnInPool(effect.transform, transform.position, transform.rotation);
		PoolBoss.Despawn(gameObject.transform);
	}
	
	IEnumerator WaitForDeadEffect()
	{
		yield return new WaitForSeconds(timeWaitDeadEffect);
		ShowEffect();
	}
	
	IEnumerator GetHit()
	{
		onHitting = true;
		bodyRender.material = getHitMat;
		yield return new WaitForSeconds(getHitTime);
		bodyRender.material = normalMat;
		onHitting = false;
	}
}
