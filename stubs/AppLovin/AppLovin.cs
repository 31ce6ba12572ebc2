// Stand-in for the AppLovin SDK (an ad network): only the members the game calls.
public static class AppLovin
{
    /// <summary>The key given by SetSdkKey.</summary>
    public static string SdkKey;

    /// <summary>Whether InitializeSdk was called.</summary>
    public static bool Initialized;

    /// <summary>Whether the network has an interstitial loaded and ready to show.</summary>
    public static bool InterstitialPreloaded;

    /// <summary>Whether an interstitial is on screen; it stays until the player closes it (set this to false).</summary>
    public static bool InterstitialShowing;

    public static void SetSdkKey(string sdkKey)
    {
        SdkKey = sdkKey;
    }

    public static void InitializeSdk()
    {
        Initialized = true;
    }

    public static bool HasPreloadedInterstitial()
    {
        return InterstitialPreloaded;
    }

    /// <summary>Puts the preloaded interstitial on screen; it is used up.</summary>
    public static void ShowInterstitial()
    {
        InterstitialShowing = InterstitialPreloaded;
        InterstitialPreloaded = false;
    }

    public static bool IsInterstitialShowing()
    {
        return InterstitialShowing;
    }
}
