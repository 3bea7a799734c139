/*
 * Drives the in-game HUD and popups: the health and ammo bars, the score and kill text, and the
 * tutorial, pause and game-over screens. StartGame must run before any bar update, because it
 * caches the plane's full health and ammo, and the fill fractions divide by them. On game over it
 * works out the credits earned, passes them to DataManager and animates the credit text counting
 * up in a coroutine. Pausing sets Time.timeScale and toggles panels and audio.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class InGameGUIManager : SingletonBehaviour<InGameGUIManager> {

    public GameObject playingGUI;
    public GameObject popupLoading;
    public GameObject popupGameOver;
    public GameObject popupPausing;
    public GameObject tutorialPopup;
    public GameObject btnHidden;

    public Text txtScore, txtEnemiesKilled;
    public Text txtFinalTime, txtFinalKilled, txtFinalCredits;

    public UIProgressBar healthBar;
    public UIProgressBar ammoBar;

    public Image imgHighScore;

    /// <summary>
    /// Cached by StartGame and zero until then.
    /// </summary>
    private int hpMax;
    private int ammoMax;

    /// <summary>
    /// Hides the pause, tutorial and game-over popups at scene start. The loading popup keeps its
    /// scene state.
    /// </summary>
    void Start()
    {
        popupPausing.SetActive(false);
        tutorialPopup.SetActive(false);
        btnHidden.SetActive(false);
        ShowGameOverPopup(false);
    }

    public void StartGame()
    {
        hpMax = PlaneController.instance.DamageManager.hp;
        ammoMax = PlaneController.instance.weaponSystem.ammoMax;
    }

    public void RestartCurrentLevel()
    {
        AdmobManager.instance.HideSmartTopBanner();
        GameManager.instance.RestartCurrentLevel();
        ShowGameOverPopup(false);
    }

    public void GoToMenu()
    {
        AdmobManager.instance.HideSmartTopBanner();
        AudioManager.instance.PlaySoundEffect(SoundEffects.GUITapSoundEffect);
        GameManager.instance.LoadMenuScene();
    }

    public void ShowGameOverPopup(bool isShowing)
    {
        popupGameOver.SetActive(isShowing);
        if(isShowing)
        {
            playingGUI.SetActive(false);

            // The high-score badge is decided before GameOver is called, by comparing this run's
            // score with the stored high score.
            if (DataManager.instance.LevelScore > DataManager.instance.GetHighScore())
            {
                imgHighScore.gameObject.SetActive(true);
            }
            else
            {
                imgHighScore.gameObject.SetActive(false);
            }

            // Credits are the time score and the kill count, each weighted by a StaticConfig
            // bonus, then rounded up to a whole number.
            int totalCredits = (int) Mathf.Ceil(DataManager.instance.LevelScore * StaticConfig.SCORE_TIME_BONUS + DataManager.instance.LevelEnemiesKilled * StaticConfig.SCORE_KILLED_BONUS);
            DataManager.instance.GameOver(totalCredits);

            txtFinalTime.text = ScriptUtility.FormatTime(DataManager.instance.LevelScore);
            txtFinalKilled.text = ScriptUtility.FormatNumber(DataManager.instance.LevelEnemiesKilled);
            
            // The credit text starts counting up only after the totals have been handed to
            // DataManager.
            StartCoroutine(ShowCreditsBonus(totalCredits));
            
        }
    }

    public void UpdateHealthBarUI(int value)
    {
        // A fraction of the cached maximum, for example 30 hp of 120 gives a fill of 0.25.
        healthBar.fillAmount = (float) value / hpMax;
    }

    public void UpdateAmmoUI(int value)
    {
        ammoBar.fillAmount = (float) value / ammoMax;
    }

    public void UpdateLevelScore(string score)
    {
        txtScore.text = score;
    }

    public void UpdateEnemiesKilled(int count)
    {
        txtEnemiesKilled.text = count.ToString();
    }

    public void ShowLoadingPopup(bool show)
    {
        popupLoading.SetActive(show);
    }

    public void ShowTutorialPopup(bool show)
    {
        tutorialPopup.SetActive(show);
        // The hidden button is shown and hidden together with the tutorial popup.
        btnHidden.SetActive(show);
    }

    public void StartGameFromTutorial()
    {
        ShowTutorialPopup(false);
        PauseGameWhenStart();
        AudioManager.instance.PlayBackgroundMusic(MusicState.InGame);
        DataManager.instance.SetShowTutorial(true);
    }

    /// <summary>
    /// Toggles on the exact value 1. Any other time scale, including 0, counts as paused and
    /// resumes to 1. AudioListener.pause mutes all audio at once.
    /// </summary>
    public void PauseGame()
    {
        if(Time.timeScale == 1)
        {
            Time.timeScale = 0;
            popupPausing.SetActive(true);
            playingGUI.SetActive(false);
            AudioListener.pause = true;
        }
        else
        {
            Time.timeScale = 1;
            popupPausing.SetActive(false);
            playingGUI.SetActive(true);
            AudioListener.pause = false;
        }
    }

    /// <summary>
    /// Also a toggle, but it freezes time while keeping the playing HUD visible and showing no
    /// pause popup. It pauses AudioSources one by one instead of using the listener.
    /// </summary>
    public void PauseGameWhenStart()
    {
        if (Time.timeScale == 1)
        {
            Time.timeScale = 0;
            popupPausing.SetActive(false);
            playingGUI.SetActive(true);

            AudioSource[] audios = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];

            foreach (AudioSource a in audios)
            {
                // Any source on the object named _AudioManager keeps playing while the other
                // sources are held.
                if(a.gameObject.name != "_AudioManager")
                {
                    a.Pause();
                }
            }
        }
        else
        {
            Time.timeScale = 1;
            AudioSource[] audios = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];

            foreach (AudioSource a in audios)
            {
                if (a.gameObject.name != "_AudioManager")
                {
                    a.UnPause();
                }
            }
        }
    }

    /// <summary>
    /// Counts the credit text up from zero in shrinking steps. Each pass adds ceil(remaining ×
    /// deltaTime / speed), and rounding up means each pass adds at least 1, so the loop ends. Both
    /// speed and the wait between passes scale with 10 / total, and speed is floored at 0.1. For
    /// 100 credits, speed is 0.1 and the wait 0.01 s. At deltaTime 0.02 the first step adds
    /// ceil(100 × 0.2) = 20 and the next adds ceil(80 × 0.2) = 16. A total of 0 skips the loop.
    /// </summary>
    IEnumerator ShowCreditsBonus(int totalCreditsAdjust)
    {
        float textBaseCreditsIncreaseAnimationSpeed = 1f * (10f / totalCreditsAdjust);

        if (textBaseCreditsIncreaseAnimationSpeed < 0.1f)
        {
            textBaseCreditsIncreaseAnimationSpeed = 0.1f;
        }

        float waitTime = 0.1f * (10f / totalCreditsAdjust);

        int startCredits = 0;

        while (totalCreditsAdjust > 0)
        {
            float textBaseCreditsMultiplier = Time.deltaTime / textBaseCreditsIncreaseAnimationSpeed;
            float textBaseCreditsAdd = totalCreditsAdjust * textBaseCreditsMultiplier;
            int textBaseCreditsAddRound = (int)Mathf.Ceil(textBaseCreditsAdd);
            startCredits += textBaseCreditsAddRound;

            totalCreditsAdjust -= textBaseCreditsAddRound;

            txtFinalCredits.text = ScriptUtility.FormatNumber(startCredits) + " CREDITS";

            yield return new WaitForSeconds(waitTime);
        }
    }
}
