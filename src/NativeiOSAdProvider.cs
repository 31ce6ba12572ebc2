using UnityEngine;
using System.Collections;

#if UNITY_IPHONE
using iOSAdLib;

/// <summary>
/// Uses the iOSAdLibrary to show different AdNetwork interstitials.
/// </summary>
public class NativeiOSAdProvider : GameOverAdProvider {
	AdStatus currentStatus;
	System.Collections.Generic.List<InterstitialManager.ProviderSettings> currentProviders;
	
	void Start() {
		DontDestroyOnLoad(this);
		currentProviders = new System.Collections.Generic.List<InterstitialManager.ProviderSettings>();
		RefreshProviders();
		FetchSettings.SettingsChangedEvent += RefreshProviders;
	}
	
	void OnDestroy() {
		FetchSettings.SettingsChangedEvent -= RefreshProviders;
	}
	
	void InterstitialManagerFinished(bool success) {
		currentStatus = success ? AdStatus.Success : AdStatus.Failed;
	}
	
	public override string GetAdTag() {
		return "NativeAds";
	}
	
	public override AdStatus GetAdStatus() { return currentStatus; }
	
	public override bool RunAd() {
		if (InterstitialManager.Instance.Providers.Count == 0) {
			return false;
		}
		currentStatus = AdStatus.Running;
		InterstitialManager.Instance.Run(InterstitialManagerFinished);
		return true;
	}
	
	public void DisableAllBut(System.Collections.Generic.List<string> names) {
		InterstitialManager.Instance.SetParameterForAll("enabled", false);
		foreach (var name in names) {
			InterstitialManager.Instance.SetProviderParameter(name, "enabled", true);
		}
	}
	
	public void EnableAllBut(System.Collections.Generic.List<string> names) {
		InterstitialManager.Instance.SetParameterForAll("enabled", true);
		foreach (var name in names) {
			InterstitialManager.Instance.SetProviderParameter(name, "enabled", false);
		}
	}
	
	void RefreshProviders() {
		StopCoroutine("RefreshProvidersInternal");
		StartCoroutine("RefreshProvidersInternal");
	}
	
	IEnumerator RefreshProvidersInternal() {
		yield return null; // Let the InterstitialManager clear any cache it has just added from the last round
		while (InterstitialManager.Instance.IsRunning) yield return null; // Wait for ad manager to finish
		yield return null; // Unload delay
		
		// Reload the provider settings
		var newProviders = GetProviders();
		
		bool fullRefresh = RequiresFullRefresh(newProviders);
		
		if (fullRefresh) {
			InterstitialManager.Instance.Initialize(newProviders);
		} else {
			var manager = InterstitialManager.Instance;
			
			// Update the params and order
			foreach (var settings in newProviders) {
				var parameters = settings.Parameters;
				foreach (var kvp in parameters) {
					manager.SetProviderParameter(settings.Name, kvp.Key, kvp.Value);	
				}
			}
			
			var order = new System.Collections.Generic.List<string>(newProviders.Count);
			foreach (var settings in newProviders) {
				order.Add(settings.Name);
			}
				
			manager.SetOrder(order);
		}
		currentProviders = newProviders;
	}
	
	bool RequiresFullRefresh(System.Collections.Generic.List<InterstitialManager.ProviderSettings> newProviders) {
		if (currentProviders.Count != newProviders.Count) {
			return true;
		}
		
		System.Collections.Generic.List<string> oldNames = new System.Collections.Generic.List<string>();
		foreach (var settings in currentProviders) {
			oldNames.Add(settings.Name);
		}
		
		foreach (var settings in newProviders) {
			if (!oldNames.Contains(settings.Name)) {
				return true;
			}
		}
		
		return false;
	}
	
	System.Collections.Generic.List<InterstitialManager.ProviderSettings> GetProviders() {
		FetchSettings settings = FetchSettings.GetInstance;
		var order = settings.GetListSetting<string>(new System.Collections.Generic.List<string>(), "iOSNativeAds", "order");
		var dict = settings.GetSetting<System.Collections.Generic.Dictionary<string, object>>(new System.Collections.Generic.Dictionary<string, object>(), "iOSNativeAds", "providers");
		
		var settingObj = new System.Collections.Generic.Dictionary<string, InterstitialManager.ProviderSettings>();
		
		foreach (var kvp in dict) {
			UtilScript.Log(kvp.Key);
			if (kvp.Value is System.Collections.Generic.Dictionary<string, object>) {
				var providerSettings = BuildProviderSetting((System.Collections.Generic.Dictionary<string, object>)kvp.Value);
				if (providerSettings != null) {
					providerSettings.Name = kvp.Key;
					settingObj[kvp.Key] = providerSettings;
				}
			}
		}
		
		// Replicate order from settings
		var result = new System.Collections.Generic.List<InterstitialManager.ProviderSettings>();
		foreach (string name in order) {
			UtilScript.Log(name);
			InterstitialManager.ProviderSettings sett = null;
			if (settingObj.TryGetValue(name, out sett)) {
				result.Add(sett);
			}
		}
		
		return result;
	}
	
	InterstitialManager.ProviderSettings BuildProviderSetting(System.Collections.Generic.Dictionary<string, object> dict) {
		object classObj = null;
		if (!dict.TryGetValue("class", out classObj) || classObj == null || !(classObj is string)) {
			return null;
		}
		
		var result = new InterstitialManager.ProviderSettings((string) classObj);
		
		foreach (var kvp in dict) {
			result.SetParameter(kvp.Key, kvp.Value);
		}
		
		return result;
	}
}
#endif
