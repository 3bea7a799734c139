// DreamPaint: shapes of separate segments, each pair of positions one segment with its caps.
using UnityEngine;

namespace DreamPaint {
	public class Lines : Shapes {
		protected override int Per { get { return 2; } }

		// rows + 1 lines across and columns + 1 lines up over the box from corner.
		public void Positions_Grid (int shape, Vector3 corner, float width, float height, int rows, int columns) {
			Vector3[] p = new Vector3[2 * (rows + columns + 2)];
			for (int i = 0; i <= rows; i++) {
				p [2 * i] = corner + new Vector3 (0, height * i / rows);
				p [2 * i + 1] = corner + new Vector3 (width, height * i / rows);
			}
			for (int i = 0; i <= columns; i++) {
				p [2 * (rows + 1 + i)] = corner + new Vector3 (width * i / columns, 0);
				p [2 * (rows + 1 + i) + 1] = corner + new Vector3 (width * i / columns, height);
			}
			Positions (shape, p);
		}

		// The two diagonals of the square from corner.
		public void Positions_Cross (int shape, Vector3 corner, float size) {
			Positions (shape, new Vector3[] { corner, corner + new Vector3 (size, size), corner + new Vector3 (size, 0), corner + new Vector3 (0, size) });
		}

		// Two segments of that length to the right of corner, distance apart upwards.
		public void Positions_Parallel (int shape, Vector3 corner, float length, float distance) {
			Positions (shape, new Vector3[] { corner, corner + new Vector3 (length, 0), corner + new Vector3 (0, distance), corner + new Vector3 (length, distance) });
		}

		protected override void Build (Shape s) {
			float total = 0, acc = 0;
			for (int i = 0; i + 1 < s.positions.Count; i += 2)
				total += (Visual (s, i + 1) - Visual (s, i)).magnitude;
			for (int i = 0; i + 1 < s.positions.Count; i += 2) {
				Vector3 a = Visual (s, i), b = Visual (s, i + 1), d = Dir (a, b), na = Normal (d) * W (s, i) / 2, nb = Normal (d) * W (s, i + 1) / 2;
				Vector2 u = U (s, ref acc, (b - a).magnitude, total);
				Quad (triangles, a, b, na, nb, C (s, i), C (s, i + 1), u.x, u.y);
				End (a, d, na, C (s, i), s.start, false);
				End (b, d, nb, C (s, i + 1), s.end, true);
			}
		}
	}
}
