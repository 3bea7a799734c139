/*
 * Connects to Google Play Games on Start and routes leaderboard, score-submit and ad requests to
 * the matching plugin. When not connected, it reconnects or notes a pending submit instead. The
 * play count raised by GameManager decides when interstitials start. A share flag keeps two
 * screenshot shares from running at once.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameServicesManager : MonoBehaviour {

    [HideInInspector]
    public int countPlaying;

    #region SINGLETON PATTERN
    public static GameServicesManager instance = null;

    private void Awake() {
		if(instance == null) instance = this;
		else if(instance != this) Destroy(gameObject);

		// Sets this as non-destroyable gameObject
		DontDestroyOnLoad(gameObject);
    }
    #endregion

    private bool isShareLoading;

    void Start () {
		// The handlers are subscribed before connecting so the connection result is received.
		GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
		GooglePlayManager.ActionScoreSubmited += OnScoreSubmited;

        ConnectPlayServices();
	}

    public void StartInterstitialAd() {
        // When the count is 2 or more the ad starts and the count resets, so an interstitial
        // starts at most once per two started games.
        if(countPlaying >= 2) {
            AdmobManager.instance.StartInterstitialAd();
            countPlaying = 0;
        }
    }

    public void ShowSmartTopBanner() {
        AdmobManager.instance.ShowSmartTopBanner();
    }

    public void HideSmartTopBanner() {
        AdmobManager.instance.HideSmartTopBanner();
    }

    public void ClearDefaultAccount() {
        GooglePlusAPI.instance.ClearDefaultAccount();
    }

    public void ConnectPlayServices() {
		GooglePlayConnection.instance.connect();
    }

	void ActionConnectionResultReceived (GooglePlayConnectionResult result) {
		if(result.IsSuccess) {
			Debug.Log("Connected!");
		} else {
			Debug.Log("Cnnection failed with code: " + result.code);
		}
	}

    public void ShowLeaderBoard() {
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
            GooglePlayManager.instance.ShowLeaderBoardById(StaticConfig.LEADERBOARD_ID);
        } else {
            // When not connected, this call only retries the connection and does not open the
            // leaderboard.
            ConnectPlayServices();
        }
    }

    public void SubmitScore(float score) {
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
            // The score is sent in thousandths: 12.3456 becomes 12345.6, which Convert.ToInt64
            // rounds to 12346.
            long scoreLong = Convert.ToInt64(score * 1000);
            GooglePlayManager.instance.SubmitScore(StaticConfig.LEADERBOARD_NAME, scoreLong);
		} else {
			// Note to submit score
			DataManager.instance.NoteToSubmitScore(true);
		}
    }

    public void ShareScreehshot() {
        // The flag blocks a new capture until half a second after the previous share intent.
        if (!isShareLoading) {
            AdmobManager.instance.HideSmartTopBanner();
            StartCoroutine(PostScreenshot());
        }
    }

    IEnumerator PostScreenshot() {
        isShareLoading = true;
        // ReadPixels needs the frame fully rendered, so the capture waits for the end of the
        // frame.
        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        Debug.Log("DortaLin : " + tex.texelSize);
        AndroidSocialGate.StartShareIntent("Pacific War: Air Combat", "Nice! New high score!", tex, string.Empty);
        Destroy(tex);
        yield return new WaitForSeconds(0.5f);
        isShareLoading = false;
    }

	void OnScoreSubmited (GP_LeaderboardResult result) {
		if(result.IsSucceeded) {
			// Score is submitted to server
			DataManager.instance.NoteToSubmitScore(false);
			Debug.Log("Score submited!");
		} else {
			// Score is not submitted to server
			DataManager.instance.NoteToSubmitScore(true);
			Debug.Log("Score submit failed!");
		}
	}

    #region Getter / Setter
    public bool IsShareLoading
    {
        get { return isShareLoading; }
        set { isShareLoading = value; }
    }
    #endregion

}
