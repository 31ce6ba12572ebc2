/*
 * Checks leaderboard reporting and display for each platform through the running scene, using
 * static Amazon and Unity social classes whose state the tests set and read. The constructor
 * resets that shared static state, so each test begins with no sign-in error, no stored or
 * reported scores, and zero overlay and UI counts. Start picks the platform, and each test then
 * drives the gaming services manager or one provider directly and checks what the social classes
 * recorded.
 */
using UnityEngine;
using Xunit;

public class LeaderboardTests : GameTest
{
    public LeaderboardTests()
    {
        GameCircle.SignInError = null;
        GameCircle.BestScores.Clear();
        GameCircle.OverlayShown = 0;
        Social.SignInSucceeds = true;
        Social.localUser.authenticated = false;
        Social.ReportedScores.Clear();
        Social.LeaderboardUIShown = 0;
    }

    [Fact]
    public void AmazonSignedInScoreReachesTheBoardAndTheButtonStays()
    {
        Start("Amazon");
        GamingServicesManager.instance.ReportLeaderboardScore(120);
        Send("LeaderboardsButton", "OnClick");

        Assert.Equal(120, Assert.Single(GameCircle.BestScores).Value);
        Assert.Equal(1, GameCircle.OverlayShown);
        Assert.True(GameObject.Find("LeaderboardsButton").activeSelf);
    }

    [Fact]
    public void AmazonFailedSignInDropsTheScoreRetriesBoundedAndStillOpensTheOverlay()
    {
        // Counts every not-ready event over the whole run.
        int failures = 0;
        GameCircle.SignInError = "no account";
        GameCircleManager.serviceNotReadyEvent += error => failures++;
        Start("Amazon");
        GamingServicesManager.instance.ReportLeaderboardScore(120);
        Send("LeaderboardsButton", "OnClick");

        Assert.Empty(GameCircle.BestScores);
        // Exactly 6 failures across the score report and the button click pins the sign-in retries
        // to a fixed limit, so they do not repeat endlessly.
        Assert.Equal(6, failures);
        Assert.Equal(1, GameCircle.OverlayShown);
    }

    [Fact]
    public void GoogleHidesTheButtonAndDropsTheScore()
    {
        // Start with zero frames so GameObject.Find, which only finds active objects, can fetch
        // the button before the two frames in which it is expected to hide.
        Start("Google", 0);
        GameObject button = GameObject.Find("LeaderboardsButton");
        EngineHost.Frames(2);
        GamingServicesManager.instance.ReportLeaderboardScore(120);

        Assert.False(button.activeSelf);
        Assert.Empty(GameCircle.BestScores);
        Assert.Empty(Social.ReportedScores);
    }

    [Fact]
    public void GameCenterSignedOutOffersTheAppAndSignedInShowsTheBoard()
    {
        Start();
        GameCenterGamingServices gameCenter = Find<GameCenterGamingServices>("GameCenterGamingServices");
        gameCenter.ShowLeaderboards();
        // Yes on the signed-out dialog must open the Game Center URL and must not show the board.
        Send("Dialog", "YesClicked");

        Assert.Equal(new[] { "gamecenter://" }, Application.OpenedURLs);
        Assert.Equal(0, Social.LeaderboardUIShown);

        gameCenter.Authenticate();
        gameCenter.ShowLeaderboards();
        gameCenter.ReportLeaderboardScore(120);

        Assert.Equal(1, Social.LeaderboardUIShown);
        // ReportedScores maps each board to its list of scores, and the single board must hold
        // exactly 120.
        Assert.Equal(120, Assert.Single(Assert.Single(Social.ReportedScores).Value));
    }

    [Fact]
    public void EditorProviderShowsItsDialog()
    {
        Start();
        Find<EditorGamingServices>("EditorGamingServices").ShowLeaderboards();

        Assert.True(Dialog.Instance.IsShowing);
        Assert.Equal("Leaderboard", Find<UILabel>("Title").text);
    }
}
