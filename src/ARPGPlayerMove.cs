/*
 * Moves a CharacterController-driven character toward points clicked in the world. While either
 * fire axis is held and the cursor is outside the GUI rectangle, Update raycasts from the main
 * camera and stores the hit as the target, levelled to the character's height. Each frame it
 * applies gravity, turns toward the target and steps forward, then stops once within distanceError
 * with the button released. Start must run first, since it caches the camera, controller and
 * animator.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(CharacterController))]
public class ARPGPlayerMove : MonoBehaviour
{
	private Camera myCamera;
	private Transform myTransform;
	private Vector3 currentMoveToPos;
	private bool hasTargetPosition;
	private CharacterController controller;
	private Animator animator;
	private CollisionFlags collisionFlags;
	
	public int moveSpeed = 8;
	public int rotationSpeed = 8;
	
	public float distanceError = 0.5f;
	public float gravity = 0.4f;
	public float rayCastDisntance = 500f;

	public LayerMask layerMask = (1 << 7);
	
	public Rect guiRect = new Rect(10, 170, 240, 160);
	public bool guiRectYFromBottom = true;
	
	private bool buttonDown;
	private float verticalSpeed;
	
	void Start()
	{
		// The inspector mask names the layers to skip; inverting it makes the raycast hit every
		// other layer.
		layerMask = ~layerMask;
		
		myCamera = Camera.main;
		
		if(myCamera == null)
		{
			Debug.LogError("No main camera, please add camera or set camera to MainCamera in the tag option.");
		}
		myTransform = transform;
		controller = GetComponent<CharacterController>();
		
		try
		{
			// animator may stay null here; every use in Update checks it first.
			animator = myTransform.GetComponentInChildren<Animator>();
		}
		catch (Exception e)
		{
			Debug.LogWarning("No animator attached to character." + e.Message);
		}
	}
	
	public void Update()
	{
		if (Input.GetAxis("Fire1") > 0 || Input.GetAxis("Fire2") > 0)
		{
			if (isMouseHovering(Input.mousePosition, guiRect, guiRectYFromBottom) == false)
			{
				Ray ray = myCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				
				if (Physics.Raycast(ray, out hit, rayCastDisntance, layerMask))
				{
					currentMoveToPos = hit.point;
					// Levelling the hit to the character's height keeps the look rotation
					// horizontal and the distance check flat.
					currentMoveToPos.y = myTransform.position.y;
					
					if (Vector3.Distance(myTransform.position, currentMoveToPos) > distanceError)
					{
						hasTargetPosition = true;
					}
				}
				
				// buttonDown keeps movement going while held: the arrival check below only ends it
				// once the button is released.
				buttonDown = true;
			}
			else
			{
				buttonDown = false;
			}
		}
		else
		{
			buttonDown = false;
		}
		
		ApplyGravity();
		// Levelled again every frame, so targets given to MoveToPosition, which keeps their
		// height, are also flattened.
		currentMoveToPos.y = myTransform.position.y;
		
		if (hasTargetPosition)
		{
			myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(currentMoveToPos - myTransform.position), rotationSpeed * Time.deltaTime);
			// The forward step is speed times frame time; the vertical part comes from
			// ApplyGravity.
			collisionFlags = controller.Move(myTransform.forward * moveSpeed * Time.deltaTime + new Vector3(0, verticalSpeed, 0));
			
			if (animator != null)
			{
				animator.SetBool("run", true);
			}
			
			// On this collision result the step is undone by moving back the same distance, and
			// both the target and the run animation are dropped.
			if (collisionFlags.ToString().Equals("5"))
			{
				hasTargetPosition = false;
				collisionFlags = controller.Move(myTransform.forward * -1 * moveSpeed * Time.deltaTime + new Vector3(0, verticalSpeed, 0));
				
				if(animator != null)
				{
					animator.SetBool("run", false);
				}
			}
			
			if (Vector3.Distance(myTransform.position, currentMoveToPos) <= distanceError && !buttonDown)
			{
				hasTargetPosition = false;
				
				if (animator != null)
				{
					animator.SetBool("run", false);
				}
			}
		}
		else if (verticalSpeed != 0)
		{
			// With no target the character still falls until grounded.
			controller.Move(new Vector3(0, verticalSpeed, 0));
		}
	}
	
	private bool IsGrounded()
	{
		return controller.isGrounded;
	}
	
	private void ApplyGravity()
	{
		if (IsGrounded())
		{
			verticalSpeed = 0;
		}
		else
		{
			// Airborne speed grows more negative each frame; with gravity 0.4 at 60 fps it drops
			// by about 0.0067 per frame.
			verticalSpeed -= gravity * Time.deltaTime;
		}
	}
	
	public void MoveToPosition(Vector3 target)
	{
		currentMoveToPos = target;
		
		// This distance includes any height difference, since the target is only levelled on the
		// next Update.
		if (Vector3.Distance(myTransform.position, currentMoveToPos) > distanceError)
		{
			hasTargetPosition = true;
		}
	}
	
	public void TeleportToPosition(Vector3 target)
	{
		// A pending target is kept, so the character keeps walking toward it from the new spot.
		myTransform.position = target;
	}
	
	/// <summary>
	/// Converts the mouse position to a top-left origin to match Rect. With yFromBottom, rect.y
	/// counts from the screen bottom: on a 600-pixel screen, y 170 becomes 430, so the default rect
	/// spans rows 430 to 590, and a cursor at height 100 (row 500) with x between 10 and 250 is
	/// hovering.
	/// </summary>
	public static bool isMouseHovering (Vector3 pos, Rect rect, bool yFromBottom)
	{
		float height = Screen.height;
		float x = pos.x;
		float y = height - pos.y;
		
		if (yFromBottom == true)
		{
			rect.y = height - rect.y;
		}
		
		return rect.Contains(new Vector2(x, y));
	}
}
