/*
 * Keeps one ad manager alive across scenes and preloads a Google Mobile Ads interstitial. When
 * scene 1 loads, it shows either a Unity Ads video or the interstitial, with a static cooldown
 * between ads.
 */
using System;
using UnityEngine;

using GoogleMobileAds.Api;

using UnityEngine.Advertisements;

public class AdsManagerScript : MonoBehaviour {

	public string AdUnitID_Interstitial_Android;
	public string AdUnitID_Interstitial_IOS;
	static bool exist = false;
	private static InterstitialAd interstitial;
	private static int startTime = 0;
	private int time_between_two_ads = 4;

	void Awake(){
		// The static flag lets only the first instance survive scene loads; any later copy
		// destroys itself.
		if (!exist) {
			exist = true;
			DontDestroyOnLoad (gameObject);
		} else {
			Destroy (gameObject);
		}
		gameObject.name = " " + UnityEngine.Random.Range (0, 1000);
		// This overrides the field's initial value, so the cooldown is 180 seconds.
		time_between_two_ads = 180;
	}

	void Start () {
		print ("1");
		RequestInterstitial ();
	}

	void OnLevelWasLoaded(int level)
	{		
		print ("2"+gameObject.name);
		if (level == 1) {
			ShowAdsEndGame ();
		}
	}

	public void ShowAdsEndGame()
	{
		int time = (int)Time.realtimeSinceStartup;

		// An ad needs the cooldown stamp to be passed and more than 25 seconds since startup.
		if (startTime < time && (int)Time.realtimeSinceStartup > 25) {
			int rand = UnityEngine.Random.Range (0, 1000);
			// A draw above 600 (399 of the 1000 possible values) or an unloaded interstitial tries
			// a ready video first. Otherwise the interstitial is shown and a new one is requested.
			if (rand > 600 || !interstitial.IsLoaded ()) {
				if (Advertisement.IsReady ("video")) {
					ShowAds ();
					startTime = (int)Time.realtimeSinceStartup + time_between_two_ads;
					return;
				}
			}
			if (interstitial != null && interstitial.IsLoaded ()) {
				interstitial.Show ();
				startTime = (int)Time.realtimeSinceStartup + time_between_two_ads;
				RequestInterstitial ();
			}
		}
	}

	public void ShowAds()
	{
		if (Advertisement.IsReady ("video")) {
			Advertisement.Show ("video");
			startTime = (int)Time.realtimeSinceStartup + time_between_two_ads;
		}
	}

	private void RequestInterstitial()
	{
		string adUnitId = this.AdUnitID_Interstitial_Android;
		interstitial = new InterstitialAd (adUnitId);
		AdRequest request = new AdRequest.Builder ().Build ();
		interstitial.LoadAd (request);
	}
}
