/*
 * Runs the game session as a persistent singleton. StartGame resets data and loads a level scene
 * asynchronously. The loading coroutine then finds the level data by tag, spawns the plane, camera
 * and input controller, and gives spawn points to the enemy manager. While the state is Playing,
 * every frame adds to the level score. GameOver leaves that state and shows the game-over popup
 * and ads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.SocialPlatforms;

public class GameManager : MonoBehaviour {
	public static GameManager instance = null;

    #region GameData
    public string levelNamePrefixFirst;
    public string levelNamePrefixLast;
    #endregion

    #region GameElements
    public GameObject character;
    public GameObject levelCamera;
    public GameObject levelInputController;

    private LevelData currentLevelData;
    #endregion

    private GameState currentGameState = GameState.None;

    private InGameGUIManager inGameGUI;

    private bool isCameraShaking;

    private void Awake() {
		if(instance == null) instance = this;
		else if(instance != this) Destroy(gameObject);

		// Sets GameManager as non-destroyable gameObject
		DontDestroyOnLoad(gameObject);
    }

    void Update() {
		// Update level score when playing game
		if(currentGameState == GameState.Playing) {
			// The score is elapsed play time in seconds; at 60 fps each frame adds about 0.0167.
			DataManager.instance.LevelScore += Time.deltaTime;
			InGameGUIManager.instance.UpdateLevelScore(ScriptUtility.FormatTime(DataManager.instance.LevelScore));
		}
    }
		
    public void StartGame(string level) {
		AudioManager.instance.StopBackgroundMusic();
		AudioManager.instance.PlaySoundEffect(SoundEffects.StartGame);
		DataManager.instance.Reset();
		// The services manager reads this count and starts an interstitial once it reaches two,
		// then resets it.
		GameServicesManager.instance.countPlaying++;
		StartCoroutine(LoadingLevel(level));
    }

	public void StartLevel(int id) {
		// The scene name is prefix + id + suffix; for example, prefixes "Level" and "" with id 3
		// give "Level3".
		StartGame(levelNamePrefixFirst + id + levelNamePrefixLast);
	}

	public void RestartCurrentLevel() {
		// Pooled objects from the current run are despawned before the same scene is loaded again.
		PoolBoss.DespawnAllPrefabs();
		StartGame(SceneManager.GetActiveScene().name);
	}

    public void LoadMenuScene() {
		PoolBoss.DespawnAllPrefabs();
		currentGameState = GameState.None;
		SceneManager.LoadScene("Menu");
    }

    public void GameOver() {
		AudioManager.instance.StopBackgroundMusic();
		// Leaving Playing stops Update from adding to the level score.
		instance.CurrentGameState = GameState.GameOver;
		inGameGUI.ShowGameOverPopup(true);
		GameServicesManager.instance.StartInterstitialAd();
		GameServicesManager.instance.ShowSmartTopBanner();
    }

	public void ShakeCamera() {
		// A call made while a shake is running does nothing, so shakes don't overlap.
		if(!isCameraShaking) {
			isCameraShaking = true;
			Camera.main.DOShakePosition(0.5f, 0.5f, 20, 90).OnComplete(EndCameraShaking);
		}
	}

	public void ShakeCameraWhenDead() {
		// Killing with completion runs the active shake's OnComplete, which clears the flag. The
		// flag is set again afterwards so ShakeCamera can't start during the death shake.
		Camera.main.DOKill(true);
		isCameraShaking = true;
		Camera.main.DOShakePosition(0.65f, 1f, 20, 90).OnComplete(EndCameraShaking);
	}

	private void EndCameraShaking() {
		isCameraShaking = false;
	}

    IEnumerator LoadingLevel(string level) {
		// The loading popup comes from the in-game GUI when one exists, otherwise from the menu
		// GUI.
		if(InGameGUIManager.instance != null) {
			InGameGUIManager.instance.ShowLoadingPopup(true);
		} else {
			MenuGUIManager.instance.ShowGUI(GUIState.Loading);
		}
        AsyncOperation async = SceneManager.LoadSceneAsync(level);
        while (!async.isDone) {
            yield return null;
        }

        // Init for level game play
        currentLevelData = GameObject.FindGameObjectWithTag(StaticConfig.LEVEL_DATA_TAG).GetComponent<LevelData>(); 
		if (currentLevelData != null) {
            InitLevel();
        }
        
        // Pause in game for pre start level
        InGameGUIManager.instance.PauseGameWhenStart();
        InGameGUIManager.instance.ShowLoadingPopup(true);
		yield return async;
        // Keeps the loading popup up for at least one second after the load. The wait uses
        // realtimeSinceStartup, so Time.timeScale does not affect it.
        float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + 1) {
			yield return null;
        }
        InGameGUIManager.instance.ShowLoadingPopup(false);

		// Depending on the stored tutorial flag, this either pauses again and starts the in-game
		// music or shows the tutorial popup.
		if(DataManager.instance.GetShowTutorial()) {
			InGameGUIManager.instance.PauseGameWhenStart();
			AudioManager.instance.PlayBackgroundMusic(MusicState.InGame);
		} else {
			InGameGUIManager.instance.ShowTutorialPopup(true);
		}
    }

    // ---------------------------- OTHERS -----------------------------------

    void InitLevel() {
        currentGameState = GameState.Playing;
		// The GUI is found by object name and cached for GameOver.
		inGameGUI = GameObject.Find(StaticConfig.INGAME_GUI_OBJECT).GetComponent<InGameGUIManager>();

        // We need to spawn character first
        SpawnCharacter();        
        // The camera and the input controller both read from the character, so these calls must
        // come after SpawnCharacter.
        SpawnLevelCamera();
        SpawnLevelInputController();
        			
		// Init enemy manager
		InitEnemyManager();

		InGameGUIManager.instance.StartGame();

        AudioManager.instance.RefreshAudioListener();
		isCameraShaking = false;
    }

    private void SpawnCharacter() {
        if(character != null) {
            // A character left from an earlier level is destroyed before the new one is placed at
            // this level's player spawn point.
            Destroy(character);
        }
        character = Instantiate(DataManager.instance.characterPrefab, currentLevelData.playerSpawnPoint.transform.position, Quaternion.identity);
		character.GetComponent<PlaneController>().ChangeTexture(DataManager.instance.GetSelectedPlane());
    }

    private void SpawnLevelCamera() {
        if (character == null) {
            Debug.LogError("You must spawn character first!");
        }
        if(levelCamera != null) {
            Destroy(levelCamera);
        }
        levelCamera = Instantiate(DataManager.instance.levelCameraPrefab);
        levelCamera.GetComponent<SmoothFollow>().target = character.transform;
    }

    private void SpawnLevelInputController() {
        if (character == null) {
            Debug.LogError("You must spawn character first!");
        }
        if (levelInputController != null) {
            Destroy(levelInputController);
        }
        levelInputController = Instantiate(DataManager.instance.inputControllerPrefab);
        // The input controller is wired to the new plane's controller, which it writes to every
        // frame.
        levelInputController.GetComponent<InputController>().planeControl = character.GetComponent<PlaneController>();
    }

    private void InitEnemyManager() {
        EnemyManager.instance.Reset();
        EnemyManager.instance.spawnPoints = currentLevelData.enemySpawnPoints;
        EnemyManager.instance.isInited = true;
    }

	// ---------------------------- GETTER / SETTER -----------------------------------

	public GameState CurrentGameState {
		get { return currentGameState; }
		set { currentGameState = value; }
	}

}
