using UnityEngine;

/// <summary>
/// One hit, sent with ApplyDamage: the damage and the object that dealt it (null for missiles).
/// </summary>
public class DamageInit {
	public int damage;
	public GameObject owner;
}
