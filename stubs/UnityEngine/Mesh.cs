// Stand-in for Unity's Mesh and MeshFilter: geometry only (vertices, triangles per sub-mesh,
// colours, uv, bounds); nothing draws it.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] verticesValue = new Vector3[0];
		Color[] colorsValue = new Color[0];
		Vector2[] uvValue = new Vector2[0];
		Vector3[] normalsValue = new Vector3[0];
		List<int[]> subMeshes = new List<int[]> { new int[0] };
		Bounds boundsValue;

		public Mesh () {
		}

		public Vector3[] vertices {
			get { return (Vector3[])verticesValue.Clone (); }
			set {
				verticesValue = value == null ? new Vector3[0] : (Vector3[])value.Clone ();
				RecalculateBounds ();
			}
		}

		public int vertexCount {
			get { return verticesValue.Length; }
		}

		public Color[] colors {
			get { return (Color[])colorsValue.Clone (); }
			set { colorsValue = value == null ? new Color[0] : (Color[])value.Clone (); }
		}

		public Vector2[] uv {
			get { return (Vector2[])uvValue.Clone (); }
			set { uvValue = value == null ? new Vector2[0] : (Vector2[])value.Clone (); }
		}

		// All sub-meshes' triangles, in order.
		public int[] triangles {
			get {
				List<int> all = new List<int> ();
				foreach (int[] t in subMeshes)
					all.AddRange (t);
				return all.ToArray ();
			}
			set {
				subMeshes = new List<int[]> { value == null ? new int[0] : (int[])value.Clone () };
			}
		}

		public int subMeshCount {
			get { return subMeshes.Count; }
			set {
				while (subMeshes.Count < value)
					subMeshes.Add (new int[0]);
				while (subMeshes.Count > value && subMeshes.Count > 1)
					subMeshes.RemoveAt (subMeshes.Count - 1);
			}
		}

		public void SetTriangles (int[] triangles, int submesh) {
			if (submesh >= subMeshes.Count)
				subMeshCount = submesh + 1;
			// Indices are not checked against the vertex count in this stub, unlike Unity, which
			// logs an error for out-of-range indices and rejects them.
			subMeshes [submesh] = triangles == null ? new int[0] : (int[])triangles.Clone ();
		}

		public void SetTriangles (List<int> triangles, int submesh) {
			SetTriangles (triangles.ToArray (), submesh);
		}

		public Bounds bounds {
			get { return boundsValue; }
			set { boundsValue = value; }
		}

		public void RecalculateBounds () {
			if (verticesValue.Length == 0) {
				boundsValue = new Bounds (Vector3.zero, Vector3.zero);
				return;
			}
			Vector3 min = verticesValue [0], max = verticesValue [0];
			foreach (Vector3 v in verticesValue) {
				min = Vector3.Min (min, v);
				max = Vector3.Max (max, v);
			}
			boundsValue = new Bounds ((min + max) / 2, max - min);
		}

		/// <summary>
		/// Every normal is set to Vector3.back whatever the triangles are, unlike Unity, which
		/// computes normals from the faces.
		/// </summary>
		public void RecalculateNormals () {
			normalsValue = new Vector3[verticesValue.Length];
			for (int i = 0; i < normalsValue.Length; i++)
				normalsValue [i] = Vector3.back;
		}

		public void Clear () {
			verticesValue = new Vector3[0];
			colorsValue = new Color[0];
			uvValue = new Vector2[0];
			normalsValue = new Vector3[0];
			subMeshes = new List<int[]> { new int[0] };
			boundsValue = new Bounds (Vector3.zero, Vector3.zero);
		}
	}

	public sealed class MeshFilter : Component
	{
		Mesh meshValue;

		public Mesh sharedMesh {
			get { return meshValue; }
			set { meshValue = value; }
		}

		// Unity gives each filter its own mesh on first use; here the filter makes one if it has none.
		public Mesh mesh {
			get {
				if (meshValue == null)
					meshValue = new Mesh ();
				return meshValue;
			}
			set { meshValue = value; }
		}
	}
}
