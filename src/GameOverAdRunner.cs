using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Abstract class which is used to represent an ad provider.
/// </summary>
public abstract class GameOverAdProvider : MonoBehaviour {
	/// <summary>
	/// The tag which is matched with the game over ad order specified in the
	/// cloud settings.
	/// </summary>
	/// <returns>The tag.</returns>
	public abstract string GetAdTag();
	
	/// <summary>
	/// Runs the ad. Should return false immediately if it cannot run an ad.
	/// Should only return true if it starts an async ad process.
	/// </summary>
	public abstract bool RunAd();
	
	/// <summary>
	/// Gets the status of the ad being shown.
	/// </summary>
	/// <returns>The ad status.</returns>
	public abstract AdStatus GetAdStatus();
}

/// <summary>
/// Uses the GameOverAdProvider to show a list of ads based on the ad tags in the game over list,
/// sends data to stats and reports if an ad was shown.
/// There's no callback system for this class so you have to just yield
/// on it.
/// </summary>
public class GameOverAdRunner : MonoBehaviour {
	/// <summary>
	/// Every GameOverAdProvider found under this object, whether or not settings enable it.
	/// </summary>
	List<GameOverAdProvider> providers;
	/// <summary>
	/// Subset of providers in the cloud "GameOverAdOrder" order; rebuilt whenever settings change.
	/// </summary>
	List<GameOverAdProvider> providerOrder;
	
	/// <summary>
	/// One-off order set by Run(List); null means use providerOrder.
	/// </summary>
	List<GameOverAdProvider> tempOrder;
	
	private bool running = false;
	
	private AdStatus lastResult;
	
	public bool Running {
		get { return running; }
	}
	
	public bool Finished {
		get {  return !running; }
	}
	
	public AdStatus LastResult {
		get { return lastResult; }
	}
	
	void Start() {
		GameOverAdProvider[] objs = GetComponentsInChildren<GameOverAdProvider>();
		providers = new List<GameOverAdProvider>();
		foreach (GameOverAdProvider obj in objs) {
			UtilScript.Log("Found ad provider: " + obj.name);
			providers.Add(obj);
		}
		
		// Removing before adding keeps a single subscription if Start runs again.
		FetchSettings.SettingsChangedEvent -= UpdateOrder;
		FetchSettings.SettingsChangedEvent += UpdateOrder;
		
		UpdateOrder();
		
		// Kept across scene loads so a coroutine running an ad is not cut off by a level change.
		DontDestroyOnLoad(this);
	}
	
	void OnDestroy() {
		FetchSettings.SettingsChangedEvent -= UpdateOrder;
	}
	
	void UpdateOrder() {
		FetchSettings settings = FetchSettings.GetInstance;
		List<string> stringOrder = settings.GetListSetting<string>(new List<string>(), "GameOverAdOrder");
		providerOrder = BuildOrder(stringOrder);
	}
	
	/// <summary>
	/// Tags with no matching provider are skipped silently, and a tag listed twice adds the same
	/// provider twice. An empty list gives an empty order, so the run ends at once with Failed.
	/// </summary>
	List<GameOverAdProvider> BuildOrder(List<string> stringOrder) {
		List<GameOverAdProvider> order = new List<GameOverAdProvider>();
		
		foreach (string item in stringOrder) {
			GameOverAdProvider provider = providers.Find(delegate(GameOverAdProvider obj) {
				return obj.GetAdTag() == item;
			});
			
			if (provider != null) {
				UtilScript.Log("  ad provider is enabled on cloud: " + provider.name);
				order.Add(provider);
			}
		}
		
		return order;
	}
	
	/// <summary>
	/// Stopping first means only one RunLoop is ever active; a restarted run sets its status fresh.
	/// </summary>
	public void Run() {
		StopCoroutine("RunLoop");
		tempOrder = null;
		StartCoroutine("RunLoop");
	}
	
	public void Run(List<string> order) {
		StopCoroutine("RunLoop");
		tempOrder = BuildOrder(order);
		StartCoroutine("RunLoop");
	}
	
	/// <summary>
	/// Tries providers in order until one reports Success. Callers poll Running or Finished instead
	/// of receiving a callback.
	/// </summary>
	IEnumerator RunLoop() {
		lastResult = AdStatus.Running;
		running = true;
		
		List<GameOverAdProvider> order = (tempOrder != null) ? tempOrder : providerOrder;
		
		UtilScript.Log("[GameOverAdRunner] Starting ads, we have " + order.Count + " providers");
		
		foreach (var provider in order) {
			UtilScript.Log("[GameOverAdRunner] Trying " + provider.GetAdTag());
			// A false return means the provider could not start, so its status is not polled.
			if (provider.RunAd()) {
				StatsTracking.logEvent("GameOverAd", "Network", provider.name);
				AdStatus status = provider.GetAdStatus();
				// Waits one frame at a time; a provider stuck at Running blocks this loop.
				while (status == AdStatus.Running) {
					yield return null;
					status = provider.GetAdStatus();
				}
				
				UtilScript.Log("[GameOverAdRunner] " + provider.GetAdTag() + " finished with status: " + status);
				if (status == AdStatus.Success) {
					lastResult = AdStatus.Success;
					StatsTracking.logEvent("Saw Advertisement", "Ad Network", provider.GetAdTag());
					break;
				} else {
					StatsTracking.logEvent("Failed Advertisement", "Ad Network", provider.GetAdTag());
				}
			} else {
				UtilScript.Log("[GameOverAdRunner] " + provider.GetAdTag() + " returned false from RunAd()");
			}
		}
		
		StatsTracking.CommitLogTransaction();
		
		// Still Running here means no provider succeeded, including the case of an empty order.
		if (lastResult == AdStatus.Running) {
			lastResult = AdStatus.Failed;
		}
		
		running = false;
	}
}
