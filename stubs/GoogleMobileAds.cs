// Stand-in for the Google Mobile Ads plug-in: no network. LoadAd makes the ad loaded; Show prints
// [ad] UNITID and spends the ad until the next load.
using System;

namespace GoogleMobileAds.Api {

	public class AdRequest {

		public class Builder {
			public AdRequest Build () => new AdRequest ();
		}
	}

	public class InterstitialAd {
		readonly string adUnitId;
		bool loaded;

		public InterstitialAd (string adUnitId) {
			this.adUnitId = adUnitId;
		}

		public void LoadAd (AdRequest request) {
			loaded = true;
		}

		public bool IsLoaded () => loaded;

		public void Show () {
			if (loaded)
				Console.WriteLine ("[ad] " + adUnitId);
			loaded = false;
		}
	}
}
