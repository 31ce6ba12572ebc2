using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Analytics events. They gather in the open transaction and are written to the log as one batch
/// when it is committed.
/// </summary>
public static class StatsTracking
{
    /// <summary>
    /// Every committed event as text, e.g. "GameOverAd Network=AppLovinAdProvider"; tests read it.
    /// </summary>
    public static List<string> Committed = new List<string>();

    static List<string> pending = new List<string>();

    public static void logEvent(string name)
    {
        pending.Add(name);
    }

    public static void logEvent(string name, string parameter, string value)
    {
        pending.Add(name + " " + parameter + "=" + value);
    }

    /// <summary>
    /// An empty transaction writes nothing.
    /// </summary>
    public static void CommitLogTransaction()
    {
        if (pending.Count == 0)
        {
            return;
        }
        Debug.Log("[StatsTracking] " + string.Join(", ", pending));
        Committed.AddRange(pending);
        pending.Clear();
    }
}
