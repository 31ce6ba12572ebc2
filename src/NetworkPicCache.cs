/*
 * Downloads images by URL, caches their bytes in memory for the life of the app and hands them to
 * observers. LoadImage answers at once from the cache, joins a download already running for the
 * same URL, or starts a DownloadImage coroutine. The coroutine waits while ten downloads are in
 * flight, then notifies every observer still registered for that URL. The single instance is set
 * in Awake, kept across scene loads and reached through Instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NetworkPicCache : MonoBehaviour {
	public interface IObserver {
		void PicAvailable(string url, byte[] jpgData);
	}

	/// <summary>
	/// Cap on downloads in flight; extra coroutines poll once per frame until a slot frees.
	/// </summary>
	const int MAX_REQUESTS = 10;
	const bool DEBUG = false;
	
	private static NetworkPicCache sharedInstance;
	public static NetworkPicCache Instance {
		get { return sharedInstance; }
	}

	Dictionary<string, byte[]> cachedPics;
	Dictionary<string, HashSet<IObserver>> liveRequests;
	int requestCount;

	void Log(string msg) {
	}

	void Awake() {
		NetworkPicCache.sharedInstance = this;
		cachedPics = new Dictionary<string, byte[]>();
		liveRequests = new Dictionary<string, HashSet<IObserver>>();

		DontDestroyOnLoad(gameObject);
	}
	
	void Start () {
	}

	public void LoadImage(string url, IObserver observer) {
		byte[] pic = null;
		if (cachedPics.TryGetValue(url, out pic)) {
			Log("Cache hit for '" + url + "'");
			observer.PicAvailable(url, pic);
		} else {
			HashSet<IObserver> observers = null;
			if (liveRequests.TryGetValue(url, out observers)) {
				Log("Adding to existing request '" + url + "'");
				observers.Add(observer);
			} else {
				StartCoroutine(DownloadImage(url, observer));
			}
		}
	}
	
	public void RemoveObserver(IObserver observer) {
		if (liveRequests != null) {
			foreach (KeyValuePair<string, HashSet<IObserver>> entry in liveRequests) {
				entry.Value.Remove(observer);
			}
		}
	}

	IEnumerator DownloadImage(string url, IObserver observer) {
		// Registered before the wait so later requests for this URL join the set instead of
		// starting a second download.
		liveRequests[url] = new HashSet<IObserver>();
		liveRequests[url].Add(observer);
		
		while (requestCount >= MAX_REQUESTS) { yield return null; }
		
		++requestCount;
		WWW www = new WWW(url);
		yield return www;
		
		if (www.error == null && www.bytes != null) {
			byte[] bytes = www.bytes;
			
			CacheResponse(url, bytes);
			HashSet<IObserver> observers = liveRequests[url];
			foreach (IObserver obs in observers) { obs.PicAvailable(url, bytes); }
			Log("Downloaded image '" + url + "'");
		} else {
			// On failure no observer is called and the entry is removed below, so a later
			// LoadImage tries again.
			Log("Download failed for '" + url + "': " + www.error);
		}
		--requestCount;
		liveRequests.Remove(url);
	}
	
	void CacheResponse(string url, byte[] bytes) {
		cachedPics[url] = bytes;
	}
}
