/*
 * Decides whether a game-over interstitial may run, and runs it through GameOverAdRunner. A launch
 * count kept in KeychainPrefs grows on each Awake and on each resume launch. ShouldShowAds checks,
 * in this order, the cloud settings switch, the launch count, the time since the last successful
 * ad, the no-ads purchase and network reachability. RunAds is a coroutine that the caller yields
 * on.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Used to handle running interstitials after a game over. Checks settings and launch count to determine if ads should be shown. 
/// Uses the GameOverAdRunner to show ads and waits until it has finished.
/// </summary>
public class InterstitialHandler : MonoBehaviour {
	
	private const string LAUNCH_COUNT_KEY = "InterstitialHandler_LaunchCount";
	
	private const string SETTINGS_JSON_OBJ = "InterstitialSettings";
	private const string SETTINGS_ADS_ENABLED = "enabled";
	private const string SETTINGS_LAUNCHES_BEFORE_ADS = "launchesBeforeAds";
	private const string SETTINGS_TIME_BETWEEN_ADS = "timeBetweenAds";
	
	static InterstitialHandler instance;
	
	[SerializeField]
	GameOverAdRunner adRunner;
	
	float lastAdShow;
	
	public static InterstitialHandler Instance {
		get { return instance; }
	}
	
	void Awake() {
		instance = this;
		IncrementLaunchCount();
		// Starting the timer here means the first ad also waits timeBetweenAds (120 seconds by
		// default) after startup.
		lastAdShow = Time.realtimeSinceStartup;
		FLIPCallbacks.ResumeLaunchDetected += IncrementLaunchCount;
		
		DontDestroyOnLoad(this);
	}
	
	public bool ShouldShowAds() {
		FetchSettings settings = FetchSettings.GetInstance;
		bool adsEnabled = settings.GetSetting<bool>(true, SETTINGS_JSON_OBJ, SETTINGS_ADS_ENABLED);
		int launchesBeforeAds = settings.GetSetting<int>(2, SETTINGS_JSON_OBJ, SETTINGS_LAUNCHES_BEFORE_ADS);
		float timeBetweenAds = settings.GetSetting<float>(120f, SETTINGS_JSON_OBJ, SETTINGS_TIME_BETWEEN_ADS);	
		
		if (!adsEnabled) {
			Debug.Log("[InterstitialHandler] Ads not enabled");
			return false;
		}
		
		int launchCount = GetLaunchCount();
		// With the default of 2, the first and second counted launches show no ads, and the third
		// does.
		if (launchCount <= launchesBeforeAds) {
			Debug.Log("[InterstitialHandler] Not enough launches before ads, had " + launchCount + ", need " + launchesBeforeAds);
			return false;
		}
		
		if (Mathf.Abs(lastAdShow - Time.realtimeSinceStartup) < timeBetweenAds) {
			Debug.Log("[InterstitialHandler] Not enough time since last ad, need " + timeBetweenAds + " is " + Mathf.Abs(lastAdShow - Time.realtimeSinceStartup));
			return false;
		}
		
		if (InventoryManager.instance.IsNoAdsPurchased()) {
			Debug.Log("[InterstitialHandler] No ads is purchased");
			return false;
		}
		
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			Debug.Log("[InterstitialHandler] No ads cause no internet");
			return false;
		}
		
		return true;
	}
	
	public IEnumerator RunAds() {
		adRunner.Run();
		while (adRunner.Running) yield return null;
		
		if (adRunner.LastResult == AdStatus.Success) {
			// Only a successful ad restarts the timer; a failure leaves it alone, so the next game
			// over can try again at once.
			lastAdShow = Time.realtimeSinceStartup;
		}
	}
	
	void IncrementLaunchCount() {
		int num = KeychainPrefs.GetInt(LAUNCH_COUNT_KEY, 0);
		num++;
		KeychainPrefs.SetInt(LAUNCH_COUNT_KEY, num);
	}
	
	int GetLaunchCount() {
		return KeychainPrefs.GetInt(LAUNCH_COUNT_KEY, 0);
	}
}
