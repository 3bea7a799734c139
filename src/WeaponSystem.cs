using UnityEngine;

/// <summary>
/// Fires its projectile prefab through PoolBoss from the muzzle, one shot every fireRate seconds
/// while ammo lasts. The projectile's owner is the shooter, the object of this component.
/// </summary>
public class WeaponSystem : MonoBehaviour {
	public GameObject projectile;
	public Transform muzzle;
	public float fireRate = 0.1f;
	public int ammoMax = 300;
	[HideInInspector]
	public int ammo;

	private float nextShotTime;

	void Awake () {
		ammo = ammoMax;
	}

	public void Shoot () {
		if(ammo <= 0 || Time.time < nextShotTime)
			return;
		nextShotTime = Time.time + fireRate;
		ammo--;
		Transform from = muzzle ? muzzle : transform;
		Transform shot = PoolBoss.SpawnInPool(projectile.transform, from.position, from.rotation);
		// The shooter carries its weapon system (its root may be the pool's object).
		GameObject owner = gameObject;
		WeaponDamageBase damage = shot.GetComponent<WeaponDamageBase>();
		if(damage)
			damage.owner = owner;
		Weapon weapon = shot.GetComponent<Weapon>();
		if(weapon)
			weapon.owner = owner;
	}
}
