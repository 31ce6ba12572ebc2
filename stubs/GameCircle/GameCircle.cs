// Stand-in for Amazon's GameCircle SDK (a sign-in and leaderboard service): only the members the game calls.
using System.Collections.Generic;
using UnityEngine;

public static class GameCircle
{
    /// <summary>Why sign-in fails, or null when it succeeds (the player's account and the service decide this).</summary>
    public static string SignInError;

    /// <summary>The best score submitted per leaderboard id.</summary>
    public static Dictionary<string, long> BestScores = new Dictionary<string, long>();

    /// <summary>How many times the leaderboards overlay was shown.</summary>
    public static int OverlayShown;

    /// <summary>Signs in as SignInError says and raises the matching GameCircleManager event; the options are not used.</summary>
    public static void init(bool option1, bool option2, bool option3, bool option4)
    {
        if (SignInError == null)
        {
            GameCircleManager.RaiseServiceReady();
        }
        else
        {
            GameCircleManager.RaiseServiceNotReady(SignInError);
        }
    }

    public static void showLeaderboardsOverlay()
    {
        OverlayShown++;
        Debug.Log("[GameCircle] Leaderboards overlay");
        foreach (KeyValuePair<string, long> score in BestScores)
        {
            Debug.Log("[GameCircle] " + score.Key + ": " + score.Value);
        }
    }

    public static void submitScore(string leaderboardId, long score)
    {
        long best;
        if (!BestScores.TryGetValue(leaderboardId, out best) || score > best)
        {
            BestScores[leaderboardId] = score;
        }
    }
}
