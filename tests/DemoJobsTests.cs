// The demo scenes driven through the host's commands.
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class DemoJobsTests
{
	// The screen pixel of a world point under the main camera, as "X Y" for mouse and click.
	static string Px (float x, float y, float z = 0) {
		Camera c = Camera.main;
		// The world point in the camera's local frame, where +z is the view direction.
		Vector3 l = c.transform.InverseTransformPoint (new Vector3 (x, y, z));
		// h is half the visible height at the point's depth: the orthographic size, or for
		// perspective l.z·tan(fov/2). The point must be in front of the camera (l.z > 0). For
		// example, with fov 60 and depth 10, h ≈ 5.77.
		float h = c.orthographic ? c.orthographicSize : l.z * Mathf.Tan (c.fieldOfView * Mathf.Deg2Rad / 2);
		// l.x/h/aspect and l.y/h lie in -1..1 across the view, so they map to 0..width and
		// 0..height. A point on the view axis lands at the screen centre, and a point at l.y = h
		// lands on the top edge.
		return string.Format (CultureInfo.InvariantCulture, "{0} {1}", Screen.width * (1 + l.x / h / c.aspect) / 2, Screen.height * (1 + l.y / h) / 2);
	}

	static Mesh M (string name) {
		return HostRun.Find<MeshFilter> (name).sharedMesh;
	}

	static string Labels () {
		return string.Join ("|", GUI.ButtonsDrawn.Select (b => b.text));
	}

	// Press at one point, drag to the other in n steps, release.
	static void Drag (HostRun run, Vector2 a, Vector2 b, int n = 8) {
		// The press happens at a before any move. The lerp then starts at i = 1, so there are n
		// mouse moves of one frame each. The last move lands exactly on b, and with n = 1 the
		// mouse jumps straight to b.
		run.Do ("mouse " + Px (a.x, a.y), "press", "frames 1");
		for (int i = 1; i <= n; i++) {
			Vector2 p = Vector2.Lerp (a, b, (float)i / n);
			run.Do ("mouse " + Px (p.x, p.y), "frames 1");
		}
		run.Do ("release", "frames 1");
	}

	[Fact]
	public void NavigationRoutesInTwoColoursMovesTheMarkerAndRoutesToTheClosestCell () {
		using (HostRun run = new HostRun ("Navigation")) {
			// The labels asserted next change when this pixel is clicked again at the end of the
			// test, with the camera switching from orthographic to perspective.
			run.Do ("click 720 440", "frames 1");
			Assert.Equal ("Camera 3D|Path 3D", Labels ());
			Assert.True (Camera.main.orthographic);
			run.Do ("click " + Px (7.5f, 0.5f), "frames 1");
			Mesh path = M ("Path");
			Vector3[] v = path.vertices;
			Color[] c = path.colors;
			Assert.NotEmpty (v);
			// The path keeps to the row of the clicked point and runs from about x 0.5 to the
			// clicked x 7.5.
			Assert.All (v, p => Assert.InRange (p.y, 0.4f, 0.6f));
			Assert.InRange (v.Min (p => p.x), 0.4f, 0.7f);
			Assert.InRange (v.Max (p => p.x), 7.3f, 7.6f);
			// Every vertex is either cyan with x < 4.6 or gray with x > 4.4. The two colours
			// therefore meet near x 4.5, with only a small overlap allowed.
			Assert.All (Enumerable.Range (0, v.Length), i => Assert.True (c [i] == Color.cyan ? v [i].x < 4.6f : c [i] == Color.gray && v [i].x > 4.4f));
			Assert.Contains (Color.cyan, c);
			Assert.Contains (Color.gray, c);

			Transform marker = GameObject.Find ("Ellipse").transform;
			// A second click on the same point starts the marker moving. After 20 frames it is
			// partway along, between x 0.8 and 4.
			run.Do ("click " + Px (7.5f, 0.5f), "frames 20");
			Assert.InRange (marker.position.x, 0.8f, 4f);
			run.Do ("frames 150");
			// After 150 more frames the marker rests within 1e-4 of x 4.5, where the cyan part
			// ended, not at the clicked x 7.5.
			Assert.True (Vector3.Distance (marker.position, new Vector3 (4.5f, 0.5f, -0.3f)) < 1e-4f);

			run.Do ("click " + Px (4.5f, 4.5f), "frames 1");
			v = M ("Path").vertices;
			Assert.NotEmpty (v);
			// For this target the path's nearest vertex is about one unit from the clicked point,
			// not on it.
			Assert.InRange (v.Min (p => Vector2.Distance (p, new Vector2 (4.5f, 4.5f))), 0.9f, 1.1f);

			run.Do ("click 400 46", "frames 1");
			Assert.Equal ("Camera 3D|Path 2D", Labels ());
			run.Do ("click 720 440", "frames 1");
			Assert.Equal ("Camera 2D|Path 2D", Labels ());
			Assert.False (Camera.main.orthographic);
		}
	}

	[Fact]
	public void PaintingDrawsStrokesShapesInsideTheBorderAndBendsTheBezier () {
		using (HostRun run = new HostRun ("Painting")) {
			run.Do ("click 720 440", "frames 1");
			Assert.Equal ("Camera 3D|Ellipse|Dash|Clear", Labels ());
			Drag (run, new Vector2 (1, 1), new Vector2 (3, 2));
			Vector3[] v = M ("Line").vertices;
			Assert.NotEmpty (v);
			// Every vertex lies within 0.06 of y = 1 + (x − 1)/2, the line through both drag ends.
			// For example, x = 3 gives y = 2.
			Assert.All (v, p => Assert.InRange (p.y - 1 - (p.x - 1) / 2, -0.06f, 0.06f));
			Assert.InRange (v.Min (p => p.x), 0.9f, 1.1f);
			Assert.InRange (v.Max (p => p.x), 2.9f, 3.1f);

			run.Do ("click 76 46", "frames 1");
			Drag (run, new Vector2 (2, 4), new Vector2 (3, 5));
			Drag (run, new Vector2 (6, 6), new Vector2 (7.9f, 7.9f), 1);
			v = M ("Ellipse").vertices;
			Assert.NotEmpty (v);
			// All vertices stay inside the first drag's box plus a small margin, so the one-step
			// drag from (6, 6) adds nothing outside it.
			Assert.All (v, p => Assert.True (p.x > 1.9f && p.x < 3.3f && p.y > 3.9f && p.y < 5.3f));

			run.Do ("click 76 46", "frames 1");
			Drag (run, new Vector2 (5, 1), new Vector2 (6, 2));
			v = M ("Rectangle").vertices;
			Assert.NotEmpty (v);
			Assert.All (v, p => Assert.True (p.x > 4.9f && p.x < 6.3f && p.y > 0.9f && p.y < 2.3f));

			run.Do ("click 76 46", "frames 1", "click 400 46", "frames 1");
			Assert.Equal ("Camera 3D|Line|Dash|Clear|New", Labels ());
			Mesh points = M ("Points");
			Assert.Equal (20, points.vertexCount);
			Vector3 p2 = (points.vertices [8] + points.vertices [10]) / 2;
			// Before the drag the curve stays left of x = 2. After it the curve passes within 0.1
			// of the new point (3, 2).
			Assert.True (M ("Quadratic Bezier").vertices.Max (p => p.x) < 2);
			Drag (run, p2, new Vector2 (3, 2), 1);
			Assert.Contains (M ("Quadratic Bezier").vertices, p => Vector2.Distance (p, new Vector2 (3, 2)) < 0.1f);
			Assert.True (Vector2.Distance ((points.vertices [8] + points.vertices [10]) / 2, new Vector2 (3, 2)) < 0.01f);

			run.Do ("click 76 440", "frames 1");
			Assert.Equal ("Blur", GUI.ButtonsDrawn [2].text);
			Assert.Equal ("Dash", HostRun.Find<MeshRenderer> ("Line").sharedMaterial.name);
			// Three clicks in total bring the third label back to "Dash" and the Line material
			// back to "Line".
			run.Do ("click 76 440", "frames 1", "click 76 440", "frames 1");
			Assert.Equal ("Dash", GUI.ButtonsDrawn [2].text);
			Assert.Equal ("Line", HostRun.Find<MeshRenderer> ("Line").sharedMaterial.name);

			run.Do ("click 720 46", "frames 1");
			// Clearing leaves these four meshes with no vertices and removes the Points object
			// entirely.
			Assert.All (new[] { "Line", "Ellipse", "Rectangle", "Quadratic Bezier" }, n => Assert.Equal (0, M (n).vertexCount));
			Assert.Null (GameObject.Find ("Points"));
		}
	}

	[Fact]
	public void ArpgRunsToTheClickStopsAtTheWallIgnoresTheGuiRectAndFalls () {
		using (HostRun run = new HostRun ("ARPG")) {
			ARPGPlayerMove mover = HostRun.Find<ARPGPlayerMove> ("Player");
			Transform t = mover.transform;
			run.Do ("click " + Px (-4, 0, 3), "frames 10");
			// Ten frames after the click the player already faces the target: forward has x < −0.5
			// and z > 0.3.
			Assert.True (t.forward.x < -0.5f && t.forward.z > 0.3f);
			run.Do ("frames 90");
			Vector3 at = t.position;
			Assert.InRange (Vector3.Distance (at, new Vector3 (-4, 0, 3)), 0, mover.distanceError);
			run.Do ("click 100 100", "frames 50");
			// Assert.Equal uses the exact Equals, not the tolerant ==, so a click at pixel 100 100
			// must not move the player at all.
			Assert.Equal (at, t.position);

			run.Do ("click " + Px (8, 0, 0), "frames 200");
			at = t.position;
			Assert.InRange (at.x, 3, 4.5f);
			GameObject.Find ("Wall").SetActive (false);
			run.Do ("frames 20");
			Assert.Equal (at, t.position);

			run.Do ("send Player TeleportToPosition 0 3 -3");
			// The teleport takes effect with no frames run, so y is already 3.
			Assert.Equal (3, t.position.y);
			run.Do ("send Player MoveToPosition -3 0 -3", "frames 10");
			// After 10 frames the player is still in the air between y 1 and 2.9. After 100 more
			// it is on the ground at y 0 and within distanceError of (−3, −3) in x and z.
			Assert.InRange (t.position.y, 1, 2.9f);
			run.Do ("frames 100");
			Assert.InRange (t.position.y, -0.01f, 0.01f);
			Assert.InRange (Vector2.Distance (new Vector2 (t.position.x, t.position.z), new Vector2 (-3, -3)), 0, mover.distanceError);
		}
	}
}
