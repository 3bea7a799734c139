using UnityEngine;
using System.Collections;
using System.IO;

public class NativeShare : MonoBehaviour {
    #region SINGLETON PATTERN
    public static NativeShare instance = null;

    private void Awake() {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        // Sets this to not be destroyed when reloading scene
        DontDestroyOnLoad(gameObject);
    }
    #endregion

    private string pathToImage;
    public string screenshotName = "screenshot.png";

    // Use this for initialization
    void Start () {
        // Application.CaptureScreenshot writes a relative name into persistentDataPath on mobile,
        // which is the path polled below.
        pathToImage = Application.persistentDataPath + "/" + screenshotName;
    }

    public void ShareScreenshotWithText() {
        StartCoroutine(CaptureScreen("Nice! New high score!", string.Empty, "Pacific War: Air Combat"));
    }

    IEnumerator CaptureScreen(string text, string url, string subject) {
        AdmobManager.instance.HideSmartTopBanner();
        GameServicesManager.instance.IsShareLoading = true;

        // The old file is removed so the existence check below succeeds only for the new capture.
        if (File.Exists(pathToImage)) {
            File.Delete(pathToImage);
        }
        // The screenshot is written at the end of the frame, not during this call.
        Application.CaptureScreenshot(screenshotName);

        float startTime = Time.time;
        // Polls for the file for up to 5 seconds and gives up after that, sharing nothing.
        while (!File.Exists(pathToImage)) {
            if (Time.time - startTime > 5.0f) {
                break;
            }
            yield return null;
        }

        GameServicesManager.instance.IsShareLoading = false;
        if (File.Exists(pathToImage)) {
            Share(text, pathToImage, url, subject, "image/*");
        }
        AdmobManager.instance.ShowSmartTopBanner();
    }

    /// <summary>
    /// Builds an Android ACTION_SEND intent through JNI and opens the system chooser.
    /// </summary>
    public void Share(string shareText, string imagePath, string url, string subject = "", string contentType = "text/plain") {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", contentType);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText);
        // An empty imagePath shares text only.
        if (imagePath != string.Empty) {
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaClass fileClass = new AndroidJavaClass("java.io.File");
            AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", imagePath);
            // Fetch the URI for the file (path on device) that we are attempting to share
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);
            // First check if the file we are attempting to pass exists
            bool exists = fileObject.Call<bool>("exists");
            Debug.Log("File exist : " + exists);
            // The stream is attached only if the file exists on the Java side, so the share never
            // points at a missing image.
            if (exists) {
                // If it does exist, add it to the intent
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            }
        }
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        // Fire off a standard platform share intent passing in our data
        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, subject);
        currentActivity.Call("startActivity", jChooser);
    }
}
