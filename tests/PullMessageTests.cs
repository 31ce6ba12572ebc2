/*
 * Runs the startup pull-message flow against static messaging, analytics and billing bindings. The
 * tests check what each action string does to the inventory, what outcome is reported back, and
 * when the loading screen closes. The constructor resets the three bindings, and each test sets
 * what they will return before Start builds the scene. The order matters: setup comes first, then
 * Start, then frames.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Pull messages and their actions, restored purchases and the loading screen, through the scene.
/// </summary>
public class PullMessageTests : GameTest
{
    public PullMessageTests()
    {
        FLIPUnityBinding.Reset();
        FLIPAnalyticsBinding.Reset();
        BillingStore.Reset();
    }

    static int Count(InventoryManager.ComsumableType type)
    {
        return InventoryManager.GetConsumableCount(type);
    }

    /// <summary>
    /// The loading screen counts as open while its game object is active.
    /// </summary>
    static bool LoadingOpen()
    {
        return LoadingScript.GetInstance.gameObject.activeSelf;
    }

    /// <summary>Builds the scene with a message waiting, returns the coins and bucks before it runs, then runs it.</summary>
    (int coins, int bucks) RunMessage(string action)
    {
        FLIPUnityBinding.WaitingMessage = "A gift for you";
        FLIPUnityBinding.WaitingAction = action;
        // Zero frames lets the counts below be read before the message's action can run. The five
        // frames after that let the pull run show the message and apply its action.
        Start(frames: 0);
        (int, int) before = (Count(InventoryManager.ComsumableType.Coins), Count(InventoryManager.ComsumableType.Bucks));
        EngineHost.Frames(5);
        return before;
    }

    /// <summary>
    /// Only well-formed actions change counts: coins:500 adds 500 coins and consumable:Bucks,10
    /// adds 10 bucks. A non-numeric amount, a missing count, an unknown consumable or an unknown
    /// verb changes nothing, yet each case still shows the message and reports one success.
    /// </summary>
    [Theory]
    [InlineData("coins:500", 500, 0)]
    [InlineData("consumable:Bucks,10", 0, 10)]
    [InlineData("coins:lots", 0, 0)]
    [InlineData("consumable:Bucks", 0, 0)]
    [InlineData("consumable:Gold,5", 0, 0)]
    [InlineData("consumable:Bucks,ten", 0, 0)]
    [InlineData("teleport:1", 0, 0)]
    public void WaitingMessageIsShownAndItsActionRunAndReportedAtOnce(string action, int coins, int bucks)
    {
        (int coins, int bucks) before = RunMessage(action);

        Assert.Equal(new[] { "A gift for you" }, FLIPUnityBinding.ShownMessages);
        Assert.Equal(before.coins + coins, Count(InventoryManager.ComsumableType.Coins));
        Assert.Equal(before.bucks + bucks, Count(InventoryManager.ComsumableType.Bucks));
        Assert.Equal(new[] { true }, FLIPUnityBinding.ReportedOutcomes);
        Assert.False(LoadingOpen());
    }

    /// <summary>
    /// inapp reports the purchase outcome once it ends; inapp_notrack reports success at once.
    /// </summary>
    [Theory]
    [InlineData("inapp:coins_pack", false, new[] { false })]
    [InlineData("inapp:coins_pack", true, new[] { true })]
    [InlineData("inapp_notrack:coins_pack", false, new[] { true })]
    public void InAppActionsBuyAndLetLoadingGoOn(string action, bool paid, bool[] reports)
    {
        // A paid product lets billing complete the purchase. Unpaid, inapp reports false and adds
        // nothing, while inapp_notrack reports true regardless.
        if (paid)
        {
            BillingStore.PaidProducts.Add("coins_pack");
        }

        (int coins, int bucks) before = RunMessage(action);

        Assert.Equal(reports, FLIPUnityBinding.ReportedOutcomes);
        // A paid coins_pack is worth 1000 coins.
        Assert.Equal(before.coins + (paid ? 1000 : 0), Count(InventoryManager.ComsumableType.Coins));
        // Whatever the purchase outcome, the loading screen is told to continue and then closes.
        Assert.True(LoadingScript.GetInstance.continueLoading);
        Assert.False(LoadingOpen());
    }

    [Fact]
    public void ClearWipesThePrefsAndQuits()
    {
        FLIPUnityBinding.WaitingMessage = "Start over";
        FLIPUnityBinding.WaitingAction = "clear";
        Start(frames: 0);
        int startCoins = Count(InventoryManager.ComsumableType.Coins);
        // These 50 coins are added after startup but before the clear action runs. Getting back to
        // startCoins afterwards shows the saved prefs were wiped, not just spent.
        InventoryManager.instance.AddItemCount(InventoryManager.ComsumableType.Coins, 50, InventoryManager.TransactionType.Earned);

        EngineHost.Frames(5);

        Assert.True(Application.HasQuit);
        Assert.True(FLIPAnalyticsBinding.Cleared);
        Assert.Equal(startCoins, Count(InventoryManager.ComsumableType.Coins));
        // Prefs unrelated to the inventory, such as the tips index, must be gone too.
        Assert.False(PlayerPrefs.HasKey("TipsCurrentIndex"));
    }

    /// <summary>
    /// Without a message the screen closes at once; a silent service holds it 5 s, or until
    /// continueLoading is set.
    /// </summary>
    [Theory]
    [InlineData(false, 0f, 0f, 0.1f)]
    [InlineData(true, 0f, 5f, 5.25f)]
    [InlineData(true, 1f, 1f, 1.1f)]
    public void WithoutAMessageTheLoadingScreenShowsATipAndGoesOn(bool silent, float skipAt, float closesFrom, float closesBy)
    {
        // Rows: with a responsive service the screen closes by 0.1 s. A silent one holds it until
        // 5 s and closes by 5.25 s. A silent one skipped at 1 s closes between 1 and 1.1 s.
        FLIPUnityBinding.Silent = silent;
        Start(frames: 0);
        if (skipAt > 0f)
        {
            EngineHost.Seconds(skipAt);
            LoadingScript.GetInstance.continueLoading = true;
        }

        // Steps one frame at a time until the screen closes. The 10 s cap makes a screen that
        // never closes fail the range check instead of looping forever.
        while (LoadingOpen() && Time.time < 10f)
        {
            EngineHost.Frame();
        }

        Assert.InRange(Time.time, closesFrom, closesBy + 0.01f);
        // Even when the screen closes at once, a tip must have been put on the label.
        Assert.False(string.IsNullOrEmpty(LoadingScript.GetInstance.tipLabel.text));
        Assert.Empty(FLIPUnityBinding.ShownMessages);
    }

    [Fact]
    public void AMessageWaitingAfterAResumeIsShownByTheNextPullRunAtOnce()
    {
        Start();
        FLIPUnityBinding.WaitingMessage = "Welcome back";
        // The message appears only after startup. After the resume event, pull messaging must be
        // runnable again, and one frame of the coroutine must show the new message.
        FLIPCallbacks.RaiseResumeLaunchDetected();

        Assert.True(FLIPHandler.Instance.CanRunPullMessaging());
        FLIPHandler.Instance.StartCoroutine(FLIPHandler.Instance.RunPullMessaging());
        EngineHost.Frame();

        Assert.Equal(new[] { "Welcome back" }, FLIPUnityBinding.ShownMessages);
    }

    [Theory]
    [InlineData(100, 5, "Your previous purchase of 100 coins, 5 rubies has been restored.")]
    [InlineData(100, 0, "Your previous purchase of 100 coins has been restored.")]
    [InlineData(0, 5, "Your previous purchase of 5 rubies has been restored.")]
    public void RestoredPurchasesReachInventoryAnalyticsAndTheDialog(int common, int rare, string message)
    {
        Start();
        int coins = Count(InventoryManager.ComsumableType.Coins);
        int bucks = Count(InventoryManager.ComsumableType.Bucks);
        // The restorable amounts are set after the first start, so only the restart picks them up.
        FLIPUnityBinding.RestorableCommon = common;
        FLIPUnityBinding.RestorableRare = rare;

        Restart();

        // With 100 and 5, coins rise by 100 and bucks by 5. Analytics records 100 and 5 as
        // purchased, with totals equal to the new balances, and the dialog names both amounts. A
        // zero amount is left out of the sentence.
        Assert.Equal(coins + common, Count(InventoryManager.ComsumableType.Coins));
        Assert.Equal(bucks + rare, Count(InventoryManager.ComsumableType.Bucks));
        // Analytics currency values are indexed by each currency's CurrencyType value.
        Assert.Equal(common, FLIPAnalyticsBinding.Purchased.AmountAtIndex((int)InventoryManager.CurrencyType.Coins));
        Assert.Equal(rare, FLIPAnalyticsBinding.Purchased.AmountAtIndex((int)InventoryManager.CurrencyType.Bucks));
        Assert.Equal(coins + common, FLIPAnalyticsBinding.TotalCurrency.AmountAtIndex((int)InventoryManager.CurrencyType.Coins));
        Assert.Equal(bucks + rare, FLIPAnalyticsBinding.TotalCurrency.AmountAtIndex((int)InventoryManager.CurrencyType.Bucks));
        Assert.True(Dialog.Instance.IsShowing);
        Assert.Equal(message, Dialog.Instance.messageLabel.text);
    }
}
