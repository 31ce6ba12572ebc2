using System.Collections.Generic;
#if UNITY_IPHONE
using iOSAdLib;
#endif
using JavaSide;
using UnityEngine;
using Xunit;

/// <summary>
/// Ads in the scene: game-over interstitials, rewarded video and the offerwall.
/// </summary>
public class AdsTests : GameTest
{
    public AdsTests()
    {
        AppLovin.InterstitialPreloaded = false;
        AppLovin.InterstitialShowing = false;
        ChartBoostAndroid.NetworkHasAd = false;
        ChartBoostAndroid.Cached = false;
        AdColony.Zones.Clear();
        AdColony.VideoReady = false;
        AdColony.ViewCompletes = false;
        AdColony.RewardAmount = 0;
        CurrencyManager.Balance = 0;
        WallManager.OpenedOrder = null;
        TapjoyPlugin.ConnectedAppId = null;
    }

    /// <summary>The test's settings, written with single quotes for short strings.</summary>
    static void Settings(string json)
    {
        UseSettings(json.Replace('\'', '"'));
    }

    static int Coins()
    {
        return InventoryManager.GetConsumableCount(InventoryManager.ComsumableType.Coins);
    }

    static void RunAds()
    {
        System.Collections.IEnumerator run = InterstitialHandler.Instance.RunAds();
        while (run.MoveNext()) EngineHost.Frame();
    }

    [Fact]
    public void AdsWaitForEnoughLaunchesAndTimeAndOnlyASuccessfulAdRestartsTheWait()
    {
        Start();
        Settings("{ 'GameOverAdOrder': ['AndroidAds'], 'InterstitialSettings': { 'launchesBeforeAds': 1, 'timeBetweenAds': 5 } }");
        EngineHost.Seconds(4);
        Assert.False(InterstitialHandler.Instance.ShouldShowAds());

        FLIPCallbacks.RaiseResumeLaunchDetected();
        EngineHost.Seconds(2);
        Assert.True(InterstitialHandler.Instance.ShouldShowAds());

        Restart();
        Assert.False(InterstitialHandler.Instance.ShouldShowAds());
        EngineHost.Seconds(6);
        Assert.True(InterstitialHandler.Instance.ShouldShowAds());

        RunAds();
        Assert.True(InterstitialHandler.Instance.ShouldShowAds());
        ChartBoostAndroid.Cached = true;
        RunAds();
        Assert.False(InterstitialHandler.Instance.ShouldShowAds());
    }

    [Fact]
    public void AdsAreHeldBackWhenDisabledWithoutANetworkOrOnceNoAdsIsBought()
    {
        Start();
        Settings("{ 'InterstitialSettings': { 'launchesBeforeAds': 0, 'timeBetweenAds': 0 } }");
        Assert.True(InterstitialHandler.Instance.ShouldShowAds());

        Application.internetReachability = NetworkReachability.NotReachable;
        Assert.False(InterstitialHandler.Instance.ShouldShowAds());
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        Settings("{ 'InterstitialSettings': { 'enabled': false, 'launchesBeforeAds': 0, 'timeBetweenAds': 0 } }");
        Assert.False(InterstitialHandler.Instance.ShouldShowAds());

        Settings("{ 'InterstitialSettings': { 'launchesBeforeAds': 0, 'timeBetweenAds': 0 } }");
        InventoryManager.instance.PurchaseItem(StoreManager.instance.GetItem("noads"), InventoryManager.PurchaseType.RealMoney);
        Assert.False(InterstitialHandler.Instance.ShouldShowAds());
    }

    [Fact]
    public void TheRunnerSkipsProvidersThatCannotRunStopsAtTheFirstSuccessAndFailsWhenNoneSucceeds()
    {
        ChartBoostAndroid.NetworkHasAd = true;
        AppLovin.InterstitialPreloaded = true;
        Start();
        GameOverAdRunner runner = Find<GameOverAdRunner>("GameOverAdRunner");
        Settings("{ 'GameOverAdOrder': ['Editor', 'AndroidAds', 'AppLovin'] }");
        runner.Run();
        Assert.Equal(AdStatus.Success, runner.LastResult);
        Assert.Equal(new[] { "GameOverAd Network=NativeAndroidAdProvider", "Saw Advertisement Ad Network=AndroidAds" }, StatsTracking.Committed);
        Assert.True(AppLovin.InterstitialPreloaded);

        Settings("{ 'GameOverAdOrder': ['AndroidAds', 'Unknown'] }");
        runner.Run();
        Assert.Equal(AdStatus.Failed, runner.LastResult);
        Assert.False(runner.Running);
    }

    [Fact]
    public void AChartboostInterstitialThatFailedToLoadIsAskedForAgainWhenTheRunnerMissesIt()
    {
        Start();
        GameOverAdRunner runner = Find<GameOverAdRunner>("GameOverAdRunner");
        Settings("{ 'GameOverAdOrder': ['AndroidAds'] }");
        ChartBoostAndroid.NetworkHasAd = true;
        runner.Run();
        Assert.Equal(AdStatus.Failed, runner.LastResult);
        runner.Run();
        Assert.Equal(AdStatus.Success, runner.LastResult);
    }

    [Fact]
    public void AnAppLovinInterstitialHoldsTheRunnerUntilItIsClosed()
    {
        AppLovin.InterstitialPreloaded = true;
        Start();
        GameOverAdRunner runner = Find<GameOverAdRunner>("GameOverAdRunner");
        runner.Run();
        EngineHost.Seconds(5);
        Assert.True(runner.Running);

        AppLovin.InterstitialShowing = false;
        EngineHost.Frames(2);
        Assert.Equal(AdStatus.Success, runner.LastResult);
        Assert.Contains("Saw Advertisement Ad Network=AppLovin", StatsTracking.Committed);
    }

    [Fact]
    public void ACompletedRewardedViewCreditsItsCoinsAndAFailedOrZeroOneDoesNot()
    {
        AdColony.VideoReady = true;
        AdColony.ViewCompletes = true;
        AdColony.RewardAmount = 30;
        Start();
        OfferwallDialog dialog = Find<OfferwallDialog>("OfferwallDialog");
        dialog.Show();
        Send("OfferwallDialog", "VideoClicked");
        Assert.Equal(30, Coins());
        Assert.Equal("You have received 30 bucks!", Dialog.Instance.messageLabel.text);

        AdColony.ViewCompletes = false;
        Send("OfferwallDialog", "VideoClicked");
        AdColony.ViewCompletes = true;
        AdColony.RewardAmount = 0;
        Send("OfferwallDialog", "VideoClicked");
        Assert.Equal(30, Coins());

        AdColony.VideoReady = false;
        dialog.Show();
        Assert.False(dialog.videoButton.activeSelf);
        Assert.True(dialog.offerButton.activeSelf);
    }

    [Fact]
    public void TheOfferwallBalanceIsCreditedOnceAndARefusedConsumeLeavesCoinsAlone()
    {
        Start();
        CurrencyManager.Balance = 120;
        Send("OfferwallDialog", "CloseClicked");
        Assert.Equal(120, Coins());
        Assert.Equal(0, CurrencyManager.Balance);
        Assert.Equal("Free Cash", Dialog.Instance.titleLabel.text);

        Send("MultiWallAndroid", "BalanceCallback");
        Send("OfferwallDialog", "CloseClicked");
        Assert.Equal(120, Coins());
    }

    [Fact]
    public void TheWallOpensInTheSettingsOrderOfKnownWallsOrTheDefaultWhenEmpty()
    {
        Start();
        Settings("{ 'offerWallOrder': ['aarki', 'unknown', 'tapjoy'], 'AndroidAds': { 'FlurryOfferRewardFree': 100 } }");
        Send("OfferwallDialog", "OfferClicked");
        Assert.Equal("aarki,tapjoy", WallManager.OpenedOrder);
        Assert.Equal("100", WallManager.OpenedFreeAmount);

        Settings("{ 'offerWallOrder': ['unknown'] }");
        Assert.False(MultiWallAndroid.instance.HasOffers());

        Settings("{ 'offerWallOrder': [] }");
        Send("OfferwallDialog", "OfferClicked");
        Assert.Equal("flurry,tapjoy,sponsorpay,aarki", WallManager.OpenedOrder);
    }

    [Fact]
    public void TheAmazonSceneHasNoOfferButtonsAndNoAdColonyAndConnectsTapjoyAndALevelLoadStartsNoGoogleWall()
    {
        Start("Amazon");
        CurrencyManager.Balance = 50;
        Send("MultiWallAndroid", "OnLevelWasLoaded");
        EngineHost.Seconds(1f);
        Assert.Equal(50, CurrencyManager.Balance);
        Assert.Null(GameObject.Find("AdColony"));
        Assert.Null(GameObject.Find("OfferwallButton"));
        OfferwallDialog dialog = Find<OfferwallDialog>("OfferwallDialog");
        dialog.Show();
        Assert.False(dialog.offerButton.activeSelf);
        Assert.NotNull(TapjoyPlugin.ConnectedAppId);
    }

    [Fact]
    public void OnAndroidTheDeviceMakerAndModelComeFromTheJavaSide()
    {
        Build.MANUFACTURER = "Maker";
        Build.MODEL = "Model 7";
        Assert.Equal("Maker", BuildAndroid.MANUFACTURER);
        Assert.Equal("Model 7", BuildAndroid.MODEL);
    }
}

#if UNITY_IPHONE
/// <summary>
/// The iOS flavour's game-over ads: NativeiOSAdProvider runs the interstitial library's chain from the settings.
/// </summary>
public class IOSAdsTests : GameTest
{
    [Fact]
    public void TheRunnerShowsAnAdThroughTheLibrarysFirstEnabledNetworkThatHasOne()
    {
        InterstitialManager.Instance = new InterstitialManager();
        InterstitialManager.NetworksWithAd = new List<string> { "chartboost", "applovin" };
        InterstitialManager.Shown.Clear();
        Start();
        Find<NativeiOSAdProvider>("NativeiOSAdProvider").DisableAllBut(new List<string> { "applovin" });
        GameOverAdRunner runner = Find<GameOverAdRunner>("GameOverAdRunner");
        runner.Run();

        Assert.Equal(AdStatus.Success, runner.LastResult);
        Assert.Equal(new[] { "applovin" }, InterstitialManager.Shown);
        Assert.Contains("Saw Advertisement Ad Network=NativeAds", StatsTracking.Committed);
    }
}
#endif
