using UnityEngine;
using GoogleMobileAds.Api;

public class AdHelper : MonoBehaviour {
	public InterstitialAd interstitial;

	// Use this for initialization
	void Awake () {
		// Kept across scene loads so the interstitial and its loading carry over.
		DontDestroyOnLoad(gameObject);
		
		RequestInterstitial ();
	}

	public void RequestInterstitial() {
		Debug.Log ("in RequestInterstitial");
		string adUnitId = "YOUR_AD_UNIT_ID";
		// One InterstitialAd instance is created and then reused by later requests until it is closed.
		if (interstitial == null) {
			interstitial = new InterstitialAd(adUnitId);
		}

		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		
		// Load the interstitial with the request.
		if (interstitial != null) {
			interstitial.LoadAd(request);
			// Removed first, so each call leaves one AdClosed subscription.
			interstitial.AdClosed -= HandleAdClosed;
			interstitial.AdClosed += HandleAdClosed;
		}
	}

	void HandleAdClosed (object sender, System.EventArgs e)
	{
		if (interstitial != null) {
			Debug.Log("interstitial closed");
			interstitial.Destroy();
			interstitial = null;
		}
	}
}
