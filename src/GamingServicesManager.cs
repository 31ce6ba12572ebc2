/*
 * Chooses a gaming-services provider in Awake: the Amazon one on Amazon and the Google one on any
 * other platform. It authenticates that provider in Start and forwards leaderboard calls to it
 * through a static instance that the latest Awake sets.
 */
using UnityEngine;

public class GamingServicesManager : MonoBehaviour
{
    public static GamingServicesManager instance;

    GamingServicesProvider provider;

    [SerializeField]
    GamingServicesProvider iosProvider;
    [SerializeField]
    GamingServicesProvider editorProvider;
    [SerializeField]
    GamingServicesProvider defaultProvider;
    [SerializeField]
    GamingServicesProvider amazonProvider;
    [SerializeField]
    GamingServicesProvider googleProvider;

    // Use this for initialization
    void Awake()
    {
        instance = this;
      
        if (GameConstants.PLATFORM_AMAZON == GameConstants.app_platform)
        {
            provider = amazonProvider;
        }
        else
        {
            provider = googleProvider;
        }
    }

    void Start()
    {
        // The chosen field must be assigned in the inspector, or this and every later call throws
        // NullReferenceException.
        provider.Authenticate();
    }

    public bool CanShowLeaderboards
    {
        get
        {
            return provider.CanShowLeaderboards;
        }
    }

    public void ShowLeaderboards()
    {
        if (provider.CanShowLeaderboards)
        {
            provider.ShowLeaderboards();
        }
    }

    public void ReportLeaderboardScore(int score)
    {
        // A score reported before authentication is dropped, not queued.
        if (!provider.IsAuthenticated)
        {
            return;
        }

        provider.ReportLeaderboardScore(score);
    }
}
