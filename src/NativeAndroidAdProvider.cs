/*
 * Chartboost interstitial provider for Android. Start initializes it with the Amazon or Google
 * credentials according to the app platform, starts the session and requests a cached
 * interstitial. Manager events, subscribed only while the component is enabled, update the shared
 * currentStatus and re-cache after each finished ad, so an ad is normally ready for the next
 * RunAd.
 */
using UnityEngine;

public class NativeAndroidAdProvider : GameOverAdProvider {
	AdStatus currentStatus;
	
	void Start() {
		DontDestroyOnLoad(this);
		
		Debug.Log("Initializing chartboost for android");
		// Any platform other than Amazon uses the Google credentials.
		if(GameConstants.PLATFORM_AMAZON == GameConstants.app_platform) {
			ChartBoostAndroid.init("YOUR_AMAZON_CHARTBOOST_APP_ID", "YOUR_AMAZON_CHARTBOOST_APP_SIGNATURE", true);
		} else {
			ChartBoostAndroid.init("YOUR_GOOGLE_CHARTBOOST_APP_ID", "YOUR_GOOGLE_CHARTBOOST_APP_SIGNATURE", true);
		}
		ChartBoostAndroid.onStart();
		CacheAd();
	}
	
	public override string GetAdTag() {
		return "AndroidAds";
	}
	
	/// <summary>
	/// Success is reported as soon as the ad is shown, so the runner never waits on it; a cached ad
	/// is required, and without one the next is asked for.
	/// </summary>
	public override bool RunAd() {
		if (ChartBoostAndroid.hasCachedInterstitial()) {
			ChartBoostAndroid.showInterstitial();
			currentStatus = AdStatus.Success;
			return true;
		}
		else {
			currentStatus = AdStatus.Failed;
			// A miss requests a cache, so a later game over can find an ad.
			CacheAd();
			return false;
		}
	}
	
	public override AdStatus GetAdStatus() {
		return currentStatus;
	}
	
	void CacheAd() {
		// A cache is requested only when none is held, which avoids a second request while one ad
		// is waiting.
		if (!ChartBoostAndroid.hasCachedInterstitial()) {
			ChartBoostAndroid.cacheInterstitial();
		}
	}
	
	private void OnEnable()
	{
		ChartBoostAndroidManager.didFinishInterstitialEvent += didFinishInterstitialEvent;
		ChartBoostAndroidManager.didFailToLoadInterstitialEvent += didFailToLoadInterstitialEvent;
		ChartBoostAndroidManager.didShowInterstitialEvent += didShowInterstitialEvent;
	}


	private void OnDisable()
	{
		// Remove all event handlers
		ChartBoostAndroidManager.didFinishInterstitialEvent -= didFinishInterstitialEvent;
		ChartBoostAndroidManager.didFailToLoadInterstitialEvent -= didFailToLoadInterstitialEvent;
		ChartBoostAndroidManager.didShowInterstitialEvent -= didShowInterstitialEvent;
	}

	
	private void didFinishInterstitialEvent( string param )
	{
		Debug.Log( "didFinishInterstitialEvent: " + param );

		// Cache the next interstitial
		CacheAd();
	}

	
	private void didFailToLoadInterstitialEvent( string location )
	{
		// Load-failure and show events can overwrite currentStatus after RunAd has set it.
		currentStatus = AdStatus.Failed;
		Debug.Log( "didFailToLoadInterstitialEvent: " + location );
	}

	
	private void didShowInterstitialEvent( string location )
	{
		currentStatus = AdStatus.Success;
		Debug.Log( "didShowInterstitialEvent: " + location );
	}
}
