// DreamPaint: each position is a square of its width centred on it, two triangles per point in order.
using UnityEngine;

namespace DreamPaint {
	public class Points : Shapes {
		public void Positions_Ellipse (int shape, Vector3 corner, float length, int segments) {
			Positions (shape, Ellipse (corner, length, length, segments));
		}

		protected override void Build (Shape s) {
			for (int i = 0; i < s.positions.Count; i++) {
				Vector3 p = Visual (s, i), h = new Vector3 (0, W (s, i) / 2, 0), x = new Vector3 (h.y, 0, 0);
				Quad (triangles, p - x, p + x, h, h, C (s, i), C (s, i), 0, 1);
			}
		}
	}
}
