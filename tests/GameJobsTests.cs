// The game's jobs, driven through the host's Menu and Level_1 scenes.
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnitySteer.Behaviors;
using Xunit;

/// <summary>
/// Drives the Menu and Level_1 scenes end to end through a HostRun: each test feeds it scripted
/// input commands and then checks scene objects, saved PlayerPrefs and the lines written to the
/// run's output. G holds the shared steps. Credits prepares a data folder that a run is opened on,
/// Drag and Crash script common gestures, and Level opens Level_1 already past its tutorial. On,
/// Text and Count read state back. Each run sits in a using block, so it is disposed when its test
/// ends.
/// </summary>
static class G
{
	// A data folder whose saved prefs hold these credits.
	public static string Credits (int credits) {
		// Points persistent data at a fresh, empty temporary folder before the credits are
		// written. The returned path is what HostRun is opened on, so this must run before the run
		// is built, as it does when passed as the constructor's argument.
		Application.persistentDataPath = Directory.CreateTempSubdirectory ("standin").FullName;
		PlayerPrefs.SetInt ("Credits", credits);
		return Application.persistentDataPath;
	}

	// Drags the shop strip by dx pixels, then lets it settle.
	public static HostRun Drag (HostRun run, int dx) {
		// Presses at (400, 240), moves dx pixels along x a frame later and then releases; the 40
		// frames after release let the strip settle. In these tests a dx of -100 moves the
		// selection one plane on (PLANE 0 to PLANE 1), and +100 moves it one plane back.
		return run.Do ("mouse 400 240", "press", "frames 1", "mouse " + (400 + dx) + " 240", "frames 2", "release", "frames 40");
	}

	// Level_1 from the command line, past its tutorial.
	public static HostRun Level () {
		// The 60 frames outlast the loading popup, which is gone by then in the tutorial test. The
		// tap closes the tutorial, so play resumes at time scale 1.
		return new HostRun ("Level_1").Do ("frames 60", "tap btn_StartGame");
	}

	public static void Crash (HostRun run) {
		// Moves the player onto Building_1; the two frames let the collision end the game. After
		// that the tests expect PlaneController.instance to be null and the game-over popup to be
		// shown.
		PlaneController.instance.transform.position = GameObject.Find ("Building_1").transform.position;
		run.Do ("frames 2");
	}

	public static bool On (string name) {
		// True only while an active object of that name exists, since GameObject.Find skips
		// inactive objects; a hidden panel therefore reads as off.
		return GameObject.Find (name) != null;
	}

	public static string Text (string name) {
		return HostRun.Find<Text> (name).text;
	}

	public static int Count (HostRun run, string line) {
		// Escapes the line so that characters such as '.' and ':' match literally. It counts
		// non-overlapping occurrences in all output written so far, so the count only grows over a
		// run.
		return Regex.Matches (run.Output, Regex.Escape (line)).Count;
	}
}

public class GameJobsTests
{
	[Fact]
	public void MenuButtonsSwitchPanelsOpenLinksQuitAndWaitForAShare () {
		using (HostRun run = new HostRun ("Menu")) {
			run.Do ("tap btn_Settings");
			// Panels swap rather than stack: opening Settings hides MainMenu.
			Assert.True (G.On ("Settings") && !G.On ("MainMenu"));
			run.Do ("tap btn_MoreGamesFromUs", "tap btn_Facebook", "tap btn_Twitter", "tap btn_RateUs", "tap btn_MainMenu");
			// Only the four link buttons write an OpenURL line; the last tap of the batch returns
			// to the main menu.
			Assert.Equal (4, G.Count (run, "OpenURL "));
			Assert.Contains ("OpenURL https://twitter.com/RendaviaStudio", run.Output);
			run.Do ("tap btn_GoShop");
			Assert.True (G.On ("Shop") && !G.On ("MainMenu"));
			run.Do ("tap btn_MainMenu", "tap btn_LevelSelection");
			Assert.True (G.On ("LevelSelection") && !G.On ("Shop"));
			run.Do ("tap btn_MainMenu");
			// Ten taps have been made so far but only six play the tap sound, so the four link
			// buttons play none.
			Assert.Equal (6, G.Count (run, "audio: GUITap"));

			// While a share is pending the menu ignores taps, so Settings does not open.
			run.Do ("tap btn_NativeShare", "tap btn_Settings");
			Assert.True (G.On ("MainMenu") && !G.On ("Settings"));
			// Three frames later the share is done and the same tap works.
			run.Do ("frames 3", "tap btn_Settings");
			Assert.True (G.On ("Settings"));
			run.Do ("tap btn_MainMenu", "tap btn_Exit");
			Assert.Contains ("Application.Quit", run.Output);
			// Exit both logs the quit call and sets the engine's quit flag.
			Assert.True (Engine.quitRequested);
		}
	}

	[Fact]
	public void ShopStripCentresTheDraggedPlaneWithItsOwnTextureAndPrice () {
		using (HostRun run = new HostRun ("Menu")) {
			run.Do ("tap btn_GoShop", "frames 3");
			Assert.Equal ("PLANE 0", G.Text ("PlaneName"));
			// Plane 0 starts owned and selected, so its price reads SELECTED and Buy is hidden.
			Assert.Equal ("SELECTED", G.Text ("PlanePrice"));
			Assert.True (G.On ("btn_SelectItem") && !G.On ("btn_Buy"));
			ItemScrollingElement[] items = Object.FindObjectsOfType<ItemScrollingElement> ();
			// FindObjectsOfType gives no set order, so the names are sorted first. With
			// single-digit indices, ordinal order matches 0..9, and equality proves each of the
			// ten textures appears exactly once.
			Assert.Equal (Enumerable.Range (0, 10).Select (i => "Plane_" + i), items.Select (e => e.GetComponentInChildren<MeshRenderer> ().material.mainTexture.name).OrderBy (n => n));

			G.Drag (run, -100);
			Assert.Equal ("PLANE 1", G.Text ("PlaneName"));
			// Plane 1 is not owned, so its grouped price shows and Buy replaces Select.
			Assert.Equal ("20,000", G.Text ("PlanePrice"));
			Assert.True (G.On ("btn_Buy") && !G.On ("btn_SelectItem"));
			// One strip step is about 4 units, so centring plane 1 puts ScrollRoot near x = -4.
			Assert.InRange (GameObject.Find ("ScrollRoot").transform.localPosition.x, -4.5f, -3.5f);
			Transform big = items.First (e => e.ItemData.id == "Plane_1").transform;
			// The centred item is moved onto the BigPos marker.
			Assert.True (Vector3.Distance (big.position, GameObject.Find ("BigPos").transform.position) < 0.1f);
		}
	}

	[Fact]
	public void BuyingAndSelectingAPlaneSavesItAndTheLevelUsesItsTexture () {
		// 20,000 credits is exactly plane 1's price, so the purchase leaves 0.
		using (HostRun run = new HostRun ("Menu", G.Credits (20000))) {
			run.Do ("tap btn_GoShop", "frames 3");
			G.Drag (run, -100).Do ("tap btn_Buy");
			Assert.Contains ("audio: BuySuccess", run.Output);
			Assert.Equal ("0", G.Text ("Credits"));
			Assert.Equal ("SELECTED", G.Text ("PlanePrice"));
			Assert.True (G.On ("btn_SelectItem") && !G.On ("btn_Buy"));
			// Buying both records ownership and selects the bought plane.
			Assert.Equal (1, PlayerPrefs.GetInt ("Owned_Plane_1"));
			Assert.Equal ("Plane_1", PlayerPrefs.GetString ("SelectedPlane"));

			// Selecting plane 0 again changes only the selection; plane 1 then shows OWNED instead
			// of a price.
			G.Drag (run, 100).Do ("tap btn_SelectItem");
			Assert.Equal ("SELECTED", G.Text ("PlanePrice"));
			Assert.Equal ("Plane_0", PlayerPrefs.GetString ("SelectedPlane"));
			G.Drag (run, -100);
			Assert.Equal ("OWNED", G.Text ("PlanePrice"));
			// The 80 frames cover the level's loading before the player's texture is read.
			run.Do ("tap btn_SelectItem", "tap btn_MainMenu", "tap btn_LevelSelection", "tap btn_Play_1", "frames 80");
			Assert.Equal ("Plane_1", PlayerPrefs.GetString ("SelectedPlane"));
			Assert.Equal ("Plane_1", PlaneController.instance.planeBody.GetComponent<Renderer> ().material.mainTexture.name);
		}
	}

	[Fact]
	public void LevelItemsShowPlayOrUnlockAndPlayStartsTheLevel () {
		// 5,000 credits is exactly level 2's unlock price.
		using (HostRun run = new HostRun ("Menu", G.Credits (5000))) {
			run.Do ("tap btn_LevelSelection", "frames 1");
			// Level 1 starts unlocked; level 2 starts locked and shows its price.
			Assert.True (G.On ("btn_Play_1") && !G.On ("btn_Unlock_1"));
			Assert.True (G.On ("btn_Unlock_2") && !G.On ("btn_Play_2"));
			Assert.Equal ("5,000", G.Text ("Price_2"));
			run.Do ("tap btn_Unlock_2");
			Assert.Contains ("audio: BuySuccess", run.Output);
			Assert.True (G.On ("btn_Play_2") && !G.On ("btn_Unlock_2"));
			Assert.Equal ("0", G.Text ("Credits"));
			Assert.Equal (1, PlayerPrefs.GetInt ("Level_2"));
			run.Do ("tap btn_Play_2");
			// Play shows the Loading panel first; the scene switch follows a few frames later.
			Assert.True (G.On ("Loading"));
			run.Do ("frames 3");
			Assert.Equal ("Level_2", SceneManager.GetActiveScene ().name);
			Assert.True (G.On ("Turret_2"));
		}
	}

	[Fact]
	public void StartingALevelSpawnsThePlayerCameraInputAndEnemiesAndShowsTheTutorialOnce () {
		// The data folder is kept so that a second run can be opened on the same saves.
		string data;
		using (HostRun run = new HostRun ("Level_1")) {
			data = run.data;
			Assert.True (G.On ("PopupLoading"));
			run.Do ("frames 60");
			Assert.False (G.On ("PopupLoading"));
			Assert.True (G.On ("TutorialPopup"));
			// The tutorial pauses play by holding timeScale at 0.
			Assert.Equal (0, Time.timeScale);
			PlaneController pc = PlaneController.instance;
			// The player spawns at (0, 40, -150) with the default Plane_0 texture, the camera
			// follows it and input is routed to it.
			Assert.Equal (new Vector3 (0, 40, -150), pc.transform.position);
			Assert.Equal ("Plane_0", pc.normalMat.mainTexture.name);
			Assert.Same (pc.transform, Camera.main.GetComponent<SmoothFollow> ().target);
			Assert.Same (pc, Object.FindObjectOfType<InputController> ().planeControl);
			Assert.True (EnemyManager.instance.isInited);
			run.Do ("tap btn_StartGame", "frames 50");
			Assert.Equal (1, Time.timeScale);
			Assert.False (G.On ("TutorialPopup"));
			// 50 frames after start the score reads one second, so the level clock advances one
			// game second per 50 frames here.
			Assert.Equal ("00:01.00", G.Text ("Score"));
			Assert.Contains ("audio: InGameMusic", run.Output);
		}
		// Reopened on the same saves, the tutorial is not shown again and play starts at full
		// time.
		using (HostRun run = new HostRun ("Level_1", data)) {
			run.Do ("frames 60");
			Assert.False (G.On ("TutorialPopup"));
			Assert.Equal (1, Time.timeScale);
			Assert.Contains ("audio: InGameMusic", run.Output);
		}
	}

	[Fact]
	public void DPadSteersFireShootsArrowsLightAndTheCameraFollows () {
		using (HostRun run = G.Level ()) {
			Transform p = PlaneController.instance.transform;
			run.Do ("axis DPad 1", "axis Horizontal 1", "frames 25");
			// Steering right for 25 frames brings the yaw to 15–35 degrees. The 50 frames that
			// follow, steering left, end at 325–345, which is 15–35 degrees to the left because
			// eulerAngles wrap into 0–360.
			Assert.InRange (p.eulerAngles.y, 15, 35);
			Assert.Equal (Color.yellow, HostRun.Find<Image> ("ArrowRight").color);
			Assert.Equal (Color.white, HostRun.Find<Image> ("ArrowLeft").color);
			run.Do ("axis DPad -1", "axis Horizontal -1", "frames 50");
			Assert.InRange (p.eulerAngles.y, 325, 345);
			Assert.Equal (Color.yellow, HostRun.Find<Image> ("ArrowLeft").color);
			// Setting Horizontal back to 0 clears the arrow's light even though DPad is still -1.
			run.Do ("axis Horizontal 0", "frames 1");
			Assert.Equal (Color.white, HostRun.Find<Image> ("ArrowLeft").color);
			Assert.True (Vector3.Distance (Camera.main.transform.position, p.position) < 20);

			UIProgressBar ammo = HostRun.Find<UIProgressBar> ("AmmoBar");
			Assert.Equal (1, ammo.fillAmount);
			run.Do ("hold Space", "frames 20", "unhold Space");
			float fill = ammo.fillAmount;
			// Holding Space for 20 frames spends some of the ammo bar, but less than a tenth of
			// it.
			Assert.InRange (fill, 0.9f, 0.999f);
			Assert.True (G.On ("Bullet(Clone)"));
			// The on-screen fire button drains the same bar as the Space key.
			run.Do ("button btn_Shooting on", "frames 20", "button btn_Shooting off");
			Assert.True (ammo.fillAmount < fill);
			fill = ammo.fillAmount;
			run.Do ("frames 20");
			// With fire released, the bar stays where it is for 20 frames, so ammo does not refill
			// in that time.
			Assert.Equal (fill, ammo.fillAmount);
		}
	}

	[Fact]
	public void FiveEnemiesFlyAndOneTouchingTheBoundaryReturnsToTheSafePoint () {
		using (HostRun run = G.Level ()) {
			GameObject[] e = GameObject.FindGameObjectsWithTag ("Enemy");
			// Level 1 starts with five Enemy-tagged objects, and each one moves more than 10 units
			// in 50 frames.
			Assert.Equal (5, e.Length);
			Vector3[] start = e.Select (x => x.transform.position).ToArray ();
			run.Do ("frames 50");
			Assert.All (Enumerable.Range (0, 5), i => Assert.True (Vector3.Distance (start [i], e [i].transform.position) > 10));

			// Placing an enemy on Boundary_0 switches it from pursuing to steering for a point.
			e [0].transform.position = GameObject.Find ("Boundary_0").transform.position;
			run.Do ("frames 2");
			Assert.True (e [0].GetComponent<SteerForPoint> ().enabled);
			Assert.False (e [0].GetComponent<SteerForPursuit> ().enabled);
			Vector3 safe = GameObject.Find ("SafePoint").transform.position;
			float nearest = float.MaxValue;
			// Over up to 500 frames, checked every 10, this tracks the enemy's closest approach to
			// SafePoint. The enemy count may drop meanwhile, but never to zero.
			for (int i = 0; i < 50; i++) {
				run.Do ("frames 10");
				nearest = Mathf.Min (nearest, Vector3.Distance (safe, e [0].transform.position));
				Assert.InRange (GameObject.FindGameObjectsWithTag ("Enemy").Length, 1, 5);
			}
			Assert.True (nearest < 15);
			// Once near the safe point it stops steering for it, and the count is back to five.
			Assert.False (e [0].GetComponent<SteerForPoint> ().enabled);
			Assert.Equal (5, GameObject.FindGameObjectsWithTag ("Enemy").Length);
		}
	}

	[Fact]
	public void BulletsKillAnEnemyTheKillIsCountedHitsLowerHealthAndACrashEndsTheGame () {
		using (HostRun run = G.Level ()) {
			Transform p = PlaneController.instance.transform;
			GameObject e = GameObject.FindGameObjectsWithTag ("Enemy") [0];
			AIDamageManager d = e.GetComponent<AIDamageManager> ();
			bool hurt = false;
			run.Do ("hold Space");
			for (int i = 0; i < 60 && G.Text ("Kills") == "0"; i++) {
				// Fire is held while the enemy is placed 12 units ahead of the player every frame,
				// for at most 60 frames or until the kill counter leaves 0.
				e.transform.position = p.position + p.forward * 12;
				run.Do ("frames 1");
				// Records that at some frame the enemy's hp was exactly 60, meaning a hit landed
				// before the kill.
				hurt |= d.hp == 60;
			}
			run.Do ("unhold Space");
			Assert.True (hurt);
			Assert.Equal ("1", G.Text ("Kills"));
			// The killed enemy is replaced, so five remain.
			Assert.Equal (5, GameObject.FindGameObjectsWithTag ("Enemy").Length);

			UIProgressBar health = HostRun.Find<UIProgressBar> ("HealthBar");
			// Waits up to 600 frames for the player to take damage.
			for (int i = 0; i < 60 && health.fillAmount == 1; i++)
				run.Do ("frames 10");
			Assert.InRange (health.fillAmount, 0.1f, 0.95f);
			G.Crash (run);
			Assert.Null (PlaneController.instance);
			Assert.True (G.On ("PopupGameOver") && !G.On ("PlayingGUI"));
			Assert.Equal ("1", G.Text ("FinalKilled"));
			// Game-over credits are LevelScore × 10 + 300, rounded up. In the kill-free game of
			// the next test, 5 s pay 50.
			Assert.Equal (Mathf.Ceil (DataManager.instance.LevelScore * 10 + 300), PlayerPrefs.GetInt ("Credits"));
		}
	}

	[Fact]
	public void TurretTurnsToThePlayerInRangeAndItsMissilesHitIt () {
		using (HostRun run = G.Level ()) {
			PlaneController pc = PlaneController.instance;
			// isStop holds the player still at this point, where the turret head can reach it.
			pc.isStop = true;
			pc.transform.position = new Vector3 (60, 20, -110);
			Transform head = GameObject.Find ("Head").transform;
			run.Do ("frames 150");
			// A dot product above 0.9 means the head points within about 26 degrees of the player.
			Assert.True (Vector3.Dot (head.forward, (pc.transform.position - head.position).normalized) > 0.9f);
			Assert.True (head.GetComponent<WeaponSystem> ().ammo < 30);
			Assert.True (pc.DamageManager.hp < 100);
		}
	}

	[Fact]
	public void GameOverCountsCreditsUpSavesThemAndTheHighScoreAndSubmitsIt () {
		using (HostRun run = G.Level ()) {
			// At 50 frames per game second, 250 frames make 5 s; the crash then fixes the final
			// time.
			run.Do ("frames 250");
			G.Crash (run);
			Assert.Equal ("00:05.00", G.Text ("FinalTime"));
			Assert.Equal ("0", G.Text ("FinalKilled"));
			Assert.True (G.On ("HighScore"));
			run.Do ("frames 3");
			// The credits count up over frames: after 3 frames the label is short of its total,
			// and 30 frames later it reads 50 (5 s × 10, no kills).
			Assert.NotEqual ("50 CREDITS", G.Text ("FinalCredits"));
			run.Do ("frames 30");
			Assert.Equal ("50 CREDITS", G.Text ("FinalCredits"));
			Assert.Equal (50, PlayerPrefs.GetInt ("Credits"));
			// The best score is kept in seconds (5), while the leaderboard receives 5000.
			Assert.Equal (5, PlayerPrefs.GetFloat ("HighScore"), 3);
			Assert.Contains ("leaderboard: submit leaderboard_high_scores 5000", run.Output);
			Assert.Equal (0, PlayerPrefs.GetInt ("NoteToSubmitScore"));
			Assert.Contains ("ads: banner shown", run.Output);
			// The first game over shows the banner but no interstitial.
			Assert.DoesNotContain ("ads: interstitial started", run.Output);

			// After the restart, the second game over is the second play, and it starts the
			// interstitial. This shorter game sets no new best, so the HighScore label stays
			// hidden and the saved best stays 5.
			run.Do ("tap btn_Restart", "frames 110");
			G.Crash (run);
			Assert.Contains ("ads: interstitial started", run.Output);
			Assert.False (G.On ("HighScore"));
			Assert.Equal (5, PlayerPrefs.GetFloat ("HighScore"), 3);
		}
	}

	[Fact]
	public void PauseFreezesTimeResumeRestartAndMenuLeaveIt () {
		using (HostRun run = G.Level ()) {
			Transform p = PlaneController.instance.transform;
			run.Do ("tap btn_Pause");
			// The position is read after the pause tap, so the 10 paused frames must not move the
			// player.
			Vector3 at = p.position;
			run.Do ("frames 10");
			Assert.Equal (0, Time.timeScale);
			Assert.Equal (at, p.position);
			Assert.True (G.On ("PopupPausing") && !G.On ("PlayingGUI"));
			run.Do ("tap btn_Resume", "frames 10");
			Assert.Equal (1, Time.timeScale);
			Assert.True (G.On ("PlayingGUI") && !G.On ("PopupPausing"));
			Assert.NotEqual (at, p.position);

			run.Do ("tap btn_Pause", "tap btn_PauseRestart", "frames 70");
			// The restart destroys the old player, so the stale Transform compares false under
			// Unity's object equality. A new player spawns near the start, with z between -150 and
			// -120.
			Assert.False (p);
			Assert.InRange (PlaneController.instance.transform.position.z, -150, -120);
			Assert.Equal (1, Time.timeScale);
			Assert.Equal ("Level_1", SceneManager.GetActiveScene ().name);

			// Going to the menu from pause restores timeScale to 1, although it was 0.
			run.Do ("tap btn_Pause", "tap btn_PauseMenu", "frames 2");
			Assert.Equal ("Menu", SceneManager.GetActiveScene ().name);
			Assert.Equal (1, Time.timeScale);
			Assert.True (G.On ("MainMenu"));
		}
	}

	[Fact]
	public void LeaderboardButtonShowsTheBoardWhenConnectedElseConnects () {
		using (HostRun run = new HostRun ("Menu")) {
			run.Do ("tap btn_OpenLeaderboard");
			// With a connected account the board opens straight away.
			Assert.Contains ("leaderboard: show YOUR_LEADERBOARD_ID", run.Output);
			// Without a default account the tap starts a connection instead of showing the board.
			// Connecting is now logged twice, the first time before this tap.
			run.Do ("send GameServicesManager ClearDefaultAccount", "tap btn_OpenLeaderboard");
			Assert.Equal (1, G.Count (run, "leaderboard: show"));
			Assert.Equal (2, G.Count (run, "play services: connecting"));
			run.Do ("tap btn_OpenLeaderboard");
			Assert.Equal (2, G.Count (run, "leaderboard: show"));
			// The leaderboard button plays no tap sound.
			Assert.DoesNotContain ("audio: GUITap", run.Output);
		}
	}

	[Fact]
	public void ShareButtonsWriteAScreenshotAndOpenTheShareChooser () {
		using (HostRun run = new HostRun ("Menu")) {
			run.Do ("tap btn_NativeShare", "frames 3");
			// The screenshot is written into the run's data folder, and its file URI is handed to
			// the share chooser.
			string file = Path.Combine (run.data, "screenshot.png");
			Assert.True (File.Exists (file));
			Assert.Contains ("startActivity chooser \"Pacific War: Air Combat\" action=android.intent.action.SEND type=image/*", run.Output);
			Assert.Contains ("extra.android.intent.extra.STREAM=file://" + file, run.Output);

			// A screenshot that never appears: after 5 s the menu takes clicks and the banner is back.
			NativeShare.instance.screenshotName = "other.png";
			// Names a file that is never written; 260 frames are enough to pass the wait. The
			// banner is then shown a second time, and no second chooser opens.
			run.Do ("tap btn_NativeShare", "frames 260", "tap btn_GoShop");
			Assert.True (G.On ("Shop"));
			Assert.Equal (2, G.Count (run, "ads: banner shown"));
			Assert.Equal (1, G.Count (run, "startActivity"));
		}
		using (HostRun run = G.Level ()) {
			G.Crash (run);
			// At game over the share sends the new-high-score message with an 800×480 image.
			run.Do ("tap btn_Share", "frames 1");
			Assert.Contains ("share: Pacific War: Air Combat | Nice! New high score! | image 800x480", run.Output);
		}
	}

	[Fact]
	public void BannerIsCreatedHiddenShownAtGameOverAndHiddenLeavingIt () {
		using (HostRun run = G.Level ()) {
			// Within 10 frames the banner and interstitial units are set up, and the banner is
			// created at upper centre but not shown.
			run.Do ("frames 10");
			Assert.Contains ("ads: init banner YOUR_ADMOB_BANNER_UNIT_ID", run.Output);
			Assert.Contains ("ads: interstitial unit YOUR_ADMOB_INTERSTITIAL_UNIT_ID", run.Output);
			Assert.Contains ("ads: banner created UpperCenter SMART_BANNER", run.Output);
			Assert.DoesNotContain ("ads: banner shown", run.Output);
			G.Crash (run);
			Assert.Contains ("ads: banner shown", run.Output);
			// Leaving game over for the menu hides the banner.
			run.Do ("tap btn_Menu", "frames 1");
			Assert.Contains ("ads: banner hidden", run.Output);
			Assert.Equal ("Menu", SceneManager.GetActiveScene ().name);
		}
	}

	[Fact]
	public void SceneEffectsSpinFadePulseDrawAndOutliveScenes () {
		using (HostRun run = new HostRun ("Level_1")) {
			// The pool is kept before the scene change so it can be compared afterwards.
			PoolObject pool = PoolObject.instance;
			run.Do ("frames 60");
			Text tip = HostRun.Find<Text> ("TutorialText");
			float alpha = tip.color.a;
			run.Do ("frames 10");
			Assert.Equal (0, Time.timeScale);
			// The tutorial text's alpha keeps changing even though timeScale is 0.
			Assert.NotEqual (alpha, tip.color.a);

			run.Do ("tap btn_StartGame", "frames 50");
			// 50 frames in, one game second, the radar has turned 80–100 degrees.
			Assert.InRange (GameObject.Find ("Radar").transform.localEulerAngles.y, 80, 100);
			Assert.NotEqual (Quaternion.identity, GameObject.Find ("Rotor").transform.localRotation);
			Transform range = GameObject.Find ("Turret_1_Range").transform;
			// Turret_1's range object is parented to the turret, and its mesh has more than 48
			// vertices.
			Assert.Same (GameObject.Find ("Turret_1").transform, range.parent);
			Assert.True (range.GetComponentInChildren<MeshFilter> ().sharedMesh.vertexCount > 48);

			G.Crash (run);
			// Takes the brightest FlashLight present after the crash and checks that it dims, then
			// is destroyed within the next 100 frames.
			FlashLight flash = Object.FindObjectsOfType<FlashLight> ().OrderByDescending (f => f.GetComponent<Light> ().intensity).First ();
			float intensity = flash.GetComponent<Light> ().intensity;
			run.Do ("frames 10");
			Assert.True (flash.GetComponent<Light> ().intensity < intensity);
			run.Do ("frames 100");
			Assert.False (flash);

			run.Do ("scene Menu");
			// The pool survives the scene change and stays the registered instance.
			Assert.True (pool);
			Assert.Same (pool, PoolObject.instance);
		}
	}
}
