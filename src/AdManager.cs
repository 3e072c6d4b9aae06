/*
 * Keeps this object alive across scene loads, builds one interstitial ad from the configured ID at
 * Start, and shows it when loaded or requests a new one otherwise.
 */
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class AdManager : MonoBehaviour {

    public string InterstitialAdID;
 
    InterstitialAd MyinterstitialAd;

public static AdManager Instance { get; set; }

    private void Awake()
    {
        DontDestroyOnLoad(this);
    }
    void Start () {
        // Instance stays null until this object's Start runs.
        Instance = this;
        MyinterstitialAd = new InterstitialAd(InterstitialAdID);
   }


  public  void LoadInterstitialAd()
  {
        AdRequest Request = new AdRequest.Builder().Build();
        MyinterstitialAd.LoadAd(Request);
   }
  public  void showInterstitialAd()
   {


   if (MyinterstitialAd.IsLoaded())
        {
            MyinterstitialAd.Show();
       }
        else
        {
            // Nothing is shown on this call, so a later call is needed to display the ad once it
            // loads.
            LoadInterstitialAd();
       }

   }
}
