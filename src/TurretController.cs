/*
 * Picks the nearest target in range for each listed tag, turns toward it and fires the attached
 * WeaponSystem. With a target, it either rotates and fires once facing within about 26 degrees, or
 * fires at once when rotation is off. It drops the target three seconds after choosing it, so a
 * fresh search runs. Each tag restarts the distance search, so a later tag with any target in
 * range replaces an earlier tag's pick.
 */
using UnityEngine;

public class TurretController : MonoBehaviour
{
    private GameObject target;
    public string[] targetTag = new string[]{StaticConfig.ENEMY_TAG};
    private GameObject[] targets;
    public float maxDistanceToTarget = 30f;
    public float rotateSpeed = 3f;
    public bool drawGizmos = true;
	
	
    private WeaponSystem weapon;
	private float timeAttack;
	public bool isRotateFollowTarget = true;
    // Start is called before the first frame update
    void Start()
    {
        weapon = GetComponent<WeaponSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        if (target)
        {
			if(isRotateFollowTarget)
			{
			Quaternion rotation = Quaternion.LookRotation(target.transform.position - transform.position);
            transform.rotation = Quaternion.Lerp(transform.rotation, rotation, Time.deltaTime * rotateSpeed);
			
			
			Vector3 targetDir = (target.transform.position - transform.position).normalized;
			float dot = Vector3.Dot(targetDir,transform.forward);
			// 0.9 is the cosine of about 25.8°, so shooting starts before the aim is exact.
			if(dot > 0.9f)
			{
                if (weapon)
                {
					weapon.Shoot();
                }
			}
			}
			else if (weapon)
			{
				weapon.Shoot();
			}
			// timeAttack is set when the target is chosen, so the lock lasts three seconds whether
			// or not it is still in range.
			if(Time.time > timeAttack + 3f)
			{
				target = null;
			}
            
			
			
        }
        else
        {
            for (int j = 0; j < targetTag.Length; j++)
            {
                if (GameObject.FindGameObjectsWithTag(targetTag[j]).Length > 0)
                {
                    targets = GameObject.FindGameObjectsWithTag(targetTag[j]);
                    float maxDist = 0;
                    // A range of zero or less means no limit.
                    if (maxDistanceToTarget > 0)
                    {
                        maxDist = maxDistanceToTarget;
                    }
                    else
                    {
                        maxDist = int.MaxValue;
                    }
                    for (int i = 0; i < targets.Length; i++)
                    {
                        float dist = Vector3.Distance(targets[i].transform.position, transform.position);
                        if (maxDist > dist)
                        {
                            maxDist = dist;
                            target = targets[i];
							timeAttack = Time.time;
                        }
                    }
                }
            }
        }
    }
    void OnDrawGizmos()
    {
        if (drawGizmos)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(transform.position, maxDistanceToTarget);
        }
    }
}
