/*
 * Flies the player plane: each Update turns stick input into pitch, yaw and roll, clamps the
 * pitch, and runs the timed boost, the yanjingshe dive, hit shake and energy. It then writes the
 * rigidbody velocity through MovePlane and fires while IsShooting is set. LateUpdate levels the
 * roll back out, or spins it after a crash. Other scripts drive it through MoveDirection,
 * IsShooting, DoAddspeed and DoYanjingshe.
 */
using UnityEngine;

public class PlaneController : SingletonBehaviour<PlaneController> {

	//=========== Variables	===========//
	public GameObject planeBody;
	public float speed;
	public float rotSpeed;
	public float maxUpangle ;
	public float energyMax;
	public float energy;
	
	public float addSpeedTime;
	public float addSpeed;
	
	public float yanjingsheTime;
	public float downSpeed;
	
	public float beenHit;
	public bool isOutEnergy, isCrash, isAddSpeed, isStop;

	public WeaponSystem weaponSystem;

	public Material normalMat;
	public Material getHitMat;

	private PlayerDamageManager damageManager;

	private float energySpeed ;

	private Vector2 moveDirection;
	private Vector2 flyDirection;
	private bool isShooting;
	private Rigidbody planeRigidbody;

	//=========== Functions	===========//
	public void Awake () {
		// A full energy bar drains in 5 seconds; with an energyMax of 10, energy drops by 2 per
		// second.
		energySpeed = energyMax / 5.0f;
		damageManager = GetComponent<PlayerDamageManager>();
		planeRigidbody = GetComponent<Rigidbody>();
	}
	
	public void Update () {
		if(isCrash) {
			// A crash ignores the stick: the nose pitches faster over time and addSpeed grows by 8
			// per second.
			transform.localEulerAngles += (Vector3)(flyDirection * Time.deltaTime * 3.0f);
			flyDirection.x += Time.deltaTime * 0.3f;
			addSpeed += Time.deltaTime * 8.0f;
			
			// beenHit is a countdown in seconds. While it runs, the plane jitters randomly along
			// its up axis and gains extra speed.
			if(beenHit > 0) {
				beenHit -= Time.deltaTime;
				transform.Translate(transform.up * Random.Range(-15.1f, 15.1f) * Time.deltaTime, Space.Self);
				addSpeed += 50 * Time.deltaTime;
			}
		} else {
			//Huong di
			flyDirection.x = -moveDirection.y / 1.5f;
			// Stick y maps, inverted and divided by 1.5, to the x rate, and stick x maps to the y
			// rate. For example, (0.3, 0.6) gives (-0.4, 0.3).
			flyDirection.y = moveDirection.x;
			
			if(yanjingsheTime > 0) {
				// Damps turning during a dive: with 0.8 s left the factor is 0.2, and it rises
				// toward 1 as the timer ends.
				flyDirection *= 0.2f / (yanjingsheTime + 0.2f);
			}
			
			transform.localEulerAngles += (Vector3)(flyDirection * Time.deltaTime * rotSpeed);
			//Dieu chinh goc quay cua nguoi (nghieng trai/phai)
			if(flyDirection.y != 0) {
				// Roll eases toward 80° or 280°, and the step shrinks near that limit. For
				// example, at z 0 with y -1 and a dt of 0.02, z rises by 8.
				if(transform.localEulerAngles.z < 180) {
					transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + (-flyDirection.y * Time.deltaTime * 5) * (80 - transform.localEulerAngles.z));
				} else {
					transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + (-flyDirection.y * Time.deltaTime * 5) * (transform.localEulerAngles.z - 280));
				}
			}
			
			// Pitch readings of 0–90 and 270–360 are clamped at maxUpangle and 360 - maxUpangle.
			// With a limit of 60, 75 becomes 60 and 290 becomes 300.
			if(transform.eulerAngles.x >= maxUpangle &&  transform.eulerAngles.x	<= 90) {
				transform.eulerAngles	= new Vector3( maxUpangle, transform.eulerAngles.y, transform.eulerAngles.z );
			} else if(transform.eulerAngles.x	>= 270 &&  transform.eulerAngles.x	<= 360 - maxUpangle) {
				transform.eulerAngles	= new Vector3(360 - maxUpangle, transform.eulerAngles.y, transform.eulerAngles.z );
			}
			
			if(beenHit > 0) {
				beenHit -= Time.deltaTime;
				transform.Translate(transform.up * Random.Range(-7.1f, 7.1f) * Time.deltaTime, Space.Self);
				addSpeed += 25 * Time.deltaTime;
			}
		}

		if(addSpeedTime > 0)
			addSpeedTime -= Time.deltaTime;
		else
			isAddSpeed = false;
		
		// Boosting needs no dive, energy below the maximum, and no lockout. addSpeed then eases
		// toward speed plus a wobble of up to ±15, and energy gains 1 per second.
		if(isAddSpeed && yanjingsheTime <= 0 && energy < energyMax && isOutEnergy == false) {
			addSpeed = Mathf.Lerp(addSpeed, speed + Mathf.Sin(Time.time * 29) * 15 * Mathf.Cos(Time.time * 8.0f), Time.deltaTime * 2);
			energy += Time.deltaTime;
		} else {
			addSpeed = Mathf.Lerp(addSpeed, 0, Time.deltaTime * 2);
		}
		
		if(yanjingsheTime > 0) {
			yanjingsheTime -= Time.deltaTime;
			// Pitches the body back until it is under 10°. downSpeed keeps its value after the
			// dive ends.
			if(planeBody.transform.localEulerAngles.x >= 10)
				planeBody.transform.localEulerAngles = new Vector3( planeBody.transform.localEulerAngles.x - Time.deltaTime * 170, planeBody.transform.localEulerAngles.y, planeBody.transform.localEulerAngles.z );
			downSpeed = Mathf.Lerp(downSpeed, speed, Time.deltaTime * 9);
		}
		
		if(energy > 0) {
			energy -= Time.deltaTime * energySpeed;
			
			// Filling the bar sets a lockout that blocks boosts and dives until energy drains to
			// zero.
			if(energy >= energyMax && isOutEnergy == false) {
				isOutEnergy = true;
			}
		} else {
			isOutEnergy = false;
		}
		
		// With a speed of 20, an addSpeed of 0 and a downSpeed of 20, the forward part is -10 and
		// the upward part is 50.
		MovePlane(this.transform.forward * (speed + addSpeed - downSpeed * 1.5f) + this.transform.up * downSpeed * 2.5f);


		// shooting
		if(isShooting)
		{
			// Shoot runs every frame while the flag is held, and the ammo UI refreshes each time.
			weaponSystem.Shoot();
			// update ammo ui
			InGameGUIManager.instance.UpdateAmmoUI(weaponSystem.ammo);
		}
	
	}

	public virtual void LateUpdate () {
		if(isCrash == false) {
			// Runs after Update's roll and eases z back to level. A crash instead spins 250° per
			// second.
			if(this.transform.localEulerAngles.z < 180) {
				this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x, this.transform.localEulerAngles.y, Mathf.Lerp(this.transform.localEulerAngles.z, 0, Time.deltaTime * 2));
			} else {
				this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x, this.transform.localEulerAngles.y, Mathf.Lerp(this.transform.localEulerAngles.z, 360, Time.deltaTime * 2));
			}
		} else {
			this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x, this.transform.localEulerAngles.y, this.transform.localEulerAngles.z + Time.deltaTime * 250);
		}
	}

	public void MovePlane(Vector3 move){
		// isStop overrides any computed velocity.
		planeRigidbody.velocity = move;
		if(isStop)
			planeRigidbody.velocity = Vector3.zero;
	}

	public virtual void DoYanjingshe(float time) {
		// A dive needs a nonzero time, no lockout, energy of at most energyMax - 1.5, and a body
		// pitch of at least 80°; it costs 1.5 energy. Passing 0 cancels the dive.
		if((energy > (energyMax - 1.5f) || time == 0 || isOutEnergy == true) == false && planeBody.transform.localEulerAngles.x >= 80) {
			yanjingsheTime = time;
			energy += 1.5f;
		} else if(time == 0) {
			yanjingsheTime = time;
		}
	}
	
	public virtual void DoAddspeed(float time) {
		// Update clears isAddSpeed once this timer runs out.
		addSpeedTime = time;
		isAddSpeed = true;
	}

	public void ChangeTexture(string textureName) {
		Texture tex =  ScriptUtility.LoadPlaneTextureByName(textureName);
		// Both materials share the texture, so the hit flash keeps the same skin.
		normalMat.mainTexture = getHitMat.mainTexture = tex; 
	}

	// On Trigger Enter
	void OnTriggerEnter(Collider other) {
		// handle collider
		if(other.GetType() == typeof(BoxCollider)) {
		// Only BoxCollider contacts on the enemy layer kill both planes. Ground and building
		// layers kill the player whatever the collider type.
		if(other.gameObject.layer == LayerMask.NameToLayer(StaticConfig.ENEMY_LAYER)) {
				// you dead :)
				damageManager.Dead();
				// the enemy also die by crash :)
				other.gameObject.GetComponentInParent<AIDamageManager>().Dead(true);
			}
		}
		// Rounded Collider
		if(other.gameObject.layer == LayerMask.NameToLayer(StaticConfig.ROUND_COLLIDER_LAYER) || other.gameObject.layer == LayerMask.NameToLayer(StaticConfig.BUILDING_COLLIDER_LAYER)) {
			// you dead :)
			damageManager.Dead();
		}

	}

	// Setter / Getter
	public Vector2 MoveDirection {
		get { return moveDirection; }
		set { moveDirection = value; }
	}

	public Vector2 FlyDirection {
		get { return flyDirection; }
		set { flyDirection = value; }
	}

	public bool IsShooting {
		get { return isShooting; }
		set { isShooting = value; }
	}

	public PlayerDamageManager DamageManager {
		get { return damageManager; }
		set { damageManager = value; }
	}
}
