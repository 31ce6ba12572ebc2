// Stand-in for the AdColony SDK (a rewarded video network): only the members the game calls.
using System;
using System.Collections.Generic;

public static class AdColony
{
    /// <summary>The zones given to Configure; only these have videos.</summary>
    public static List<string> Zones = new List<string>();

    /// <summary>Whether the network has a video ready for the configured zones.</summary>
    public static bool VideoReady;

    /// <summary>Whether the player watches the video to the end.</summary>
    public static bool ViewCompletes;

    /// <summary>The zone's reward: its currency name and amount.</summary>
    public static string RewardName;
    public static int RewardAmount;

    /// <summary>Raised when a rewarded view ends: success, reward name, reward amount.</summary>
    public static event Action<bool, string, int> OnV4VCResult;

    public static void Configure(string appVersion, string appId, params string[] zoneIds)
    {
        Zones.AddRange(zoneIds);
    }

    public static bool IsVideoAvailable(string zoneId)
    {
        return VideoReady && Zones.Contains(zoneId);
    }

    public static bool IsV4VCAvailable(string zoneId)
    {
        return VideoReady && Zones.Contains(zoneId);
    }

    /// <summary>Plays a video of the first zone, when it has one, and ends the view with the zone's reward.</summary>
    public static void ShowV4VC(bool popups)
    {
        if (Zones.Count == 0 || !IsV4VCAvailable(Zones[0]))
        {
            return;
        }
        if (OnV4VCResult != null)
        {
            OnV4VCResult(ViewCompletes, RewardName, RewardAmount);
        }
    }
}
