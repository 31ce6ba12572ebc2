// Stand-in for the Chartboost Android plug-in (an ad network): the interstitial events it raises.
using System;

/// <summary>
/// Interstitial events, raised through these methods by ChartBoostAndroid's cache, show and close
/// calls.
/// </summary>
public static class ChartBoostAndroidManager
{
    public static event Action<string> didFinishInterstitialEvent;
    public static event Action<string> didFailToLoadInterstitialEvent;
    public static event Action<string> didShowInterstitialEvent;

    internal static void RaiseDidFinishInterstitial(string location)
    {
        if (didFinishInterstitialEvent != null)
        {
            didFinishInterstitialEvent(location);
        }
    }

    internal static void RaiseDidFailToLoadInterstitial(string location)
    {
        if (didFailToLoadInterstitialEvent != null)
        {
            didFailToLoadInterstitialEvent(location);
        }
    }

    internal static void RaiseDidShowInterstitial(string location)
    {
        if (didShowInterstitialEvent != null)
        {
            didShowInterstitialEvent(location);
        }
    }
}
