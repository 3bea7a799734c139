// The rules the game's jobs rest on: saved data, purchases without enough credits, the shop strip's
// ends, the player's limits, missile and turret targeting, ads and scores.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks the rules beneath the game's jobs: what saved data starts with and keeps, refusals when
/// credits fall short, the strip's end stops, the player's pitch and energy limits, missile and
/// turret targeting, interstitial pacing and deferred score submission. Most tests open a HostRun
/// on Menu or Level_1. The player, missile and turret tests instead reset the Engine, build bare
/// objects with At and step frames themselves, so targeting there depends only on tags and
/// positions.
/// </summary>
public class GameRulesTests
{
	[Fact]
	public void SavedDataOwnsPlane0AndLevel1AndKeepsPurchasesCreditsAndBestScoreForTheNextRun () {
		string data;
		using (HostRun run = new HostRun ("Menu")) {
			data = run.data;
			DataManager d = DataManager.instance;
			// -1 marks an owned plane: Plane_0 is owned from the start, and the others cost
			// PLANE_COST.
			Assert.Equal (-1, d.GetPlaneCost ("Plane_0"));
			Assert.Equal (StaticConfig.PLANE_COST, d.GetPlaneCost ("Plane_3"));
			Assert.True (d.IsLevelUnlocked (1));
			Assert.False (d.IsLevelUnlocked (2));
			// These are direct calls rather than taps; the second run checks that they were saved.
			d.PurchasePlane ("Plane_3");
			d.PurchaseLevel (2);
			d.LevelScore = 5;
			// Two game overs add 100 + 50 = 150 credits, while the best score stays 5 because 3 is
			// lower.
			d.GameOver (100);
			d.LevelScore = 3;
			d.GameOver (50);
		}
		using (HostRun run = new HostRun ("Menu", data)) {
			DataManager d = DataManager.instance;
			Assert.Equal (-1, d.GetPlaneCost ("Plane_3"));
			Assert.Equal (StaticConfig.PLANE_COST, d.GetPlaneCost ("Plane_4"));
			Assert.True (d.IsLevelUnlocked (2));
			Assert.Equal (150, d.GetTotalCredits ());
			Assert.Equal (5, d.GetHighScore ());
			Assert.Equal ("150", G.Text ("Credits"));
		}
	}

	[Fact]
	public void BuyingWithoutEnoughCreditsShowsTheErrorPopupFreezesTheStripAndBuysNothing () {
		// 4,999 is one short of level 2's 5,000 and well below plane 1's 20,000.
		using (HostRun run = new HostRun ("Menu", G.Credits (4999))) {
			run.Do ("tap btn_GoShop", "frames 3");
			G.Drag (run, -100).Do ("tap btn_Buy");
			Assert.Contains ("audio: ErrorMessage", run.Output);
			Assert.True (G.On ("ErrorPopup"));
			// The message quotes the missing item's full price, grouped.
			Assert.Equal ("NOT ENOUGH CREDITS! YOU NEED 20,000", G.Text ("ErrorMessage"));
			float x = GameObject.Find ("ScrollRoot").transform.localPosition.x;
			G.Drag (run, -100);
			// While the error popup is up, dragging leaves the strip where it was.
			Assert.Equal (x, GameObject.Find ("ScrollRoot").transform.localPosition.x);
			Assert.Equal ("PLANE 1", G.Text ("PlaneName"));
			Assert.True (G.On ("btn_Buy"));
			Assert.False (PlayerPrefs.HasKey ("Owned_Plane_1"));
			Assert.Equal ("Plane_0", DataManager.instance.GetSelectedPlane ());
			// Closing the popup frees the strip, and the next drag reaches plane 2.
			run.Do ("tap btn_CloseError");
			Assert.False (G.On ("ErrorPopup"));
			G.Drag (run, -100);
			Assert.Equal ("PLANE 2", G.Text ("PlaneName"));

			run.Do ("tap btn_MainMenu", "tap btn_LevelSelection", "tap btn_Unlock_2");
			// The failed unlock plays the error sound a second time and spends nothing.
			Assert.Equal (2, G.Count (run, "audio: ErrorMessage"));
			Assert.Equal ("NOT ENOUGH CREDITS! YOU NEED 5,000", G.Text ("ErrorMessage"));
			Assert.True (G.On ("btn_Unlock_2") && !G.On ("btn_Play_2"));
			Assert.False (DataManager.instance.IsLevelUnlocked (2));
			Assert.Equal ("4,999", G.Text ("Credits"));
			Assert.Equal (4999, PlayerPrefs.GetInt ("Credits"));
		}
	}

	[Fact]
	public void ShopStripDraggedPastEitherEndSpringsBackToTheEndPlane () {
		using (HostRun run = new HostRun ("Menu")) {
			run.Do ("tap btn_GoShop", "frames 3");
			Transform root = GameObject.Find ("ScrollRoot").transform;
			// Drags 200 px right from plane 0, past the strip's start, and keeps holding.
			run.Do ("mouse 400 240", "press", "frames 1", "mouse 600 240", "frames 3");
			// While held, the strip overshoots, but by no more than about one 4-unit step.
			Assert.InRange (root.localPosition.x, 0.5f, 4.01f);
			run.Do ("release", "frames 60");
			// On release it springs back to plane 0 at x ≈ 0.
			Assert.InRange (root.localPosition.x, -0.5f, 0.01f);
			Assert.Equal ("PLANE 0", G.Text ("PlaneName"));
			G.Drag (run, -3000);
			// A 3000 px drag stops at the last plane: plane 9 at 9 × -4 = -36.
			Assert.InRange (root.localPosition.x, -36.5f, -35.5f);
			Assert.Equal ("PLANE 9", G.Text ("PlaneName"));
		}
	}

	/// <summary>
	/// Creates an empty object, named and tagged with tag, at (x, y, z).
	/// </summary>
	static GameObject At (string tag, float x, float y, float z) {
		GameObject go = new GameObject (tag);
		go.tag = tag;
		go.transform.position = new Vector3 (x, y, z);
		return go;
	}

	[Fact]
	public void PlayerPitchStopsAtMaxUpangleAndFullEnergyLocksBoostsUntilDrained () {
		Engine.Reset ();
		PlaneController pc = null;
		// Builds a bare player: a gravity-free Rigidbody and a PlaneController with an empty
		// planeBody, a max up-angle of 60 and a max energy of 2.
		Engine.BuildScene (() => {
			GameObject go = At ("Player", 0, 0, 0);
			go.AddComponent<Rigidbody> ().useGravity = false;
			pc = go.AddComponent<PlaneController> ();
			pc.planeBody = At ("Untagged", 0, 0, 0);
			pc.maxUpangle = 60;
			pc.energyMax = 2;
		});
		Transform t = pc.transform;
		// Pitches of 75 and 285 (-75) lie beyond ±60 and are clamped to 60 and 300, while 30 lies
		// inside and stays. The results are rounded because eulerAngles return with float error.
		float[] pitch = new float[] { 75, 285, 30 };
		for (int i = 0; i < 3; i++) {
			t.eulerAngles = new Vector3 (pitch [i], 0, 0);
			Engine.Frame ();
			pitch [i] = t.eulerAngles.x;
		}
		Assert.Equal (new float[] { 60, 300, 30 }, pitch.Select (a => Mathf.Round (a)));

		// Boosting fills energy until the lock sets, with energy at its max of 2 plus up to 0.05
		// overshoot.
		pc.DoAddspeed (100);
		for (int i = 0; i < 400 && !pc.isOutEnergy; i++)
			Engine.Frame ();
		Assert.True (pc.isOutEnergy);
		Assert.InRange (pc.energy, 2, 2.05f);
		// Energy then drains to 0.4 or less while the lock stays on.
		for (int i = 0; i < 400 && pc.energy > 0.4f; i++)
			Engine.Frame ();
		Assert.InRange (pc.energy, 0.01f, 0.4f);
		Assert.True (pc.isOutEnergy);
		pc.planeBody.transform.localEulerAngles = new Vector3 (85, 0, 0);
		pc.DoYanjingshe (1);
		// While locked, DoYanjingshe leaves yanjingsheTime at 0.
		Assert.Equal (0, pc.yanjingsheTime);
		for (int i = 0; i < 100 && pc.isOutEnergy; i++)
			Engine.Frame ();
		// After further draining the lock lifts, and the same call now sets yanjingsheTime to 1.
		Assert.False (pc.isOutEnergy);
		pc.DoYanjingshe (1);
		Assert.Equal (1, pc.yanjingsheTime);
	}

	[Fact]
	public void SeekerMissileTurnsToTheTargetMostAheadNotTheNearestAndEndsWithItsLife () {
		Engine.Reset ();
		// The first enemy is nearer, about 14 units away, but 45 degrees off the missile's +z
		// heading. The second is about 102 units away but only about 11 degrees off.
		At ("Enemy", -10, 0, 10);
		At ("Enemy", 20, 0, 100);
		GameObject m = new GameObject ("Missile");
		m.AddComponent<Rigidbody> ().useGravity = false;
		HomingMissile h = m.AddComponent<HomingMissile> ();
		// With no launch force only the turning is tested, over a lifetime of 1.
		h.initialForce = 0;
		h.lifetime = 1;
		m.SendMessage ("OnSpawned");
		Engine.Frames (20);
		// Turning toward +x shows it chose the far enemy that lies more ahead.
		Assert.True (m.transform.forward.x > 0.02f);
		Engine.Frames (35);
		// After 55 frames its lifetime has run out and the missile is inactive.
		Assert.False (m.activeSelf);

		// With no target left it holds its heading, wherever it flies.
		Engine.Reset ();
		m = new GameObject ("Missile");
		m.transform.position = new Vector3 (100, 0, 0);
		m.AddComponent<Rigidbody> ().useGravity = false;
		h = m.AddComponent<HomingMissile> ();
		h.initialForce = 0;
		m.SendMessage ("OnSpawned");
		Engine.Frames (20);
		// With no enemy, the heading stays on +z within 1e-4, even from x = 100.
		Assert.InRange (m.transform.forward.x, -1e-4f, 1e-4f);
	}

	[Fact]
	public void TurretIgnoresTargetsBeyondItsRangeAndTurnsToTheNearestWithin () {
		Engine.Reset ();
		TurretController t = new GameObject ("Head").AddComponent<TurretController> ();
		t.targetTag = new string[] { "Player" };
		// Only Player-tagged targets within 30 units count.
		t.maxDistanceToTarget = 30;
		At ("Player", 0, 0, -40);
		Engine.Frames (20);
		// The only target is 40 units away, so the head keeps facing +z.
		Assert.Equal (Vector3.forward, t.transform.forward);
		// Both new targets are in range: the left one, about 11 units away, is nearer than the
		// right one at about 21, so the head turns toward negative x.
		At ("Player", -10, 0, 5);
		At ("Player", 20, 0, 5);
		Engine.Frames (50);
		Assert.True (t.transform.forward.x < -0.5f);
	}

	[Fact]
	public void InterstitialShowsEverySecondPlayAndRestartsTheCount () {
		using (HostRun run = new HostRun ("Menu")) {
			GameServicesManager s = GameServicesManager.instance;
			int[] shown = new int[4];
			for (int i = 0; i < 4; i++) {
				// countPlaying rises by one before each call. Interstitials start on calls 2 and
				// 4, and the count is reset to 0 after each showing.
				s.countPlaying++;
				s.StartInterstitialAd ();
				shown [i] = G.Count (run, "ads: interstitial started");
			}
			Assert.Equal (new int[] { 0, 1, 1, 2 }, shown);
			Assert.Equal (0, s.countPlaying);
		}
	}

	[Fact]
	public void HighScoreWhileNotConnectedIsNotedToSubmitLater () {
		using (HostRun run = G.Level ()) {
			// With the service unavailable and no account, the new best at game over is noted for
			// later rather than submitted.
			GooglePlayConnection.serviceAvailable = false;
			GameServicesManager.instance.ClearDefaultAccount ();
			run.Do ("frames 20");
			G.Crash (run);
			Assert.True (PlayerPrefs.GetFloat ("HighScore") > 0);
			Assert.Equal (1, PlayerPrefs.GetInt ("NoteToSubmitScore"));
			Assert.DoesNotContain ("leaderboard: submit", run.Output);
		}
	}
}
