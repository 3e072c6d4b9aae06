using UnityEngine;

public class GameManager : MonoBehaviour {

	public static UIManager _UIManager;
	public static int _gotCoin, _heart;
	public static bool isGameOver;

	// Each Game scene starts a new run, with the coins saved at the last level clear or game over.
	void Awake () {
		isGameOver = false;
		_heart = 3;
		_gotCoin = PlayerPrefs.GetInt ("Coin");
	}
}
