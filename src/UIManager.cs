/*
 * Runs the in-level HUD and end-of-level flow. A countdown from timeMax ends the game when it
 * reaches zero. GameOver then offers a paid revive if enough coins were collected, or else shows
 * the game-over panel. LevelClear rates the run in stars by time left, saves stars, unlock and
 * coins, and advances CurrentLevel. Pause and the end panels freeze play with Time.timeScale 0,
 * and every way out sets it back to 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {

	public GameObject maskPanel;
	public GameObject pausePanel;
	public GameObject retrievePanel,gameOverPanel;
	public GameObject levelClearPanel;
	public Text timerText,coinValueText;

	public float timeMax;
	float currentTimer;

	public GameObject[] heart;

	public int coinToRetrieve;

	public Sprite[] starSpr;
	public Image starImg;

	public Text coinResultValue;

	/// <summary>
	/// Registering in Awake means GameManager._UIManager is already set when Start methods run.
	/// </summary>
	void Awake(){
		GameManager._UIManager = this;
	}

	// Use this for initialization
	void Start () {
		AdManager.Instance.LoadInterstitialAd ();
		admaster.Instance.LoadInterstitialAd ();


		currentTimer = timeMax;

		coinValueText.text = GameManager._gotCoin.ToString ();

		AudioManager.Instance.mainMusic.mute = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Counting stops once the rounded-up time is 0. For example, 0.3 s left shows "1", and the
		// frame that takes it to 0 or just below shows 0.
		if(Mathf.CeilToInt(currentTimer) > 0){
			currentTimer -= Time.deltaTime;
			timerText.text = Mathf.CeilToInt(currentTimer).ToString();
		}

		// The isGameOver flag makes the out-of-time sound and GameOver run only once.
		if (Mathf.CeilToInt (currentTimer) == 0 && !GameManager.isGameOver) {
			AudioManager.Instance.PlayOutOfTime();

			GameManager.isGameOver = true;

			StartCoroutine( GameOver());
		}

		coinValueText.text = GameManager._gotCoin.ToString ();


	}

	public void Pause () {
		AdManager.Instance.showInterstitialAd ();
		AdManager.Instance.LoadInterstitialAd ();
		// A timeScale of 0 freezes scaled time, including WaitForSeconds, until it is set back to
		// 1.
		Time.timeScale = 0;
		maskPanel.SetActive (true);
		pausePanel.SetActive (true);

	}

	public void Resume () {
		Time.timeScale = 1;
		maskPanel.SetActive (false);
		pausePanel.SetActive (false);
	}

	public void Replay () {
		// timeScale is global and survives a scene load, so it is reset before reloading.
		Time.timeScale = 1;
		Application.LoadLevel ("Game");
	}

	public void Back () {
		Time.timeScale = 1;
		
		Application.LoadLevel ("Home");
	}

	public IEnumerator GameOver ()
	{
		// This wait uses scaled time, so it only elapses while time is running.
		yield return new WaitForSeconds (1);
		//Show Panel Retrieve Or GameOver
		if (GameManager._gotCoin >= coinToRetrieve)
			ShowRetrieve(); //Show Retrieve
		else{
			ShowGameOver();//Show GameOver;
			AdManager.Instance.showInterstitialAd ();

		}

	}

	void ShowRetrieve ()
	{
		Time.timeScale = 0;
		
		maskPanel.SetActive (true);
		retrievePanel.SetActive (true);
	}

	public void ShowGameOver()
	{
		Time.timeScale = 0;
		
		maskPanel.SetActive (true);
		retrievePanel.SetActive (false);
		gameOverPanel.SetActive (true);

		PlayerPrefs.SetInt ("Coin",GameManager._gotCoin);

	}

	public void LevelClear ()
	{
		StartCoroutine (LevelClearIE());
		admaster.Instance.showInterstitialAd ();
	}

	IEnumerator LevelClearIE()
	{
		yield return new WaitForSeconds (1);

		Time.timeScale = 0;
		
		maskPanel.SetActive (true);
		levelClearPanel.SetActive (true);
		int star;
		// Stars are based on the fraction of timeMax left. With timeMax 60, 45 s or more gives 3,
		// 30 up to 45 gives 2, and less gives 1. starSpr is indexed by star - 1.
		if (currentTimer >= 0.75f * timeMax) {
			star = 3;
			starImg.sprite = starSpr [2];
		} else if (currentTimer >= 0.5f * timeMax && currentTimer < 0.75f * timeMax) {
			star = 2;
			starImg.sprite = starSpr [1];
		} else {
			star = 1;
			starImg.sprite = starSpr [0];
		}
		// The "Star" + level key is the one LevelPanel reads to draw stars.
		PlayerPrefs.SetInt("Star"+ PlayerPrefs.GetInt("CurrentLevel").ToString(),star);

		int currentLevel = PlayerPrefs.GetInt("CurrentLevel");
		int levelActive = PlayerPrefs.GetInt("Level");
		
		// Only clearing the highest unlocked level unlocks the next one. CurrentLevel always moves
		// on, so NextLevel's reload of Game starts the level after the one cleared.
		if(currentLevel == levelActive)
		{
			PlayerPrefs.SetInt("Level",currentLevel + 1);
		}
		PlayerPrefs.SetInt("CurrentLevel",currentLevel + 1);
		PlayerPrefs.SetInt ("Coin",GameManager._gotCoin);

		coinResultValue.text = GameManager._gotCoin.ToString ();
	}

	public void Retrieve ()
	{
		AudioManager.Instance.mainMusic.mute = false;
		// A revive adds one heart, spends coinToRetrieve, restarts time and respawns the player.
		GameManager._heart += 1;
		SetHeart (GameManager._heart);

		GameManager._gotCoin -= coinToRetrieve;

		Time.timeScale = 1;
		maskPanel.SetActive (false);
		retrievePanel.SetActive (false);

		LevelManager.Instance.SpawnPlayer ();
	}
	
	public void QuitToHome () {
		
		Time.timeScale = 1;

		Application.LoadLevel ("Home");
	}

	public void NextLevel () {
		Time.timeScale = 1;

		Application.LoadLevel ("Game");
	}

	/// <summary>
	/// Values 3, 2 and 1 show that many icons, counting from heart[0]. Values 2 and 1 also show an
	/// interstitial and load the next one. Any other value, including 0, hides all three.
	/// </summary>
	public void SetHeart (int _heart) {
		if (_heart == 3) {
			heart[2].SetActive(true);
			heart[1].SetActive(true);
			heart[0].SetActive(true);
		} else if (_heart == 2) {
			AdManager.Instance.showInterstitialAd ();
			AdManager.Instance.LoadInterstitialAd ();
			heart[2].SetActive(false);
			heart[1].SetActive(true);
			heart[0].SetActive(true);
		} else if (_heart == 1) {
			AdManager.Instance.showInterstitialAd ();
			AdManager.Instance.LoadInterstitialAd ();
			heart[2].SetActive(false);
			heart[1].SetActive(false);
			heart[0].SetActive(true);
		} else {
			heart[2].SetActive(false);
			heart[1].SetActive(false);
			heart[0].SetActive(false);
		}
	}
}
