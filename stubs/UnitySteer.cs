// Stand-in for UnitySteer (steering behaviours): a vehicle moved and turned, in the fixed step, by
// the sum of the enabled steering behaviours on its object (seek, flee, pursuit, evasion, speed).
using UnityEngine;

namespace UnitySteer.Behaviors
{
	public class AutonomousVehicle : MonoBehaviour
	{
		public float MaxSpeed = 10f;
		public float MaxForce = 10f;
		[System.NonSerialized] Vector3 velocity;

		public float Speed {
			get { return velocity.magnitude; }
		}

		// What others predict from: a Rigidbody's velocity when the vehicle does not drive its object.
		public Vector3 Velocity {
			get {
				Rigidbody body = GetComponent<Rigidbody> ();
				return body != null && !Drives () ? body.velocity : velocity;
			}
		}

		bool Drives () {
			if (!isActiveAndEnabled)
				return false;
			foreach (Steering s in GetComponents<Steering> ())
				if (s.enabled)
					return true;
			return false;
		}

		void FixedUpdate () {
			if (!Drives ())
				return;
			Vector3 force = Vector3.zero;
			foreach (Steering s in GetComponents<Steering> ())
				if (s.enabled)
					force += s.Force (this);
			float dt = Time.fixedDeltaTime;
			velocity = Vector3.ClampMagnitude (velocity + Vector3.ClampMagnitude (force, MaxForce) * dt, MaxSpeed);
			transform.position += velocity * dt;
			if (velocity.sqrMagnitude > 1e-8f)
				transform.rotation = Quaternion.LookRotation (velocity);
		}

		// Desired velocity toward the point at full speed, less the current one.
		internal Vector3 Seek (Vector3 point) {
			return (point - transform.position).normalized * MaxSpeed - velocity;
		}

		internal Vector3 Flee (Vector3 point) {
			return (transform.position - point).normalized * MaxSpeed - velocity;
		}

		// Where the other will be by the time this one, at full speed, covers the distance to it.
		internal Vector3 Predict (AutonomousVehicle other) {
			Vector3 at = other.transform.position;
			return at + other.Velocity * (Vector3.Distance (transform.position, at) / Mathf.Max (MaxSpeed, 0.01f));
		}
	}

	[RequireComponent (typeof (AutonomousVehicle))]
	public abstract class Steering : MonoBehaviour
	{
		public abstract Vector3 Force (AutonomousVehicle vehicle);
	}

	public class SteerForPursuit : Steering
	{
		public AutonomousVehicle Quarry;

		public override Vector3 Force (AutonomousVehicle vehicle) {
			return Quarry ? vehicle.Seek (vehicle.Predict (Quarry)) : Vector3.zero;
		}
	}

	public class SteerForEvasion : Steering
	{
		public AutonomousVehicle Menace;

		public override Vector3 Force (AutonomousVehicle vehicle) {
			return Menace ? vehicle.Flee (vehicle.Predict (Menace)) : Vector3.zero;
		}
	}

	public class SteerForPoint : Steering
	{
		public Vector3 TargetPoint;

		public override Vector3 Force (AutonomousVehicle vehicle) {
			return vehicle.Seek (TargetPoint);
		}
	}

	public class SteerForSpeed : Steering
	{
		public float TargetSpeed = 5f;

		public override Vector3 Force (AutonomousVehicle vehicle) {
			return transform.forward * (TargetSpeed - vehicle.Speed);
		}
	}

	public class SteerForMinimumSpeed : Steering
	{
		public float MinimumSpeed = 4f;

		public override Vector3 Force (AutonomousVehicle vehicle) {
			return vehicle.Speed < MinimumSpeed ? transform.forward * (MinimumSpeed - vehicle.Speed) : Vector3.zero;
		}
	}
}
