// Stand-in for Unity's Collider, BoxCollider, SphereCollider and MeshCollider: world bounds and ray
// hits for Physics. A box or sphere is not hit by a ray that starts inside it; mesh triangles are
// hit from either side.
namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody {
			get { return GetComponentInParent<Rigidbody> (); }
		}

		// World axis-aligned box around the collider.
		public abstract Bounds bounds { get; }

		// Takes the hit into hit when it is nearer than hit.distance.
		internal abstract bool Hit (Ray ray, ref RaycastHit hit);

		internal bool Take (Ray ray, float t, Vector3 normal, int triangle, ref RaycastHit hit) {
			if (t > hit.distance)
				return false;
			hit.point = ray.GetPoint (t);
			hit.normal = normal.normalized;
			hit.distance = t;
			hit.collider = this;
			hit.triangleIndex = triangle;
			return true;
		}

		// Entry of the line o + t d (t >= 0) into the box lo..hi, and the face's normal; false when it
		// misses or starts inside. A box flat on one axis is still crossed.
		internal static bool HitBox (Vector3 o, Vector3 d, Vector3 lo, Vector3 hi, out float t, out Vector3 normal) {
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = -1;
			bool inside = true;
			t = 0f;
			normal = Vector3.zero;
			for (int i = 0; i < 3; i++) {
				bool outside = o [i] < lo [i] || o [i] > hi [i];
				inside &= !outside;
				if (d [i] == 0f) {
					if (outside)
						return false;
					continue;
				}
				float a = (lo [i] - o [i]) / d [i], b = (hi [i] - o [i]) / d [i];
				if (a > b) {
					float swap = a;
					a = b;
					b = swap;
				}
				if (a > near) {
					near = a;
					axis = i;
				}
				far = Mathf.Min (far, b);
			}
			if (inside || axis < 0 || near > far || near < 0f)
				return false;
			t = near;
			normal [axis] = d [axis] > 0f ? -1f : 1f;
			return true;
		}

		internal static Bounds Enclose (Vector3[] points) {
			Bounds b = new Bounds (points [0], Vector3.zero);
			foreach (Vector3 p in points)
				b.Encapsulate (p);
			return b;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		// Fits the mesh of the object's MeshFilter, as Unity does.
		internal override void OnAdded () {
			MeshFilter filter = GetComponent<MeshFilter> ();
			if (filter != null && filter.sharedMesh != null) {
				center = filter.sharedMesh.bounds.center;
				size = filter.sharedMesh.bounds.size;
			}
		}

		public override Bounds bounds {
			get {
				Vector3 e = size * 0.5f;
				Vector3[] corners = new Vector3[8];
				for (int i = 0; i < 8; i++)
					corners [i] = transform.TransformPoint (center + new Vector3 ((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
				return Enclose (corners);
			}
		}

		// Tested in the box's own space, so a rotated or scaled box is hit where it stands.
		internal override bool Hit (Ray ray, ref RaycastHit hit) {
			Vector3 o = transform.InverseTransformPoint (ray.origin);
			Vector3 d = transform.InverseTransformPoint (ray.origin + ray.direction) - o;
			Vector3 e = size * 0.5f, normal;
			float t;
			return HitBox (o, d, Vector3.Min (center - e, center + e), Vector3.Max (center - e, center + e), out t, out normal)
				&& Take (ray, t, transform.TransformDirection (normal), -1, ref hit);
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		Vector3 worldCenter {
			get { return transform.TransformPoint (center); }
		}

		float worldRadius {
			get {
				Vector3 s = transform.lossyScale;
				return radius * Mathf.Max (Mathf.Abs (s.x), Mathf.Max (Mathf.Abs (s.y), Mathf.Abs (s.z)));
			}
		}

		public override Bounds bounds {
			get { return new Bounds (worldCenter, Vector3.one * 2f * worldRadius); }
		}

		internal override bool Hit (Ray ray, ref RaycastHit hit) {
			Vector3 c = worldCenter, m = ray.origin - c;
			float r = worldRadius, b = Vector3.Dot (m, ray.direction), k = Vector3.Dot (m, m) - r * r;
			float disc = b * b - k;
			if (k <= 0f || disc < 0f)
				return false;
			float t = -b - Mathf.Sqrt (disc);
			return t >= 0f && Take (ray, t, ray.GetPoint (t) - c, -1, ref hit);
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		internal override void OnAdded () {
			MeshFilter filter = GetComponent<MeshFilter> ();
			if (filter != null)
				sharedMesh = filter.sharedMesh;
		}

		Vector3[] WorldVertices () {
			Vector3[] v = sharedMesh.vertices;
			for (int i = 0; i < v.Length; i++)
				v [i] = transform.TransformPoint (v [i]);
			return v;
		}

		public override Bounds bounds {
			get {
				if (sharedMesh == null || sharedMesh.vertexCount == 0)
					return new Bounds (transform.position, Vector3.zero);
				return Enclose (WorldVertices ());
			}
		}

		// Nearest triangle; triangleIndex counts over all sub-meshes' triangles.
		internal override bool Hit (Ray ray, ref RaycastHit hit) {
			if (sharedMesh == null)
				return false;
			Vector3[] v = WorldVertices ();
			int[] tris = sharedMesh.triangles;
			float best = float.PositiveInfinity;
			int found = -1;
			Vector3 normal = Vector3.zero;
			for (int i = 0; i + 2 < tris.Length; i += 3) {
				Vector3 a = v [tris [i]], e1 = v [tris [i + 1]] - a, e2 = v [tris [i + 2]] - a;
				Vector3 p = Vector3.Cross (ray.direction, e2);
				float det = Vector3.Dot (e1, p);
				if (Mathf.Abs (det) < 1e-12f)
					continue;
				Vector3 s = ray.origin - a, q = Vector3.Cross (s, e1);
				float u = Vector3.Dot (s, p) / det, w = Vector3.Dot (ray.direction, q) / det, t = Vector3.Dot (e2, q) / det;
				if (u < 0f || w < 0f || u + w > 1f || t < 0f || t >= best)
					continue;
				best = t;
				found = i / 3;
				normal = Vector3.Cross (e1, e2);
			}
			if (found < 0)
				return false;
			if (Vector3.Dot (normal, ray.direction) > 0f)
				normal = -normal;
			return Take (ray, best, normal, found, ref hit);
		}
	}
}
