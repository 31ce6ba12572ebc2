/*
 * Abstract base that each gaming-services back end extends, covering authentication state,
 * leaderboard display and score reporting.
 */
using UnityEngine;

public abstract class GamingServicesProvider : MonoBehaviour 
{
    public abstract bool IsAuthenticated
    {
        get;
    }

    public abstract void Authenticate();

    public abstract bool CanShowLeaderboards
    {
        get;
    }

    public abstract void ShowLeaderboards();

    public abstract void ReportLeaderboardScore(int score);
}
