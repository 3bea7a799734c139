using UnityEngine;

/// <summary>
/// Persistent keeper of the saved game (credits, planes, levels, high score, tutorial, in
/// PlayerPrefs), of the current level's score and kills, and of the prefabs a level spawns.
/// </summary>
public class DataManager : MonoBehaviour {
	public static DataManager instance = null;

	public GameObject characterPrefab;
	public GameObject levelCameraPrefab;
	public GameObject inputControllerPrefab;

	private float levelScore;
	private int levelEnemiesKilled;

	void Awake () {
		if(instance == null) instance = this;
		else if(instance != this) Destroy(gameObject);

		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Clears the level's score and kills before a level starts.
	/// </summary>
	public void Reset () {
		levelScore = 0;
		levelEnemiesKilled = 0;
	}

	/// <summary>
	/// Banks the level's credits and, when beaten, the high score, which goes to the leaderboard.
	/// </summary>
	public void GameOver (int credits) {
		AdjustTotalCredits(credits);
		if(levelScore > GetHighScore()) {
			PlayerPrefs.SetFloat("HighScore", levelScore);
			GameServicesManager.instance.SubmitScore(levelScore);
		}
		PlayerPrefs.Save();
	}

	public int GetTotalCredits () {
		return PlayerPrefs.GetInt("Credits", 0);
	}

	public void AdjustTotalCredits (int amount) {
		PlayerPrefs.SetInt("Credits", GetTotalCredits() + amount);
		PlayerPrefs.Save();
	}

	public float GetHighScore () {
		return PlayerPrefs.GetFloat("HighScore", 0);
	}

	/// <summary>
	/// -1 for an owned plane (the first plane is always owned), else its price.
	/// </summary>
	public int GetPlaneCost (string id) {
		if(id == StaticConfig.INIT_PLANE_ID || ScriptUtility.GetBool("Owned_" + id))
			return -1;
		return StaticConfig.PLANE_COST;
	}

	public void PurchasePlane (string id) {
		ScriptUtility.SetBool("Owned_" + id, true);
		PlayerPrefs.Save();
	}

	public string GetSelectedPlane () {
		return PlayerPrefs.GetString("SelectedPlane", StaticConfig.INIT_PLANE_ID);
	}

	public void SetSelectedPlane (string id) {
		PlayerPrefs.SetString("SelectedPlane", id);
		PlayerPrefs.Save();
	}

	public bool IsLevelUnlocked (int id) {
		return id == StaticConfig.INIT_LEVEL_ID || ScriptUtility.GetBool("Level_" + id);
	}

	public void PurchaseLevel (int id) {
		ScriptUtility.SetBool("Level_" + id, true);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// True once the tutorial has been shown and closed.
	/// </summary>
	public bool GetShowTutorial () {
		return ScriptUtility.GetBool("ShowTutorial");
	}

	public void SetShowTutorial (bool shown) {
		ScriptUtility.SetBool("ShowTutorial", shown);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Marks a score that could not reach the leaderboard yet.
	/// </summary>
	public void NoteToSubmitScore (bool note) {
		ScriptUtility.SetBool("NoteToSubmitScore", note);
		PlayerPrefs.Save();
	}

	public float LevelScore {
		get { return levelScore; }
		set { levelScore = value; }
	}

	public int LevelEnemiesKilled {
		get { return levelEnemiesKilled; }
		set { levelEnemiesKilled = value; }
	}
}
