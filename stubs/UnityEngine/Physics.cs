// Stand-in for Unity's physics queries and step (Physics, Ray, RaycastHit, Collision, ContactPoint,
// CollisionFlags): rays against the colliders of active objects, rigidbodies moved each fixed step,
// and Enter messages when two colliders' world bounds start to overlap. No collision response.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity = new Vector3 (0f, -9.81f, 0f);

		// Pairs whose bounds overlapped at the last step, so Enter is sent once.
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		static Physics () {
			Engine.OnReset += () => touching.Clear ();
		}

		// The default mask is every layer but 2 (Ignore Raycast). Triggers are hit too, as in Unity.
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = ~(1 << 2)) {
			hitInfo = new RaycastHit ();
			hitInfo.distance = maxDistance;
			bool found = false;
			if (ray.direction != Vector3.zero)
				foreach (Collider c in Colliders ())
					if ((layerMask & 1 << c.gameObject.layer) != 0 && c.Hit (ray, ref hitInfo))
						found = true;
			if (!found)
				hitInfo = new RaycastHit ();
			return found;
		}

		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = ~(1 << 2)) {
			return Raycast (new Ray (origin, direction), out hitInfo, maxDistance, layerMask);
		}

		// Enabled colliders on active objects, in scene order.
		internal static List<Collider> Colliders () {
			List<Collider> all = new List<Collider> ();
			foreach (GameObject go in Engine.SceneObjects ())
				if (go.activeInHierarchy)
					foreach (Collider c in go.GetComponents<Collider> ())
						if (c.enabled)
							all.Add (c);
			return all;
		}

		internal static void Simulate () {
			foreach (GameObject go in Engine.SceneObjects ())
				foreach (Rigidbody body in go.GetComponents<Rigidbody> ())
					if (go.activeInHierarchy)
						body.Step (Time.fixedDeltaTime);
					else
						body.Stop ();

			List<Collider> all = Colliders ();
			Bounds[] bounds = new Bounds[all.Count];
			Rigidbody[] bodies = new Rigidbody[all.Count];
			for (int i = 0; i < all.Count; i++) {
				bounds [i] = all [i].bounds;
				bodies [i] = all [i].attachedRigidbody;
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)> ();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)> ();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					// Unity's == makes this true when both have no rigidbody or share one: no events.
					if (bodies [i] == bodies [j] || !bounds [i].Intersects (bounds [j]))
						continue;
					(Collider, Collider) pair = (all [i], all [j]);
					now.Add (pair);
					if (!touching.Contains (pair))
						entered.Add (pair);
				}
			touching = now;

			// A message may deactivate or destroy an object; its later pairs are then dropped.
			foreach ((Collider a, Collider b) in entered) {
				if (!Live (a) || !Live (b)) {
					touching.Remove ((a, b));
					continue;
				}
				if (a.isTrigger || b.isTrigger) {
					Tell (a, "OnTriggerEnter", b);
					Tell (b, "OnTriggerEnter", a);
				} else if (Dynamic (a) || Dynamic (b)) {
					Tell (a, "OnCollisionEnter", Collision.Between (a, b));
					Tell (b, "OnCollisionEnter", Collision.Between (b, a));
				}
			}
		}

		static bool Live (Collider c) {
			return c && c.enabled && c.gameObject.activeInHierarchy;
		}

		// Collision messages need a body that is not kinematic, as in Unity.
		static bool Dynamic (Collider c) {
			Rigidbody body = c.attachedRigidbody;
			return body != null && !body.isKinematic;
		}

		// To the collider's object, and to its rigidbody's object when that is another one.
		static void Tell (Collider self, string message, object arg) {
			if (self.gameObject.activeInHierarchy)
				self.gameObject.SendMessage (message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject && body.gameObject.activeInHierarchy)
				body.gameObject.SendMessage (message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}

	public struct Ray
	{
		Vector3 originValue, directionValue;

		public Ray (Vector3 origin, Vector3 direction) {
			originValue = origin;
			directionValue = direction.normalized;
		}

		public Vector3 origin {
			get { return originValue; }
			set { originValue = value; }
		}

		public Vector3 direction {
			get { return directionValue; }
			set { directionValue = value.normalized; }
		}

		public Vector3 GetPoint (float distance) {
			return originValue + directionValue * distance;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public int triangleIndex;
		public Collider collider;

		public Transform transform {
			get { return collider == null ? null : collider.transform; }
		}

		public Rigidbody rigidbody {
			get { return collider == null ? null : collider.attachedRigidbody; }
		}
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}

	// What the receiver touched: the other collider, with one contact in the middle of the overlap.
	public class Collision
	{
		public Collider collider;
		public Rigidbody rigidbody;
		public ContactPoint[] contacts;
		public Vector3 relativeVelocity;

		public GameObject gameObject {
			get { return collider.gameObject; }
		}

		public Transform transform {
			get { return collider.transform; }
		}

		internal static Collision Between (Collider self, Collider other) {
			Bounds a = self.bounds, b = other.bounds;
			ContactPoint contact = new ContactPoint ();
			contact.point = (Vector3.Max (a.min, b.min) + Vector3.Min (a.max, b.max)) * 0.5f;
			contact.normal = (a.center - b.center).normalized;
			if (contact.normal == Vector3.zero)
				contact.normal = Vector3.up;
			Collision c = new Collision ();
			c.collider = other;
			c.rigidbody = other.attachedRigidbody;
			c.contacts = new ContactPoint[] { contact };
			c.relativeVelocity = Velocity (other) - Velocity (self);
			return c;
		}

		static Vector3 Velocity (Collider c) {
			Rigidbody body = c.attachedRigidbody;
			return body == null ? Vector3.zero : body.velocity;
		}
	}

	// Not [Flags], so Sides | Below prints "5" (ARPGPlayerMove compares the text).
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
}
