/*
 * Checks the inventory, in-game store purchases, real-money purchases, the price label and web
 * pictures through the running scene. In-game purchases go through StoreManager and are read back
 * from inventory counts and the analytics spend list. Real-money purchases go through the billing
 * store, whose paid list and held prices the tests set. Picture tests run a local HTTP server that
 * counts requests, so caching and retries show in the hit count.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using Kind = InventoryManager.ComsumableType;

/// <summary>
/// The inventory, the store's rules, real-money purchases, the price label and web pictures, through the scene.
/// </summary>
public class StoreTests : GameTest
{
    // A 1x1 PNG.
    static readonly byte[] Png = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

    /// <summary>
    /// Set only by Serve, so it stays null in tests that serve nothing.
    /// </summary>
    HttpListener server;
    /// <summary>
    /// Incremented with Interlocked because the server loop runs on a thread-pool task, not the
    /// test thread.
    /// </summary>
    int hits;

    public StoreTests()
    {
        BillingStore.Reset();
        FLIPAnalytics.Reset();
    }

    public override void Dispose()
    {
        base.Dispose();
        // Closing the listener makes the pending GetContextAsync fail, which ends the server loop.
        if (server != null) server.Close();
    }

    static int Count(Kind kind)
    {
        return InventoryManager.GetConsumableCount(kind);
    }

    static void Give(int coins, int bucks)
    {
        InventoryManager.instance.AddItemCount(Kind.Coins, coins, InventoryManager.TransactionType.Earned);
        InventoryManager.instance.AddItemCount(Kind.Bucks, bucks, InventoryManager.TransactionType.Earned);
    }

    static StoreItem Buy(string productKey)
    {
        StoreItem item = StoreManager.instance.GetItem(productKey);
        StoreManager.instance.purchaseItem(item, InventoryManager.PurchaseType.InGameCurrency);
        return item;
    }

    /// <summary>Each spend reported to analytics as "item spentCoins/spentBucks totalCoins/totalBucks".</summary>
    static List<string> SpendReports()
    {
        // A 300-coin buy that leaves 200 coins and 30 bucks reads "red_hat 300/0 200/30".
        Func<FLIPCurrencyValues, string> amounts = v => v.AmountAtIndex(0) + "/" + v.AmountAtIndex(1);
        return FLIPAnalytics.Spent.ConvertAll(s => s.item + " " + amounts(s.spent) + " " + amounts(s.total));
    }

    /// <summary>Serves the PNG on a loopback URL, answering 404 to the first failures requests.</summary>
    string Serve(int failures)
    {
        // Binding port 0 gets a free port from the system. The probe is then stopped so the
        // HttpListener can take that port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string prefix = "http://localhost:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        server = new HttpListener();
        server.Prefixes.Add(prefix);
        server.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                HttpListenerContext context = await server.GetContextAsync();
                // The first failures requests get a 404 with no body, and later ones get the PNG.
                // With Serve(1), hit 1 fails and hit 2 succeeds.
                if (Interlocked.Increment(ref hits) <= failures) context.Response.StatusCode = 404;
                else context.Response.OutputStream.Write(Png);
                context.Response.Close();
            }
        });
        return prefix + "pic.png";
    }

    [Fact]
    public void InventoryStartsFromFirstRunAmountsAddsSpendsAndKeepsCountsOverARestart()
    {
        Start();
        Assert.Equal(new[] { GameConstants.START_COINS_AMOUNT, 0, GameConstants.START_TNT_AMOUNT, GameConstants.START_CATNIP_AMOUNT },
            new[] { Count(Kind.Coins), Count(Kind.Bucks), Count(Kind.TNT), Count(Kind.Catnip) });

        Give(500, 7);
        // Spending is an add with a negative count.
        InventoryManager.instance.AddItemCount(Kind.TNT, -40, InventoryManager.TransactionType.Spent);
        Restart();

        Assert.Equal(new[] { GameConstants.START_COINS_AMOUNT + 500, 7, GameConstants.START_TNT_AMOUNT - 40 },
            new[] { Count(Kind.Coins), Count(Kind.Bucks), Count(Kind.TNT) });
    }

    [Fact]
    public void ConsumablesAndUpgradesAreNeverOwnedOtherItemsAreOnceBought()
    {
        Start();
        Give(1000, 100);
        // Consumable packs and upgrades stay purchasable after buying, while the hat and the level
        // pack become owned and can't be bought again.
        foreach (string key in new[] { "tnt_pack", "wrench", "red_hat", "level_pack" })
        {
            Assert.False(StoreManager.instance.isOwned(StoreManager.instance.GetItem(key)));
            StoreItem item = Buy(key);
            bool owned = key == "red_hat" || key == "level_pack";
            Assert.Equal(owned, StoreManager.instance.isOwned(item));
            Assert.Equal(!owned, StoreManager.instance.canPurchase(item));
        }
    }

    [Fact]
    public void APurchaseTakesItsPriceInItsCurrencyAndReportsTheSpendAndBalance()
    {
        Start();
        // Tops coins up to exactly 500, whatever the start amount. red_hat then takes 300 coins
        // (500 to 200), and catnip_pack takes 5 bucks (30 to 25) and adds 3 catnip.
        Give(500 - GameConstants.START_COINS_AMOUNT, 30);
        Buy("red_hat");
        Buy("catnip_pack");

        Assert.Equal(new[] { 200, 25, GameConstants.START_CATNIP_AMOUNT + 3 },
            new[] { Count(Kind.Coins), Count(Kind.Bucks), Count(Kind.Catnip) });
        Assert.Equal(new[] { "red_hat 300/0 200/30", "catnip_pack 0/5 200/25" }, SpendReports());
    }

    [Fact]
    public void AnUpgradeReportsItsLevelAndCostsTheNextLevelsPrice()
    {
        Start();
        Give(500 - GameConstants.START_COINS_AMOUNT, 0);
        Buy("wrench");
        Buy("wrench");

        // Wrench level 1 costs 50 and level 2 costs 100, so 500 − 50 − 100 = 350.
        Assert.Equal(350, Count(Kind.Coins));
        Assert.Equal(new[] { "wrench_1 50/0 450/0", "wrench_2 100/0 350/0" }, SpendReports());

        Give(0, 10);
        UpgradeItem scope = (UpgradeItem)Buy("scope");
        Buy("scope");
        Buy("scope");
        // Three scope buys, paid from the 10 bucks given, leave it at level 4.
        Assert.Equal(4, scope.GetCurrentUpdateLevel());
        // The fifth report is the third scope buy, which costs 4 bucks and leaves none.
        Assert.Equal(new[] { "scope_3 0/4 350/0" }, SpendReports().GetRange(4, 1));
    }

    [Fact]
    public void ARealMoneyProductReachesTheInventoryOnlyWhenPaid()
    {
        Start();
        List<bool> answers = new List<bool>();
        // Unpaid, billing answers false and noads stays unbought. Once paid, both products answer
        // true, noads is recorded and coins_pack adds 1000 coins.
        InAppPurchase.instance.Purchase("noads", answers.Add);
        Assert.False(InventoryManager.instance.IsNoAdsPurchased());

        BillingStore.PaidProducts.AddRange(new[] { "noads", "coins_pack" });
        InAppPurchase.instance.Purchase("noads", answers.Add);
        InAppPurchase.instance.Purchase("coins_pack", answers.Add);

        Assert.Equal(new[] { false, true, true }, answers);
        Assert.True(InventoryManager.instance.IsNoAdsPurchased());
        Assert.Equal(GameConstants.START_COINS_AMOUNT + 1000, Count(Kind.Coins));
    }

    [Fact]
    public void ThePriceLabelShowsDotsThenThePriceAndStartsOverOnANewIdentifier()
    {
        BillingStore.Prices["noads"] = "$1.99";
        BillingStore.Prices["coins_pack"] = "$0.99";
        // Held prices keep the label waiting until ReleasePrices.
        BillingStore.HoldPrices = true;
        Start();
        UILabel label = Find<UILabel>("PriceLabel");
        foreach (string productId in BillingStore.Prices.Keys)
        {
            // Setting a new identifier must put the label back to dots, even after a price was
            // shown.
            Find<InAppPriceDisplay>("PriceLabel").ProductIdentifier = productId;
            EngineHost.Seconds(1f);
            Assert.Matches("^\\.+$", label.text);

            BillingStore.ReleasePrices();
            EngineHost.Frame();
            Assert.Equal(BillingStore.Prices[productId], label.text);
        }
    }

    [Fact]
    public void TwoRequestsForOnePictureDownloadOnceAndACachedPictureShowsAtOnce()
    {
        Start();
        string url = Serve(0);
        GameObject other = new GameObject("OtherPicture");
        UITexture otherTexture = other.AddComponent<UITexture>();
        // Two helpers ask for the same URL before any frame runs. One hit, with both textures 1
        // pixel wide, shows that the second request shared the first download.
        other.AddComponent<UITextureHelper>().LoadImageFromWeb(url);
        UITextureHelper helper = Find<UITextureHelper>("Picture");
        helper.LoadImageFromWeb(url);
        EngineHost.Frames(2);
        Assert.Equal(1, hits);
        Assert.Equal(new[] { 1, 1 }, new[] { Find<UITexture>("Picture").mainTexture.width, otherTexture.mainTexture.width });

        // Loading null clears the texture. Reloading the URL then shows the cached picture within
        // the same call, with no new hit.
        helper.LoadImageFromWeb(null);
        Assert.Null(Find<UITexture>("Picture").mainTexture);
        helper.LoadImageFromWeb(url);
        Assert.Equal(1, Find<UITexture>("Picture").mainTexture.width);
        Assert.Equal(1, hits);
    }

    [Fact]
    public void AFailedDownloadIsNotCachedAndIsRetriedOnTheNextRequest()
    {
        Start();
        string url = Serve(1);
        UITextureHelper helper = Find<UITextureHelper>("Picture");
        helper.LoadImageFromWeb(url);
        EngineHost.Frames(2);
        // The first request gets a 404 and leaves no texture.
        Assert.Null(Find<UITexture>("Picture").mainTexture);

        helper.LoadImageFromWeb(url);
        EngineHost.Frames(2);
        // The second request fetches again, making 2 hits, so the failure was not cached.
        Assert.Equal(2, hits);
        Assert.Equal(1, Find<UITexture>("Picture").mainTexture.width);

        helper.LoadImageFromResources("gui_sprite_defaultportrait");
        Texture portrait = Find<UITexture>("Picture").mainTexture;
        // A picture loaded from resources replaces the web one; the default portrait is 4 by 4.
        Assert.Equal(new object[] { "gui_sprite_defaultportrait", 4, 4 }, new object[] { portrait.name, portrait.width, portrait.height });
    }
}
