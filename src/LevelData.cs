/*
 * Unity component holding scene references to enemy and player spawn objects.
 */
using UnityEngine;

public class LevelData : MonoBehaviour {

	public GameObject[] enemySpawnPoints;
	public GameObject playerSpawnPoint;

}
