using UnityEngine;

/// <summary>
/// While the level plays, keeps StaticConfig.MAXIMUM_NORMAL_ENEMIES enemies in the air: each is
/// spawned through PoolBoss at the next spawn point, at full hp, aimed at the player.
/// </summary>
public class EnemyManager : MonoBehaviour {
	public static EnemyManager instance = null;

	public GameObject enemyPrefab;
	public Transform safePoint;

	[HideInInspector]
	public GameObject[] spawnPoints;
	[HideInInspector]
	public bool isInited;

	private int currentEnemiesSpawned;
	private int nextSpawnPoint;

	void Awake () {
		instance = this;
	}

	void Update () {
		if(!isInited || GameManager.instance.CurrentGameState != GameState.Playing)
			return;
		// One enemy a frame, so a kill is replaced on the next frame.
		if(currentEnemiesSpawned < StaticConfig.MAXIMUM_NORMAL_ENEMIES)
			SpawnEnemy();
	}

	void SpawnEnemy () {
		Transform point = spawnPoints[nextSpawnPoint++ % spawnPoints.Length].transform;
		Transform enemy = PoolBoss.SpawnInPool(enemyPrefab.transform, point.position, point.rotation);
		// A reused enemy comes back with the hp it died with.
		enemy.GetComponent<AIDamageManager>().hp = enemyPrefab.GetComponent<AIDamageManager>().hp;
		PlaneAIController ai = enemy.GetComponent<PlaneAIController>();
		ai.target = PlaneController.instance.transform;
		ai.safePoint = safePoint;
		ai.RestartAI();
		currentEnemiesSpawned++;
	}

	public void Reset () {
		currentEnemiesSpawned = 0;
		nextSpawnPoint = 0;
		isInited = false;
	}

	public int CurrentEnemiesSpawned {
		get { return currentEnemiesSpawned; }
		set { currentEnemiesSpawned = value; }
	}
}
