using UnityEngine;
using GoogleMobileAds.Api;

public class admaster : MonoBehaviour {
	//for admob
	public string InterstitialAdID;
	InterstitialAd MyinterstitialAd;
	
	
	public static admaster Instance { get; set; }
	
	
	void Awake()
	{
		// Kept across scene loads so the ad object survives the Home-to-Game switches.
		DontDestroyOnLoad (this);
	}
	
	// Use this for initialization
	void Start () {
		// Instance is assigned in Start, not Awake.
		Instance = this;
		
		// Create an interstitial.
		
		MyinterstitialAd = new InterstitialAd (InterstitialAdID);
		
	}
	
	public void LoadInterstitialAd()
	{
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder ().Build ();
		// Load the interstitial with the request.
		MyinterstitialAd.LoadAd (request);
	}
	
	/// <summary>
	/// If no ad is ready yet, this requests one instead of showing, so a later call can show it.
	/// </summary>
	public void showInterstitialAd()
	{
		if (MyinterstitialAd.IsLoaded ())
			MyinterstitialAd.Show ();
		else
			LoadInterstitialAd ();
		
	}
}
