// DreamPaint: what Line, Lines and Points share. An object holds numbered shapes on one GameObject and
// draws them all into one mesh in the XY plane (positions keep their z); sub-mesh 1 holds the caps.
using System.Collections.Generic;
using UnityEngine;

namespace DreamPaint {
	public abstract class Shapes {
		// Settings may come before positions, and for positions a shape does not have yet.
		protected class Shape {
			public List<Vector3> positions = new List<Vector3> ();
			public Color color = Color.white;
			public float width = 1;
			public Vector3 offset;
			public Dictionary<int, Color> colors = new Dictionary<int, Color> ();
			public Dictionary<int, float> widths = new Dictionary<int, float> ();
			public Dictionary<int, Vector3> offsets = new Dictionary<int, Vector3> ();
			public Dictionary<int, Vector3> segmentOffsets = new Dictionary<int, Vector3> ();
			public Cap start, end;
			public float step;
			public bool perSegment;
			public bool round, miter, loop;
			public int roundSegments;
			public float miterLimit, minAngle, minLength;
		}

		List<Shape> shapes = new List<Shape> ();
		int real;
		GameObject game;
		MeshFilter filter;
		MeshRenderer renderer;
		Mesh mesh;
		Material material, capsMaterial;
		bool notTexture, normals, colors = true;

		List<Vector3> vertices = new List<Vector3> ();
		List<Color> vertexColors = new List<Color> ();
		List<Vector2> uvs = new List<Vector2> ();
		protected List<int> triangles = new List<int> ();
		List<int> capTriangles = new List<int> ();

		// Makes x when it is null, and a new GameObject of that name with its mesh.
		public static void Create_Game<T> (ref T x, string name) where T : Shapes, new () {
			if (x == null)
				x = new T ();
			x.game = new GameObject (name);
			x.filter = x.game.AddComponent<MeshFilter> ();
			x.renderer = x.game.AddComponent<MeshRenderer> ();
			x.mesh = new Mesh ();
			x.mesh.name = name;
			x.filter.sharedMesh = x.mesh;
			x.Apply_Material (Log.defaultMaterial);
		}

		// The material itself is used, not a copy, so scrolling its texture moves every line drawn with it.
		public void Apply_Material (Material material) {
			this.material = material;
			notTexture = false;
			Materials ();
		}

		// A material without a texture: the mesh gets no UVs.
		public void Apply_Material_NotTexture (Material material) {
			Apply_Material (material);
			notTexture = true;
		}

		// Caps are drawn only once they have a material.
		public void Apply_Material_Caps (Material material) {
			capsMaterial = material;
			Materials ();
		}

		void Materials () {
			renderer.sharedMaterials = capsMaterial == null ? new Material[] { material } : new Material[] { material, capsMaterial };
		}

		// normals: the mesh gets normals; colors: the mesh gets the vertex colours (on by default).
		public void Change_Calculations (bool normals, bool colors) {
			this.normals = normals;
			this.colors = colors;
		}

		protected Shape Get (int shape) {
			while (shapes.Count <= shape)
				shapes.Add (new Shape ());
			return shapes [shape];
		}

		public void Positions (int shape, Vector3[] positions) {
			Get (shape).positions = new List<Vector3> (positions);
			real = Mathf.Max (real, shape + 1);
		}

		// Positions go, settings stay.
		public void Positions_Clear () {
			foreach (Shape s in shapes)
				s.positions.Clear ();
			real = 0;
		}

		public void Positions_Clear (int shape) {
			Get (shape).positions.Clear ();
		}

		public void Change_Color (int shape, Color color) {
			Get (shape).color = color;
		}

		public void Change_Color_Positions (int shape, int position, Color color) {
			Get (shape).colors [position] = color;
		}

		public void Change_Width (int shape, float width) {
			Get (shape).width = width;
		}

		public void Change_Width_Positions (int shape, int position, float width) {
			Get (shape).widths [position] = width;
		}

		// The texture runs along the line: step Infinity stretches it once over the shape, 0 repeats it
		// every pen width, a positive step every step units; perSegment starts it again on each segment.
		public void Change_UV (int shape, float step, bool perSegment) {
			Shape s = Get (shape);
			s.step = step;
			s.perSegment = perSegment;
		}

		// The most specific offset wins: a segment's, then a position's, then the shape's. A new shape
		// offset clears the others.
		public void Change_Offset (int shape, Vector3 offset) {
			Shape s = Get (shape);
			s.offset = offset;
			s.offsets.Clear ();
			s.segmentOffsets.Clear ();
		}

		public void Change_Offset_Positions (int shape, int position, Vector3 offset) {
			Get (shape).offsets [position] = offset;
		}

		public void Change_Offset_Segments (int shape, int segment, Vector3 offset) {
			Get (shape).segmentOffsets [segment] = offset;
		}

		public void Change_Caps (int shape, Cap start, Cap end) {
			Shape s = Get (shape);
			s.start = start;
			s.end = end;
		}

		public void Draw_Game () {
			vertices.Clear ();
			vertexColors.Clear ();
			uvs.Clear ();
			triangles.Clear ();
			capTriangles.Clear ();
			foreach (Shape s in shapes)
				if (s.positions.Count > 0)
					Build (s);
			mesh.Clear ();
			mesh.vertices = vertices.ToArray ();
			if (colors)
				mesh.colors = vertexColors.ToArray ();
			if (!notTexture)
				mesh.uv = uvs.ToArray ();
			mesh.subMeshCount = capsMaterial == null ? 1 : 2;
			mesh.SetTriangles (triangles, 0);
			if (capsMaterial != null)
				mesh.SetTriangles (capTriangles, 1);
			if (normals)
				mesh.RecalculateNormals ();
		}

		protected abstract void Build (Shape s);

		// Positions per shape without offsets, up to the highest shape given positions.
		public Vector3[][] Get_Real () {
			Vector3[][] all = new Vector3[real][];
			for (int i = 0; i < real; i++)
				all [i] = Get_Real (i);
			return all;
		}

		public Vector3[] Get_Real (int shape) {
			return Get (shape).positions.ToArray ();
		}

		public Vector3[] Get_Visual (int shape) {
			Vector3[] visual = Get_Real (shape);
			for (int i = 0; i < visual.Length; i++)
				visual [i] = Visual (Get (shape), i);
			return visual;
		}

		public int Get_Shapes () {
			return real;
		}

		// Positions a segment of Lines takes; Points and Line count one.
		protected virtual int Per { get { return 1; } }

		public int Get_Segments (int shape) {
			return Get (shape).positions.Count / Per;
		}

		public string Get_Name () {
			return game.name;
		}

		public GameObject Get_GameObject_Game_Canvas () {
			return game;
		}

		public MeshFilter Get_MeshFilter_Game () {
			return filter;
		}

		public Mesh Get_Mesh_Game_Editor () {
			return mesh;
		}

		protected Vector3 Offset (Shape s, int segment, int position) {
			Vector3 o;
			return s.segmentOffsets.TryGetValue (segment, out o) || s.offsets.TryGetValue (position, out o) ? o : s.offset;
		}

		protected Vector3 Visual (Shape s, int position) {
			return s.positions [position] + Offset (s, position / Per, position);
		}

		protected static Color C (Shape s, int position) {
			Color c;
			return s.colors.TryGetValue (position, out c) ? c : s.color;
		}

		protected static float W (Shape s, int position) {
			float w;
			return s.widths.TryGetValue (position, out w) ? w : s.width;
		}

		// The direction from a to b in the XY plane, and its left normal.
		protected static Vector3 Dir (Vector3 a, Vector3 b) {
			Vector3 d = b - a;
			d.z = 0;
			return d.sqrMagnitude > 1e-12f ? d.normalized : Vector3.right;
		}

		protected static Vector3 Normal (Vector3 d) {
			return new Vector3 (-d.y, d.x, 0);
		}

		// The u range of the next segment of length len, where acc is the length drawn before it.
		protected static Vector2 U (Shape s, ref float acc, float len, float total) {
			float from = s.perSegment ? 0 : acc;
			float scale = float.IsInfinity (s.step) ? (s.perSegment ? len : total) : s.step > 0 ? s.step : s.width;
			acc += len;
			return scale > 0 ? new Vector2 (from, from + len) / scale : Vector2.zero;
		}

		protected int Vertex (Vector3 p, Color c, Vector2 uv) {
			vertices.Add (p);
			vertexColors.Add (c);
			uvs.Add (uv);
			return vertices.Count - 1;
		}

		// Clockwise seen from the cameras on the -z side.
		protected void Triangle (List<int> t, int a, int b, int c) {
			Vector3 ab = vertices [b] - vertices [a], ac = vertices [c] - vertices [a];
			bool ccw = ab.x * ac.y - ab.y * ac.x > 0;
			t.Add (a);
			t.Add (ccw ? c : b);
			t.Add (ccw ? b : c);
		}

		// Two triangles from a to b, na and nb half the width across at each end; v is 0 on the right.
		protected void Quad (List<int> t, Vector3 a, Vector3 b, Vector3 na, Vector3 nb, Color ca, Color cb, float ua, float ub) {
			int i = Vertex (a - na, ca, new Vector2 (ua, 0));
			Vertex (a + na, ca, new Vector2 (ua, 1));
			Vertex (b + nb, cb, new Vector2 (ub, 1));
			Vertex (b - nb, cb, new Vector2 (ub, 0));
			Triangle (t, i, i + 1, i + 2);
			Triangle (t, i, i + 2, i + 3);
		}

		// A cap half a pen width long beyond the end p of a line going d. Its u runs along d for Right
		// and against it for Left.
		protected void End (Vector3 p, Vector3 d, Vector3 n, Color c, Cap cap, bool end) {
			if (cap == Cap.None || capsMaterial == null)
				return;
			float u = end == (cap == Cap.Right) ? 0 : 1;
			Vector3 o = p + d * n.magnitude * (end ? 1 : -1);
			if (end)
				Quad (capTriangles, p, o, n, n, c, c, u, 1 - u);
			else
				Quad (capTriangles, o, p, n, n, c, c, 1 - u, u);
		}

		// segments points on the ellipse inscribed in the box from corner, counter-clockwise from the right.
		protected static Vector3[] Ellipse (Vector3 corner, float width, float height, int segments) {
			Vector3[] e = new Vector3[segments];
			for (int i = 0; i < segments; i++) {
				float a = 2 * Mathf.PI * i / segments;
				e [i] = corner + new Vector3 (width * (1 + Mathf.Cos (a)), height * (1 + Mathf.Sin (a))) / 2;
			}
			return e;
		}
	}
}
