/*
 * Steers an enemy plane with UnitySteer behaviours and animates its visible body. Each frame,
 * Update chooses evasion when the player is closer than distanceToRunOut and pursuit otherwise. It
 * shoots when CanSeePlayer allows and switches to boost speed beyond distanceToBoostSpeed.
 * Touching a round obstacle sends the plane to its safe point until it enters that point's
 * trigger. After OnAIDead the plane falls under gravity and only tumbles. RestartAI rewires the
 * targets and resets the state to None.
 */
using UnityEngine;
using UnitySteer.Behaviors;

public class PlaneAIController : MonoBehaviour
{
    public Transform target;
    public Transform planeBody;

    /// <summary>
    /// Set by OnAIDead. While it is true, Update and LateUpdate only animate the fall and
    /// OnTriggerEnter returns at once.
    /// </summary>
    [HideInInspector]
    public bool isCrash;
	
    public Transform safePoint;
    public SteerForEvasion evasion;
    public SteerForPursuit pursuit;
    public SteerForPoint steerForPoint;
    public AutonomousVehicle autonomousVehicle;
    public SteerForMinimumSpeed steerForMinimumSpeed;
    public SteerForSpeed steerForSpeed;
    public LayerMask roundObstacleLayer;

    public float distanceToRunOut = 50f;
    public float normalSpeed = 30f;
    public float normalForce = 30f;
    public float boostSpeed = 50f;
    public float boostForce = 50f;
    public float distanceToBoostSpeed = 150f;
    public float distanceToShooting = 50f;
    public float fieldOfViewRangeInHalf = 68f;

    public WeaponSystem weaponSystem;

    /// <summary>
    /// Set through MoveDirection. Update turns it into flyDirection to bank and pitch the body.
    /// </summary>
    private Vector2 moveDirection;
    private Vector2 flyDirection;

    private AIDamageManager aIDamageManager;
    private PlaneAIState aiState = PlaneAIState.None;
    private float currentDistanceToPlayer;

    public Vector2 MoveDirection
    {
        get { return moveDirection; }
        set { moveDirection = value; }
    }

    public Vector2 FlyDirection
    {
        get { return flyDirection; }
        set { flyDirection = value; }
    }

    /// <summary>
    /// Overwrites any steering fields set in the inspector with the components found on this same
    /// object.
    /// </summary>
    void Awake()
    {
        evasion = GetComponent<SteerForEvasion>();
        pursuit = GetComponent<SteerForPursuit>();
        steerForPoint = GetComponent<SteerForPoint>();
        autonomousVehicle = GetComponent<AutonomousVehicle>();
        steerForMinimumSpeed = GetComponent<SteerForMinimumSpeed>();
        steerForSpeed = GetComponent<SteerForSpeed>();

        aIDamageManager = GetComponent<AIDamageManager>();
    }

    void Update()
    {
        if (GameManager.instance.CurrentGameState == GameState.GameOver) return;

        // crash plane AI
        if(isCrash)
        {
            // Crash tumble: rotates the body by flyDirection each frame while its x grows by 0.3
            // per second, so the tumble speeds up on that axis.
            planeBody.localEulerAngles += (Vector3) (flyDirection * Time.deltaTime * 3);
            flyDirection.x += Time.deltaTime * 0.3f;
            return;
        }

        // Vertical movement becomes x, scaled by 1/1.5, and horizontal movement becomes y.
        flyDirection.x = -moveDirection.y / 1.5f;
        flyDirection.y = moveDirection.x;
        if (flyDirection.y != 0)
        {
            var localEulerAngles = planeBody.localEulerAngles;
            // Euler z reads as 0 to 360, so below 180 the roll moves toward 80 and above it toward
            // 280 (that is, -80), in steps that shrink with the gap. Example: z 20, y -1,
            // deltaTime 0.02 gives 0.1 × 60, adding 6 for 26.
            if (localEulerAngles.z < 180)
            {
                localEulerAngles.z += (-flyDirection.y * Time.deltaTime * 5) * (80 - localEulerAngles.z);
                planeBody.localEulerAngles = localEulerAngles;
            }
            else
            {
                localEulerAngles.z += (-flyDirection.y * Time.deltaTime * 5) * (localEulerAngles.z - 280);
                planeBody.localEulerAngles = localEulerAngles;
            }
        }
        
        currentDistanceToPlayer = Vector3.Distance(transform.position, target.position);

        // BackToSafePoint ends only when the safe point trigger is entered, so this distance check
        // cannot override it.
        if (aiState != PlaneAIState.BackToSafePoint)
        {
            if (currentDistanceToPlayer < distanceToRunOut)
            {
                if(!evasion.enabled)
                {
                    evasion.enabled = true;
                }

                if (pursuit.enabled)
                {
                    pursuit.enabled = false;
                }

                aiState = PlaneAIState.Evasion;
            }
            else
            {
                if(evasion.enabled)
                {
                    evasion.enabled = false;
                }

                if (!pursuit.enabled)
                {
                    pursuit.enabled = true;
                }

                aiState = PlaneAIState.Pursuit;
            }
        }

        // Shoot is requested on every frame the player counts as seen.
        if(CanSeePlayer())
        {
            weaponSystem.Shoot();
        }

        // With the default values, beyond 150 units both speed and force rise from 30 to 50.
        if(IsOutDistanceWithPlayer())
        {
            autonomousVehicle.MaxSpeed = boostSpeed;
            autonomousVehicle.MaxForce = boostForce;
            steerForSpeed.TargetSpeed = boostSpeed;
        }
        else
        {
            autonomousVehicle.MaxSpeed = normalSpeed;
            autonomousVehicle.MaxForce = normalForce;
            steerForSpeed.TargetSpeed = normalSpeed;
        }
    }

    /// <summary>
    /// Runs after Update has banked the body and eases the roll back to level at a rate of 2 ×
    /// deltaTime. From the upper side it heads for 360 rather than 0. A crashed plane spins 250
    /// degrees per second instead.
    /// </summary>
    public virtual void LateUpdate()
    {
        if (!isCrash)
        {
            if (planeBody.localEulerAngles.z < 180)
            {
                var localEulerAngles = planeBody.localEulerAngles;
                localEulerAngles.z = Mathf.Lerp(localEulerAngles.z, 0.0f, Time.deltaTime * 2f);
                planeBody.localEulerAngles = localEulerAngles;
            }
            else
            {
                var localEulerAngles = planeBody.localEulerAngles;
                localEulerAngles.z = Mathf.Lerp(localEulerAngles.z, 360f, Time.deltaTime * 2f);
                planeBody.localEulerAngles = localEulerAngles;
            }
        }
        else
        {
            var localEulerAngles = planeBody.localEulerAngles;
            localEulerAngles.z += Time.deltaTime * 250f;
            planeBody.localEulerAngles = localEulerAngles;
        }
    }

    /// <summary>
    /// Turning on gravity lets the Rigidbody fall once pursuit, evasion and point steering are off.
    /// </summary>
    public void OnAIDead()
    {
        isCrash = true;
        pursuit.enabled = false;
        evasion.enabled = false;
        steerForPoint.enabled = false;
        GetComponent<Rigidbody>().useGravity = true;
    }

    /// <summary>
    /// Evasion and pursuit both track the target's AutonomousVehicle. With the state at None, the
    /// next Update chooses between them by distance.
    /// </summary>
    public void RestartAI()
    {
        evasion.Menace = target.gameObject.GetComponent<AutonomousVehicle>();
        pursuit.Quarry = target.gameObject.GetComponent<AutonomousVehicle>();

        if (safePoint)
        {
            steerForPoint.TargetPoint = safePoint.position;
        }

        steerForPoint.enabled = false;
        aiState = PlaneAIState.None;
        aIDamageManager.RestartDamageManager();
    }

    /// <summary>
    /// Inside the front half-space and within distanceToRunOut, the player counts as seen without a
    /// ray. Otherwise the player must be inside the narrower fieldOfViewRangeInHalf cone, and the
    /// first collider the ray hits within distanceToShooting must be on the target's own object.
    /// Any other collider blocks the view.
    /// </summary>
    private bool CanSeePlayer()
    {
        RaycastHit hit;

        Vector3 directionTarget = target.position - transform.position;

        if (Vector3.Angle(directionTarget, transform.forward) < 90f && Vector3.Distance(transform.position, target.transform.position) <= distanceToRunOut)
        {
            return true;
        }

        if (Vector3.Angle(directionTarget, transform.forward) < fieldOfViewRangeInHalf)
        {
            if(Physics.Raycast(transform.position, directionTarget, out hit, distanceToShooting))
            {
                if(hit.collider.gameObject == target.gameObject)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        
        return false;
    }

    private bool IsOutDistanceWithPlayer()
    {
        if (Vector3.Distance(transform.position, target.transform.position) > distanceToBoostSpeed)
        {
            return true;
        }

        return false;
    }

    void OnTriggerEnter(Collider other)
    {
        // A crashed plane only falls.
        if (isCrash) return;

        // 1 << layer binds before &, so this tests the other object's layer bit in the mask; for
        // example, layer 8 tests 256.
        if ((roundObstacleLayer.value & 1 << other.gameObject.layer) != 0)
        {
            if (aiState != PlaneAIState.BackToSafePoint)
            {
                steerForPoint.enabled = true;
                pursuit.enabled = false;
                evasion.enabled = false;

                aiState = PlaneAIState.BackToSafePoint;
            }
        }

        // Reaching the safe point switches back to pursuit, and the next Update may change to
        // evasion by distance.
        if (safePoint)
        {
            if (other.gameObject == safePoint.gameObject)
            {
                if (aiState == PlaneAIState.BackToSafePoint)
                {
                    steerForPoint.enabled = false;
                    pursuit.enabled = true;
                    evasion.enabled = false;

                    aiState = PlaneAIState.Pursuit;
                }
            }
        }
    }
}
