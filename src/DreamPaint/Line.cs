// DreamPaint: polylines, each shape one line through its positions, with joins and end caps.
using System.Collections.Generic;
using UnityEngine;

namespace DreamPaint {
	public class Line : Shapes {
		// A turn of at least minAngle radians gets a join: with miter, the two quads meet on the bisector
		// while the corner stays within miterLimit of the point; otherwise the outer gap is filled, by a
		// fan of roundSegments triangles when round (0: one per 0.4 radian), else by one (bevel).
		// loop closes the shape (last point back to the first). Points within minLength of the previous
		// one are skipped.
		public void Change_Joins (int shape, bool round, int roundSegments, bool miter, bool loop, float miterLimit, float minAngle, float minLength) {
			Shape s = Get (shape);
			s.round = round;
			s.roundSegments = roundSegments;
			s.miter = miter;
			s.loop = loop;
			s.miterLimit = miterLimit;
			s.minAngle = minAngle;
			s.minLength = minLength;
		}

		// Ellipses and rectangles end on their first point.
		public void Positions_Ellipse (int shape, Vector3 corner, float length, int segments) {
			Positions_Ellipse (shape, corner, length, length, segments);
		}

		public void Positions_Ellipse (int shape, Vector3 corner, float width, float height, int segments) {
			Vector3[] e = Ellipse (corner, width, height, segments);
			System.Array.Resize (ref e, segments + 1);
			e [segments] = e [0];
			Positions (shape, e);
		}

		public void Positions_Rectangle (int shape, Vector3 corner, float length) {
			Positions_Rectangle (shape, corner, length, length);
		}

		public void Positions_Rectangle (int shape, Vector3 corner, float width, float height) {
			Positions (shape, new Vector3[] { corner, corner + new Vector3 (width, 0), corner + new Vector3 (width, height), corner + new Vector3 (0, height), corner });
		}

		// A Catmull-Rom curve through all the points, segments in all; end adds the last point.
		public void Positions_CatmullRom (int shape, Vector3[] p, int segments, bool end) {
			List<Vector3> r = new List<Vector3> ();
			int spans = p.Length - 1;
			for (int i = 0; i < spans; i++) {
				Vector3 a = i > 0 ? p [i - 1] : 2 * p [0] - p [1], d = i + 2 <= spans ? p [i + 2] : 2 * p [spans] - p [spans - 1];
				int n = (i + 1) * segments / spans - i * segments / spans;
				for (int j = 0; j < n; j++) {
					float t = (float)j / n;
					r.Add (((2 * p [i]) + (p [i + 1] - a) * t + (2 * a - 5 * p [i] + 4 * p [i + 1] - d) * t * t + (3 * p [i] - a - 3 * p [i + 1] + d) * t * t * t) / 2);
				}
			}
			if (end && p.Length > 0)
				r.Add (p [spans]);
			Positions (shape, r.ToArray ());
		}

		// Quadratic Bezier arcs through points 0, 2, 4, ... with handles 1, 3, ...; segments in all.
		public void Positions_QuadraticBezier (int shape, Vector3[] p, int segments, bool end) {
			List<Vector3> r = new List<Vector3> ();
			int arcs = (p.Length - 1) / 2;
			for (int i = 0; i < arcs; i++) {
				int n = (i + 1) * segments / arcs - i * segments / arcs;
				for (int j = 0; j < n; j++) {
					float t = (float)j / n;
					r.Add ((1 - t) * (1 - t) * p [2 * i] + 2 * (1 - t) * t * p [2 * i + 1] + t * t * p [2 * i + 2]);
				}
			}
			if (end && arcs > 0)
				r.Add (p [2 * arcs]);
			Positions (shape, r.ToArray ());
		}

		protected override void Build (Shape s) {
			List<Vector3> p = s.positions;
			List<int> k = new List<int> ();
			for (int i = 0; i < p.Count; i++)
				if (k.Count == 0 || (p [i] - p [k [k.Count - 1]]).magnitude > s.minLength)
					k.Add (i);
			bool loop = s.loop && k.Count > 2;
			if (loop && (p [k [k.Count - 1]] - p [k [0]]).magnitude <= s.minLength)
				k.RemoveAt (k.Count - 1);
			int n = k.Count, segs = loop ? n : n - 1;
			if (segs < 1)
				return;

			// Segment j runs from point k[j] to the next; its offset is taken at its start position.
			Vector3[] a = new Vector3[segs], b = new Vector3[segs], d = new Vector3[segs], na = new Vector3[segs], nb = new Vector3[segs];
			Vector2[] u = new Vector2[segs];
			float total = 0, acc = 0;
			for (int j = 0; j < segs; j++) {
				int q = k [(j + 1) % n];
				a [j] = p [k [j]] + Offset (s, k [j], k [j]);
				b [j] = p [q] + Offset (s, k [j], q);
				d [j] = Dir (a [j], b [j]);
				na [j] = Normal (d [j]) * W (s, k [j]) / 2;
				nb [j] = Normal (d [j]) * W (s, q) / 2;
				total += (b [j] - a [j]).magnitude;
			}
			for (int j = 0; j < segs; j++)
				u [j] = U (s, ref acc, (b [j] - a [j]).magnitude, total);

			// The join at point j, between segment i coming in and segment j going out.
			for (int j = loop ? 0 : 1; j < (loop ? n : n - 1); j++) {
				int i = (j + segs - 1) % segs;
				float hw = W (s, k [j]) / 2, turn = Mathf.Atan2 (d [i].x * d [j].y - d [i].y * d [j].x, Vector3.Dot (d [i], d [j]));
				if (Mathf.Abs (turn) < s.minAngle)
					continue;
				if (s.miter && hw / Mathf.Cos (turn / 2) <= s.miterLimit) {
					nb [i] = na [j] = (Normal (d [i]) + Normal (d [j])).normalized * hw / Mathf.Cos (turn / 2);
					continue;
				}
				float side = turn > 0 ? -1 : 1;
				int steps = !s.round ? 1 : s.roundSegments > 0 ? s.roundSegments : Mathf.CeilToInt (Mathf.Abs (turn) / 0.4f);
				Color c = C (s, k [j]);
				int centre = Vertex (a [j], c, new Vector2 (u [j].x, 0.5f));
				for (int t = 0; t <= steps; t++) {
					float angle = turn * t / steps;
					Vector3 v = Normal (d [i]) * side * hw;
					Vertex (a [j] + new Vector3 (v.x * Mathf.Cos (angle) - v.y * Mathf.Sin (angle), v.x * Mathf.Sin (angle) + v.y * Mathf.Cos (angle)), c, new Vector2 (u [j].x, side > 0 ? 1 : 0));
				}
				for (int t = 0; t < steps; t++)
					Triangle (triangles, centre, centre + 1 + t, centre + 2 + t);
			}

			for (int j = 0; j < segs; j++)
				Quad (triangles, a [j], b [j], na [j], nb [j], C (s, k [j]), C (s, k [(j + 1) % n]), u [j].x, u [j].y);
			if (!loop) {
				End (a [0], d [0], na [0], C (s, k [0]), s.start, false);
				End (b [segs - 1], d [segs - 1], nb [segs - 1], C (s, k [n - 1]), s.end, true);
			}
		}
	}
}
