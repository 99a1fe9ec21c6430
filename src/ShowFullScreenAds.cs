/*
 * Requests and shows a full-screen interstitial ad, forwarding its open, failure and close events
 * to static events. Start runs ShowAdsOnCount, which loads an ad only when the player info marks
 * the player as a cheater.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class ShowFullScreenAds : MonoBehaviour {

	static int showCount = 0;
	
	void Start () {
		ShowAdsOnCount();
	}

	public static void ShowAdsOnCount () {
		if(DataModel.PlayerInfo.IsCheater == true) { LoadFullScreen(); return; }
	}

	public static InterstitialAd LoadFullScreen () {
		InterstitialAd interstitial = new InterstitialAd("ca-app-pub-XXXXXXXXXXXXXXXX/NNNNNNNNNN");
		// Shows the ad as soon as it finishes loading.
		interstitial.AdLoaded += (sender, args) => {
			if(interstitial.IsLoaded()) {
				interstitial.Show();
            }
		};
		interstitial.AdOpened += (sender, args) => {
			if(AdShowed != null) {
				AdShowed(interstitial);
			}
        };		
		interstitial.AdFailedToLoad += (sender, args) => {
			if(AdFailedToLoad != null) {
				AdFailedToLoad(interstitial);
			}
			// Both the failure and close paths destroy the ad after notifying listeners, so the
			// returned ad cannot be used after either.
			interstitial.Destroy();
		};
		interstitial.AdClosed += (sender, args) => {
			if(AdClosed != null) {
				AdClosed(interstitial);
			}
			interstitial.Destroy();
        };
		AdRequest request = new AdRequest.Builder().Build();
		interstitial.LoadAd(request);
		return interstitial;
	}

	public static event Action<InterstitialAd> AdFailedToLoad;
	public static event Action<InterstitialAd> AdShowed;
	public static event Action<InterstitialAd> AdClosed;

}
