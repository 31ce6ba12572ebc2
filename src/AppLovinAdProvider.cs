/*
 * Gates AppLovin interstitials on GameParameters.applovinEnabled being exactly 1. When it is
 * enabled, Start sets the SDK key and initializes the SDK. RunAd shows only an interstitial that
 * is already preloaded, and a coroutine then moves the shared status from Running to Success while
 * the ad runner polls GetAdStatus.
 */
using System.Collections;
using UnityEngine;

public class AppLovinAdProvider : GameOverAdProvider {
	private const string SDK_KEY = "YOUR_APPLOVIN_SDK_KEY";
	
	AdStatus status;
	
	void Start() {
		DontDestroyOnLoad(this);
		
		if (AppLovinEnabled()) {
			Debug.Log("AppLovin enabled,  initialize SDK... ");
			AppLovin.SetSdkKey(SDK_KEY);
			AppLovin.InitializeSdk();
		} else {
			Debug.Log("AppLovin enabled and already initialized... ");
		}
	}
	
	public bool AppLovinEnabled() {
		int enabled = (int)GameParameters.applovinEnabled;
		return enabled == 1;
	}
	
	public override string GetAdTag() {
		return "AppLovin";
	}
	
	public override bool RunAd() {
		if (AppLovinEnabled()) {
			if (AppLovin.HasPreloadedInterstitial()) {
				Debug.Log("AppLovin ad is available, show it");
				// StartCoroutine runs RunAppLovinInterstitial up to its first yield before it
				// returns, so status is already Running when the caller first polls.
				StartCoroutine(RunAppLovinInterstitial());
				return true;
			}
			
			status = AdStatus.Failed;
			Debug.Log("AppLovin interstitial not preloaded, try showing other interstitial");
		}
		
		return false;
	}
	
	public override AdStatus GetAdStatus() {
		return status;
	}
	
	IEnumerator RunAppLovinInterstitial() {
		status = AdStatus.Running;
		AppLovin.ShowInterstitial();
		
		// Give the interstitial time to appear before polling it
		float startTime = Time.realtimeSinceStartup;
		// Real time is used, so the 3-second wait ignores Time.timeScale.
		while (Time.realtimeSinceStartup - startTime < 3f) {
			yield return null;
		}
		
		while (AppLovin.IsInterstitialShowing()) {
			yield return null;
		}
		
		status = AdStatus.Success;
	}
}
