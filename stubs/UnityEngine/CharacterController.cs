// Stand-in for Unity's CharacterController: an upright box (2 radius wide, height tall) that Move
// stops on the colliders below or above it and keeps out of the ones beside it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class CharacterController : Collider
	{
		const float skin = 0.01f;

		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;

		[System.NonSerialized] CollisionFlags flags;

		public CollisionFlags collisionFlags {
			get { return flags; }
		}

		// Only a Move that came down onto a collider grounds it, as in Unity.
		public bool isGrounded {
			get { return (flags & CollisionFlags.Below) != 0; }
		}

		public override Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				float r = radius * Mathf.Max (Mathf.Abs (s.x), Mathf.Abs (s.z));
				return new Bounds (transform.TransformPoint (center), new Vector3 (2f * r, Mathf.Max (height * Mathf.Abs (s.y), 2f * r), 2f * r));
			}
		}

		internal override bool Hit (Ray ray, ref RaycastHit hit) {
			Bounds b = bounds;
			float t;
			Vector3 normal;
			return HitBox (ray.origin, ray.direction, b.min, b.max, out t, out normal) && Take (ray, t, normal, -1, ref hit);
		}

		// Vertical part first: it stops on top of (Below) or under (Above) a solid collider. Then the
		// horizontal part is taken whole, or not at all (Sides) when the moved box, shrunk by a skin
		// at top and bottom so the floor it stands on does not count, would overlap a solid collider.
		public CollisionFlags Move (Vector3 motion) {
			flags = CollisionFlags.None;
			List<Bounds> solids = new List<Bounds> ();
			foreach (Collider c in Physics.Colliders ())
				if (c != this && !c.isTrigger)
					solids.Add (c.bounds);
			Bounds box = bounds;
			float dy = motion.y;
			foreach (Bounds o in solids) {
				if (!Across (box, o, 0) || !Across (box, o, 2))
					continue;
				if (motion.y < 0f && o.max.y <= box.min.y + skin && o.max.y >= box.min.y + dy) {
					dy = o.max.y - box.min.y;
					flags = CollisionFlags.Below;
				} else if (motion.y > 0f && o.min.y >= box.max.y - skin && o.min.y <= box.max.y + dy) {
					dy = o.min.y - box.max.y;
					flags = CollisionFlags.Above;
				}
			}
			Vector3 side = new Vector3 (motion.x, 0f, motion.z);
			if (side != Vector3.zero) {
				Bounds moved = box;
				moved.SetMinMax (box.min + side + new Vector3 (0f, dy + skin, 0f), box.max + side + new Vector3 (0f, dy - skin, 0f));
				foreach (Bounds o in solids)
					if (Across (moved, o, 0) && Across (moved, o, 1) && Across (moved, o, 2)) {
						side = Vector3.zero;
						flags |= CollisionFlags.Sides;
						break;
					}
			}
			transform.position += new Vector3 (side.x, dy, side.z);
			return flags;
		}

		static bool Across (Bounds a, Bounds b, int axis) {
			return a.min [axis] < b.max [axis] && a.max [axis] > b.min [axis];
		}
	}
}
