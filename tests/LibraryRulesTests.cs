// The rules the jobs rest on: ScriptUtility's formats, DreamAStar's search and heap, DreamPaint's shape counting.
using DreamAStar;
using DreamPaint;
using UnityEngine;
using Xunit;

/// <summary>
/// Calls library helpers directly, with no scene: ScriptUtility's time and number formats,
/// DreamAStar's Grid search and BinaryHeap, and DreamPaint's Line shape bookkeeping. Each test
/// builds small inputs and checks exact results, so the worked cases pin down rounding, path choice
/// and pop order.
/// </summary>
public class LibraryRulesTests
{
	[Fact]
	public void FormatTimeRoundsToHundredthsCarriesIntoMinutesAndPadsShortInput () {
		// 75.456 s is 1 min 15.456 s, shown to hundredths as 15.46. 59.999 rounds to 60.00 and
		// carries into 01:00.00, and 0.05 is padded to 00:00.05.
		Assert.Equal ("01:15.46", ScriptUtility.FormatTime (75.456f));
		Assert.Equal ("01:00.00", ScriptUtility.FormatTime (59.999f));
		Assert.Equal ("12:34.50", ScriptUtility.FormatTime (754.5f));
		Assert.Equal ("00:00.05", ScriptUtility.FormatTime (0.05f));
	}

	[Fact]
	public void FormatNumberGroupsThousandsAndKeepsZero () {
		Assert.Equal ("1,234,567", ScriptUtility.FormatNumber (1234567));
		Assert.Equal ("999", ScriptUtility.FormatNumber (999));
		Assert.Equal ("0", ScriptUtility.FormatNumber (0));
	}

	[Fact]
	public void PathAvoidsCostlyAndBlockedCellsAndPaysSqrt2ForDiagonals () {
		Grid g = new Grid (3, 3);
		foreach (Node[] row in g.nodes)
			foreach (Node n in row)
				n.cost = 1;
		// Every cell costs 1 except (0,1), which costs 5. Without diagonals, the path detours
		// through row 1: entering four cells of cost 1 is cheaper than entering the 5 and then the
		// goal.
		g.nodes [0] [1].cost = 5;
		Assert.Equal (new[] { new Cell (0, 0), new Cell (1, 0), new Cell (1, 1), new Cell (1, 2), new Cell (0, 2) }, g.Path (new Cell (0, 0), new Cell (0, 2), false, false));

		int max = -1;
		// With diagonals weighted 1.4142135, the path cuts through (1,1) in two diagonal steps, so
		// the goal's g is 2 × 1.4142135.
		Assert.Equal (new[] { new Cell (0, 0), new Cell (1, 1), new Cell (0, 2) }, g.Path (ref max, new Cell (0, 0), new Cell (0, 2), true, false, 1.4142135f));
		Assert.Equal (2 * 1.4142135f, g.nodes [0] [2].g, 4);
		Assert.Equal (1, max);
		// max comes back 1 with that weight and 2 with a diagonal weight of 3.
		g.Path (ref max, new Cell (0, 0), new Cell (0, 2), true, false, 3);
		Assert.Equal (2, max);

		// Blocking the centre with infinite cost forces a five-cell path around it, still using
		// diagonals.
		g.nodes [1] [1].cost = float.PositiveInfinity;
		Assert.Equal (new[] { new Cell (0, 0), new Cell (1, 0), new Cell (2, 1), new Cell (1, 2), new Cell (0, 2) }, g.Path (new Cell (0, 0), new Cell (0, 2), true, false));
	}

	[Fact]
	public void UnreachablePathIsNullOrEndsOnTheClosestCell () {
		Grid g = new Grid (3, 3);
		// Column 1 is blocked in every row, which cuts column 0 off from the goal.
		for (int r = 0; r < 3; r++)
			g.nodes [r] [1].cost = float.PositiveInfinity;
		Assert.Null (g.Path (new Cell (2, 0), new Cell (0, 2), true, false));
		// With the last flag set, the path instead ends at (0,0), the reachable cell closest to
		// (0,2), two columns away.
		Assert.Equal (new[] { new Cell (2, 0), new Cell (1, 0), new Cell (0, 0) }, g.Path (new Cell (2, 0), new Cell (0, 2), true, true));
	}

	[Fact]
	public void BinaryHeapPopsInScoreOrderAfterPushesAndADecrease () {
		BinaryHeap h = new BinaryHeap ();
		float[] scores = { 5, 3, 8, 1, 4, 7 };
		for (int i = 0; i < scores.Length; i++)
			h.Push (new Cell (i, 0), scores [i]);
		// Rows 0–5 hold scores 5, 3, 8, 1, 4, 7. Lowering row 2 from 8 to 0 makes it pop first,
		// and the rest pop by score: 1, 3, 4, 5, 7.
		h.Dicrease (new Cell (2, 0), 0);
		foreach (int row in new[] { 2, 3, 1, 4, 0, 5 })
			Assert.Equal (new Cell (row, 0), h.Pop ());
		Assert.Equal (0, h.Size);
	}

	// Painting counts finished shapes and Navigation its second leg by Get_Real's length.
	[Fact]
	public void GetRealCountsShapesWithPositionsAndClearKeepsSettings () {
		Line l = null;
		Line.Create_Game (ref l, "L");
		Vector3[] p = { Vector3.zero, Vector3.right };
		// The colour set here is still applied after the clears below.
		l.Change_Color (0, Color.red);
		l.Change_Width (2, 1);
		l.Positions (0, p);
		l.Positions (1, p);
		// Two shapes that both have positions count as two.
		Assert.Equal (2, l.Get_Real ().Length);
		l.Positions_Clear (1);
		// Clearing shape 1 empties Get_Real(1), but the total still reads 2.
		Assert.Equal (2, l.Get_Real ().Length);
		Assert.Empty (l.Get_Real (1));
		// Clearing with no index empties every shape.
		l.Positions_Clear ();
		Assert.Empty (l.Get_Real ());
		l.Positions (0, p);
		l.Draw_Game ();
		// After redrawing, every vertex colour in the mesh is still red.
		Assert.All (l.Get_Mesh_Game_Editor ().colors, c => Assert.Equal (Color.red, c));
	}
}
