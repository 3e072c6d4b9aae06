/*
 * Holds the last-awakened instance in Instance; SpawnPlayer moves the player to spawnPoint and
 * activates it.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {

	public static LevelManager Instance { get; set; }

	public GameObject player;
	public Transform spawnPoint;

	void Awake () {
		Instance = this;
	}

	public void SpawnPlayer () {
		player.transform.position = spawnPoint.position;
		player.SetActive (true);
	}
}
