/*
 * Provides a provider that needs no device and talks to no real service. Authenticate only sets a
 * flag, and leaderboards always count as showable but open an OK dialog instead. Scores are only
 * logged, and only when debug is set.
 */
using UnityEngine;

public class EditorGamingServices : GamingServicesProvider
{
    public bool debug;

    private bool authenticated = false;

    public override bool IsAuthenticated
    {
        get
        {
            return authenticated;
        }
    }

    public override void Authenticate()
    {
        authenticated = true;

        if (debug)
        {
            Debug.Log("Authenticed!");
        }
    }

    public override bool CanShowLeaderboards
    {
        get
        {
            return true;
        }
    }

    public override void ShowLeaderboards()
    {
        Dialog.Instance.ShowOk("Leaderboard", "If this was running on the device, you would see leaderboards right now!", "OK", delegate
        {

        }, true);
    }

    public override void ReportLeaderboardScore(int score)
    {
        if (debug)
        {
            Debug.Log("Reporting score: " + score);
        }
    }
}
