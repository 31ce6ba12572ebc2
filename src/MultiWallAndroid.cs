/*
 * Bridges offerwalls and earned currency to Java on Android. On the Google platform, Awake waits
 * one second and then creates a Java CurrencyManager from the current activity. A non-null
 * activity marks that setup is done, so later InitializeMultiwall calls return early.
 * ShowOfferwall builds a Java WallManager from a filtered provider order, and BalanceCallback,
 * called from Java, consumes the pending balance and credits coins. On Amazon, Awake only runs the
 * Tapjoy connect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MultiWallAndroid : OfferwallProvider {
    const string GAMEOBJECT_NAME = "MultiWallAndroid";
    const string GAMEOBJECT_METHOD = "BalanceCallback";
    const string SPONSORPAY_SECRET = "YOUR_SPONSORPAY_SECRET";
    const string AARKI_APP = "YOUR_AARKI_APP_ID";
    const string AARKI_SECRET = "YOUR_AARKI_SECRET";
	
	static readonly HashSet<string> ValidOfferwallNames = new HashSet<string> {
		"sponsorpay", "tapjoy", "aarki", "flurry",
	};
	
	static readonly List<string> DefaultOrder = new List<string> {
		"flurry", "tapjoy", 
		"sponsorpay",
		"aarki",
	};

	public static MultiWallAndroid instance;

	AndroidJavaClass unityPlayer;
	AndroidJavaObject activity;
	AndroidJavaObject currencyManager;
	
	public override bool SupportsPlatform(RuntimePlatform platform) {
		// The platform argument is not consulted; only the configured app platform decides the
		// result.
		if (GameConstants.app_platform == GameConstants.PLATFORM_GOOGLE) {
			return true;
		}
		
		return false;
	}

	void Awake () 
	{
		// The instance is set on every platform, so OfferwallDialog can call it even on Amazon,
		// where activity stays null.
		MultiWallAndroid.instance = this;
		if (GameConstants.app_platform == GameConstants.PLATFORM_GOOGLE) {
			StartCoroutine(DelayMultiwallInit());
		} else if (GameConstants.app_platform == GameConstants.PLATFORM_AMAZON) {
			TapjoyPlugin.RequestTapjoyConnect("YOUR_TAPJOY_APP_ID", "YOUR_TAPJOY_SECRET_KEY");
		}
	}

	/// <summary>
	/// Re-tries init on Google after a level load if the earlier attempt never created the activity
	/// reference.
	/// </summary>
	void OnLevelWasLoaded() {
		if (activity == null && GameConstants.app_platform == GameConstants.PLATFORM_GOOGLE) {
			StartCoroutine(DelayMultiwallInit());
		}
	}

	IEnumerator DelayMultiwallInit() {
		yield return new WaitForSeconds (1.0f);
		InitializeMultiwall();
	}

	public override void InitializeMultiwall() {
		if (activity != null) {
			return;
		}

		unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

		FetchSettings settings = FetchSettings.GetInstance;
		// The reward defaults are 250 for free and 500 for paid, read from the AndroidAds
		// settings; ShowOfferwall reads the same keys again.
		int freeCashAmount = settings.GetSetting<int>(250, "AndroidAds", "FlurryOfferRewardFree");
		int paidCashAmount = settings.GetSetting<int>(500, "AndroidAds", "FlurryOfferRewardPaid");
		
		Debug.Log("MultiWallAndroid: Init MultiwallAndroid...");
		// GAMEOBJECT_NAME and GAMEOBJECT_METHOD name the receiver of the Java balance callback, so
		// they must match this GameObject's name and BalanceCallback.
		currencyManager = new AndroidJavaObject ("com.brinerex.currency.CurrencyManager", 
		  activity, GAMEOBJECT_NAME, GAMEOBJECT_METHOD,
		  true, true, true, true, SPONSORPAY_SECRET, GameConstants.FLURRY_KEY(),
		  AARKI_APP, AARKI_SECRET, "YOUR_TAPJOY_APP_ID",
		  "YOUR_TAPJOY_SECRET_KEY",
		  freeCashAmount, paidCashAmount, "Coins");
		Debug.Log("MultiWallAndroid: Done Init MultiwallAndroid, check currency...");
		CheckForNewCurrency ();
		Debug.Log("MultiWallAndroid: Done check currency");
	}

	public override bool HasOffers() {
		return GetOrder().Count > 0;
	}

	public override void ShowOfferwall() {
		if (activity == null) {
			InitializeMultiwall();
		}
		
		FetchSettings settings = FetchSettings.GetInstance;
		
		// With the default order, this passes "flurry,tapjoy,sponsorpay,aarki".
		string order = string.Join(",", GetOrder().ToArray());
		string deviceID = AndroidUtils.GetUDID();
		string freeCashAmount = settings.GetSetting<int>(250, "AndroidAds", "FlurryOfferRewardFree").ToString();
		string paidCashAmount = settings.GetSetting<int>(500, "AndroidAds", "FlurryOfferRewardPaid").ToString();

		// Only the construction of the Java WallManager happens here; the reference is not kept
		// afterward.
		AndroidJavaObject wallManager = new AndroidJavaObject ("com.brinerex.unityplugin.multiwall.WallManager", order, deviceID, activity, freeCashAmount, paidCashAmount, "Coins", GameConstants.FLURRY_KEY(), AARKI_APP, "YOUR_TAPJOY_APP_ID");
	}

	public override void CheckForNewCurrency() {
		Debug.Log("CHECKING FOR CURRENCY");
		// Requires currencyManager, which only InitializeMultiwall creates.
		currencyManager.Call("startCheckingForBalanceUpdate");
	}
	
	/// <summary>
	/// Callback from the Java currency manager created above.
	/// This is called when an offer is completed and 
	/// when there is new money to be claimed
	/// </summary>
	public void BalanceCallback() {
		Debug.Log("BALANCE CALLBACK");
		float balance = currencyManager.Call<float>("requestCurrentBalance");
		// Coins are credited only when consumeCurrency reports true; otherwise the balance is only
		// logged.
		bool result = currencyManager.Call<bool>("consumeCurrency", balance);
		if (result) {
			// The float balance is rounded for both display and credit, so 249.6 becomes 250.
			int displayBalance = Mathf.RoundToInt(balance);
			if (ObjectBroker.Get<Dialog>() != null)
				ObjectBroker.Get<Dialog>().ShowOk("Free Cash", "You have received " + displayBalance + " bucks!", "Yay!", null, true);
			else
				Debug.Log("No dialog found to display free cash message");
			InventoryManager.instance.AddItemCount(InventoryManager.ComsumableType.Coins, displayBalance, InventoryManager.TransactionType.Earned, playSound: true);
			KeychainPrefs.SaveEvenIfInBatch();
		}
		Debug.Log("BALANCE CALLBACK balance = " + balance + ",  result = " + result);
	}
	
	List<string> GetOrder() {
		var order = GameParameters.offerWallOrder.Value;
		// A null or empty setting falls back to DefaultOrder.
		if (order == null || order.Count <= 0) {
			order = DefaultOrder;
		}
		
		if (order.Count == 0) {
			return order;
		}
		
		// Unknown names are dropped and the order is kept: ["tapjoy", "foo", "aarki"] gives
		// ["tapjoy", "aarki"]. ["foo"] alone gives an empty list, so HasOffers is false without
		// falling back to the default.
		return order.FindAll(delegate(string x) {
			return ValidOfferwallNames.Contains(x);
		});
	}
}
