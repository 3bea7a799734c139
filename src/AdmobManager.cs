/*
 * Wraps the AdMob controller behind a persistent singleton: Awake registers the banner and
 * interstitial unit IDs and creates a hidden smart banner at the top center. It then exposes show,
 * hide, load and start calls that other managers use on the game-over and sharing paths.
 */
using UnityEngine;

public class AdmobManager : MonoBehaviour {
    private GoogleMobileAdBanner banner;

    #region SINGLETON PATTERN
    public static AdmobManager instance = null;

    private void Awake() {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        // Sets this to not be destroyed when reloading scene
        DontDestroyOnLoad(gameObject);
        InitAdmob();
    }
    #endregion

    public void InitAdmob() {
        AndroidAdMobController.instance.Init("YOUR_ADMOB_BANNER_UNIT_ID");
        AndroidAdMobController.instance.SetInterstisialsUnitID("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
        InitBanner();
    }

    private void InitBanner() {
        banner = AndroidAdMobController.instance.CreateAdBanner(TextAnchor.UpperCenter, GADBannerSize.SMART_BANNER);
        // The banner stays hidden until ShowSmartTopBanner is called.
        banner.ShowOnLoad = false;
    }

    public void StartInterstitialAd() {
        AndroidAdMobController.instance.StartInterstitialAd();
    }

    public void LoadInterstitialAd() {
        AndroidAdMobController.instance.LoadInterstitialAd();
    }

    public void ShowSmartTopBanner() {
        banner.Show();
    }

    public void HideSmartTopBanner() {
        banner.Hide();
        banner.Refresh();
    }
}
