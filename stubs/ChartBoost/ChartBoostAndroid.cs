// Stand-in for the Chartboost Android plug-in (an ad network): only the members the game calls.
public static class ChartBoostAndroid
{
    /// <summary>The app id given to init.</summary>
    public static string AppId;

    /// <summary>Whether the network has an interstitial to give when asked to cache one.</summary>
    public static bool NetworkHasAd;

    /// <summary>Whether an interstitial is cached on the device.</summary>
    public static bool Cached;

    /// <summary>Whether an interstitial is on screen.</summary>
    public static bool Showing;

    public static void init(string appId, string appSignature, bool shouldRequestInterstitialsInFirstSession)
    {
        AppId = appId;
    }

    public static void onStart()
    {
    }

    /// <summary>Caches an interstitial when the network has one, else raises the fail-to-load event.</summary>
    public static void cacheInterstitial()
    {
        if (NetworkHasAd)
        {
            Cached = true;
        }
        else
        {
            ChartBoostAndroidManager.RaiseDidFailToLoadInterstitial("Default");
        }
    }

    public static bool hasCachedInterstitial()
    {
        return Cached;
    }

    /// <summary>Shows the cached interstitial and raises the show event.</summary>
    public static void showInterstitial()
    {
        Cached = false;
        Showing = true;
        ChartBoostAndroidManager.RaiseDidShowInterstitial("Default");
    }

    /// <summary>The player closes the interstitial: raises the finish event.</summary>
    public static void Close()
    {
        Showing = false;
        ChartBoostAndroidManager.RaiseDidFinishInterstitial("Default");
    }
}
