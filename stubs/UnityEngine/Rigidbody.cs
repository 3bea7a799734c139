// Stand-in for Unity's Rigidbody: velocity, gravity and forces integrated in the fixed step
// (Physics.Simulate). Runtime state is not copied by Instantiate, so clones start at rest.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		[System.NonSerialized] public Vector3 velocity;
		[System.NonSerialized] public Vector3 angularVelocity;
		[System.NonSerialized] Vector3 force;

		public float mass = 1f;
		public float drag;
		public bool useGravity = true;
		public bool isKinematic;

		// ForceMode.Force: applied over the next fixed step.
		public void AddForce (Vector3 force) {
			this.force += force;
		}

		public void AddForce (float x, float y, float z) {
			AddForce (new Vector3 (x, y, z));
		}

		public void AddRelativeForce (Vector3 force) {
			AddForce (transform.rotation * force);
		}

		public void AddRelativeForce (float x, float y, float z) {
			AddRelativeForce (new Vector3 (x, y, z));
		}

		// Kinematic bodies are not moved by velocity, as in Unity.
		internal void Step (float dt) {
			if (isKinematic) {
				force = Vector3.zero;
				return;
			}
			velocity += force / mass * dt;
			force = Vector3.zero;
			if (useGravity)
				velocity += Physics.gravity * dt;
			velocity *= Mathf.Clamp01 (1f - drag * dt);
			transform.position += velocity * dt;
			if (angularVelocity != Vector3.zero)
				transform.rotation = Quaternion.AngleAxis (angularVelocity.magnitude * Mathf.Rad2Deg * dt, angularVelocity) * transform.rotation;
		}

		// A body on an inactive object comes back at rest, as in Unity.
		internal void Stop () {
			velocity = angularVelocity = force = Vector3.zero;
		}
	}
}
