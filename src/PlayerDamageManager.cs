/*
 * Tracks player hit points. ApplyDamage plays a random hit sound, subtracts damage, shakes the
 * camera, updates the health bar, lights fire below half health and flashes the hit material. At
 * zero it sends OnDead with the owner, then calls Dead, which spawns the effect, ends the game and
 * destroys the plane.
 */
using UnityEngine;
using System.Collections;

public class PlayerDamageManager : MonoBehaviour {
	public PlaneController planeController;
	public int hp = 100;
	public float getHitTime = .3f;
	public AudioClip[] hitSound;

	public GameObject effect;
	public ParticleSystem onFireParticle;
	public Renderer bodyRender;
	
	private int hpMax;
	private bool onHitting;
	private Material normalMat;
	
	// Use this for initialization
	void Start () {
		// The starting hp set in the inspector becomes the maximum.
		hpMax = hp;
		if(onFireParticle)
			onFireParticle.Stop();
		planeController = GetComponent<PlaneController>();
		normalMat	= bodyRender.material;
	}
	
	public void ApplyDamage(DamageInit dm) {
		// Damage arriving after death is ignored.
		if(hp > 0) {
			// SFX
			if(hitSound.Length > 0)
				AudioSource.PlayClipAtPoint(hitSound[Random.Range(0, hitSound.Length)], transform.position);
			// do damage
			hp -= dm.damage;
			// Camera shake
			GameManager.instance.ShakeCamera();
			// update health GUI
			InGameGUIManager.instance.UpdateHealthBarUI(hp);
			// With an hpMax of 100, fire starts below 50.
			if(onFireParticle && hp < (int)(hpMax/ 2.0f))
				onFireParticle.Play();
			
			// Blocks overlapping flashes; hits during a flash still deal damage.
			if(!onHitting) 
				StartCoroutine(GetHit());
			
			if(hp <= 0) {
				gameObject.SendMessage("OnDead", dm.owner, SendMessageOptions.DontRequireReceiver);
				Dead();
			}
		}
	}

	public void Dead() {
		GameManager.instance.ShakeCameraWhenDead();
		if(effect)
			PoolBoss.SpawnInPool(effect.transform, transform.position, transform.rotation);
		// update game state
		GameManager.instance.GameOver();
		// destroy plane
		Destroy(this.gameObject);
	}

	//---------------------------
	IEnumerator GetHit() {
		onHitting = true;
		bodyRender.material	= planeController.getHitMat;
		yield return new WaitForSeconds(getHitTime);
		bodyRender.material	= normalMat;
		onHitting = false;
	}
}
