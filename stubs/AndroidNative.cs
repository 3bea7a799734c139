// Stand-in for Android Native (Stan's Assets: AdMob ads, Google Play sign-in and leaderboards,
// share intent), not rebuilt: it prints one line for each thing asked. Connecting succeeds unless
// serviceAvailable (stand-in only) is false; submitted scores are kept for the leaderboard.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GADBannerSize { BANNER, SMART_BANNER, MEDIUM_RECTANGLE, FULL_BANNER, LEADERBOARD }

public class AndroidAdMobController
{
	public static readonly AndroidAdMobController instance = new AndroidAdMobController ();
	static readonly List<GoogleMobileAdBanner> loading = new List<GoogleMobileAdBanner> ();

	// A banner loads at the end of the frame it was created in, then shows itself if ShowOnLoad.
	static AndroidAdMobController () {
		Engine.EndOfFrame += delegate {
			foreach (GoogleMobileAdBanner b in loading.ToArray ())
				if (b.ShowOnLoad)
					b.Show ();
			loading.Clear ();
		};
		Engine.OnReset += loading.Clear;
	}

	public void Init (string bannerUnitId) {
		Engine.Print ("ads: init banner " + bannerUnitId);
	}

	public void SetInterstisialsUnitID (string unitId) {
		Engine.Print ("ads: interstitial unit " + unitId);
	}

	public GoogleMobileAdBanner CreateAdBanner (TextAnchor anchor, GADBannerSize size) {
		Engine.Print ("ads: banner created " + anchor + " " + size);
		GoogleMobileAdBanner banner = new GoogleMobileAdBanner ();
		loading.Add (banner);
		return banner;
	}

	public void StartInterstitialAd () {
		Engine.Print ("ads: interstitial started");
	}

	public void LoadInterstitialAd () {
		Engine.Print ("ads: interstitial loaded");
	}
}

public class GoogleMobileAdBanner
{
	public bool ShowOnLoad = true;

	/// <summary>
	/// Only a line is printed; no banner is drawn.
	/// </summary>
	public void Show () {
		Engine.Print ("ads: banner shown");
	}

	public void Hide () {
		Engine.Print ("ads: banner hidden");
	}

	public void Refresh () {
		Engine.Print ("ads: banner refreshed");
	}
}

public enum GPConnectionState { STATE_UNCONFIGURED, STATE_CONNECTED, STATE_CONNECTING, STATE_DISCONNECTED }

public class GooglePlayConnectionResult
{
	public bool IsSuccess;
	public int code;
}

public class GooglePlayConnection
{
	public static readonly GooglePlayConnection instance = new GooglePlayConnection ();
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;
	public static GPConnectionState state { get; internal set; }
	public static bool serviceAvailable = true;

	static GooglePlayConnection () {
		Engine.OnReset += delegate {
			state = GPConnectionState.STATE_UNCONFIGURED;
			serviceAvailable = true;
			ActionConnectionResultReceived = null;
		};
	}

	// Code 1 is Google's SERVICE_MISSING.
	public void connect () {
		Engine.Print ("play services: connecting");
		// Here the outcome is settled and the ActionConnectionResultReceived event is raised
		// before connect returns. The real plug-in connects asynchronously and reports the result
		// later through the same event.
		state = GPConnectionState.STATE_CONNECTING;
		GooglePlayConnectionResult result = new GooglePlayConnectionResult { IsSuccess = serviceAvailable, code = serviceAvailable ? 0 : 1 };
		state = serviceAvailable ? GPConnectionState.STATE_CONNECTED : GPConnectionState.STATE_DISCONNECTED;
		Engine.Print (serviceAvailable ? "play services: connected" : "play services: connection failed, code 1");
		if (ActionConnectionResultReceived != null)
			ActionConnectionResultReceived (result);
	}
}

public class GP_LeaderboardResult
{
	public bool IsSucceeded;
}

public class GooglePlayManager
{
	public static readonly GooglePlayManager instance = new GooglePlayManager ();
	public static event Action<GP_LeaderboardResult> ActionScoreSubmited;
	// The game's leaderboard as set up in the Play console: name -> id (the real plug-in loads it).
	static readonly Dictionary<string, string> ids = new Dictionary<string, string> { { "leaderboard_high_scores", "YOUR_LEADERBOARD_ID" } };
	static readonly Dictionary<string, List<long>> scores = new Dictionary<string, List<long>> ();

	static GooglePlayManager () {
		Engine.OnReset += delegate {
			scores.Clear ();
			ActionScoreSubmited = null;
		};
	}

	static List<long> Board (string id) {
		List<long> board;
		if (!scores.TryGetValue (id, out board))
			scores [id] = board = new List<long> ();
		return board;
	}

	/// <summary>
	/// This only prints the scores kept by SubmitScore in this stub; the real call opens the
	/// platform's leaderboard screen.
	/// </summary>
	public void ShowLeaderBoardById (string id) {
		List<long> board = Board (id);
		Engine.Print ("leaderboard: show " + id + ": " + (board.Count > 0 ? string.Join (", ", board) : "(none)"));
	}

	// Kept, best first, only while connected.
	public void SubmitScore (string leaderboardName, long score) {
		bool ok = GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED;
		Engine.Print ("leaderboard: submit " + leaderboardName + " " + score + (ok ? "" : " failed, not connected"));
		if (ok) {
			string id;
			List<long> board = Board (ids.TryGetValue (leaderboardName, out id) ? id : leaderboardName);
			board.Add (score);
			board.Sort ((a, b) => b.CompareTo (a));
		}
		if (ActionScoreSubmited != null)
			ActionScoreSubmited (new GP_LeaderboardResult { IsSucceeded = ok });
	}
}

public class GooglePlusAPI
{
	public static readonly GooglePlusAPI instance = new GooglePlusAPI ();

	// Signs the player out: the next connect picks the account again.
	public void ClearDefaultAccount () {
		Engine.Print ("play services: default account cleared");
		GooglePlayConnection.state = GPConnectionState.STATE_DISCONNECTED;
	}
}

public static class AndroidSocialGate
{
	public static void StartShareIntent (string caption, string message, Texture2D texture, string packageNamePattern = "") {
		Engine.Print ("share: " + caption + " | " + message + " | " + (texture ? "image " + texture.width + "x" + texture.height : "no image"));
	}
}
