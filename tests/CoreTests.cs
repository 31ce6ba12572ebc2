/*
 * Builds the scene through GameTest and checks tip rotation, remote settings lookup by path, and
 * the Ok and Yes/No dialog flows. Each test starts on a fresh prefs folder. It then changes state
 * through UseSettings, KeychainPrefs or a Send and reads the results back from the singletons.
 * Because the tip index is kept in prefs, it carries over a Restart on the same folder.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The core classes in the scene: tips, remote settings and the dialog.
/// </summary>
public class CoreTests : GameTest
{
    const string FirstTip = "Keep Bears off the truck or they'll do damage!";
    const string SecondTip = "Destroy Bear trucks for massive coins bonuses!";
    const string ThirdTip = "Take Down Bears with the Carts for loot!";
    const string DoubleCoinTip = "Never enough coins? Buy the double coin upgrade and never run out again!";
    const string TipAfterDoubleCoin = "Take down a Big Teddy for a Ruby!";
    /// <summary>
    /// The Theory stores this index before asking for the next tip, and the tip that follows it
    /// differs by platform.
    /// </summary>
    const int LastTipIndex = 33;

    [Fact]
    public void AFreshInstallShowsTheTipsInOrderFromTheFirstAndARestartContinues()
    {
        // Start puts the first tip on the loading label, and GetNextTip moves the stored index on
        // by one. So after the restart on the same prefs folder the label shows the third tip, not
        // the second.
        Start();
        Assert.Equal(FirstTip, LoadingScript.GetInstance.tipLabel.text);
        Assert.Equal(SecondTip, TipsManager.GetNextTip());

        Restart();
        Assert.Equal(ThirdTip, LoadingScript.GetInstance.tipLabel.text);
    }

    [Theory]
    [InlineData("Amazon", DoubleCoinTip)]
    [InlineData("Google", TipAfterDoubleCoin)]
    public void AfterTheLastTipItWrapsToEntryNineWhichGoogleStepsOver(string platform, string expected)
    {
        Start(platform);
        // Writes the index straight into the keychain prefs, so the next call acts as if the last
        // tip had just been shown.
        KeychainPrefs.SetInt("TipsCurrentIndex", LastTipIndex);
        Assert.Equal(expected, TipsManager.GetNextTip());
    }

    [Fact]
    public void ATipsListInTheSettingsReplacesTheBuiltInOneAndAShortOneWrapsToItsFirstEntry()
    {
        Start();
        // The stored index is still on the first tip from Start, so the settings list is read from
        // its second entry onward, and the third call wraps back to first.
        UseSettings("{ \"Tips\": [\"first\", \"second\", \"third\"] }");
        Assert.Equal("second", TipsManager.GetNextTip());
        Assert.Equal("third", TipsManager.GetNextTip());
        Assert.Equal("first", TipsManager.GetNextTip());

        // Start defaults to Google, which the Theory above shows stepping over the double coin
        // tip. So after first the only other entry is passed and the list wraps back to first.
        UseSettings("{ \"Tips\": [\"first\", \"" + DoubleCoinTip + "\"] }");
        Assert.Equal("first", TipsManager.GetNextTip());
    }

    [Fact]
    public void SettingsAreReadByPathAndAMissingPathOrAWrongTypeGivesTheDefault()
    {
        Start();
        FetchSettings settings = FetchSettings.GetInstance;
        // With the default URL the built-in order comes back. Once a test document replaces the
        // settings, the same path is missing and gives the null default.
        Assert.Equal(new List<string> { "AppLovin", "AndroidAds", "NativeAds", "Editor" }, settings.GetListSetting<string>(null, "GameOverAdOrder"));

        UseSettings("{ \"outer\": { \"number\": 5, \"text\": \"five\", \"list\": [1, 2] } }");
        Assert.Equal(5, settings.GetSetting<int>(0, "outer", "number"));
        Assert.Equal(new List<int> { 1, 2 }, settings.GetListSetting<int>(null, "outer", "list"));
        Assert.Equal(7, settings.GetSetting<int>(7, "outer", "missing"));
        // A path that goes on below a number, and a path that lands on a string when an int is
        // asked for, both fall back to the default 7.
        Assert.Equal(7, settings.GetSetting<int>(7, "outer", "number", "deeper"));
        Assert.Equal(7, settings.GetSetting<int>(7, "outer", "text"));
        // An object read as a list gives the default, here null.
        Assert.Null(settings.GetListSetting<int>(null, "outer"));
        Assert.Null(settings.GetListSetting<string>(null, "GameOverAdOrder"));
    }

    [Fact]
    public void NestedObjectsComeOutAsDictionariesAndNestedArraysAsLists()
    {
        Start();
        UseSettings("{ \"outer\": { \"inner\": { \"on\": true }, \"list\": [1, \"two\", [3]] } }");
        Dictionary<string, object> outer = FetchSettings.GetInstance.GetSetting<Dictionary<string, object>>(null, "outer");
        Assert.Equal(true, Assert.IsType<Dictionary<string, object>>(outer["inner"])["on"]);
        List<object> list = Assert.IsType<List<object>>(outer["list"]);
        // JSON numbers come out as long, so the expected values must be 1L and 3L to compare
        // equal.
        Assert.Equal(new object[] { 1L, "two", new List<object> { 3L } }, list);
    }

    [Fact]
    public void AFetchRaisesSettingsChangedEventAndABrokenDocumentKeepsTheSettings()
    {
        Start();
        int raised = 0;
        Action count = () => raised++;
        // Only the valid document raises the event. The broken one is dropped, and the 5 from the
        // first fetch stays readable.
        FetchSettings.SettingsChangedEvent += count;

        UseSettings("{ \"number\": 5 }");
        UseSettings("not json");
        FetchSettings.SettingsChangedEvent -= count;

        Assert.Equal(1, raised);
        Assert.Equal(5, FetchSettings.GetInstance.GetSetting<int>(0, "number"));
    }

    [Theory]
    [InlineData("YesClicked", "yes")]
    [InlineData("NoClicked", "no")]
    public void YesAndNoTapsRunTheirCallbackAndCloseTheDialog(string tap, string expected)
    {
        Start();
        string ran = null;
        Dialog.Instance.ShowYesNo("Title", "Message", "Yes", "No", () => ran = "yes", () => ran = "no");
        Assert.True(Dialog.Instance.IsShowing);

        // Send runs one second of frames after the tap, so the callback has run and the dialog has
        // closed before the asserts.
        Send("Dialog", tap);
        Assert.Equal(expected, ran);
        Assert.False(Dialog.Instance.IsShowing);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void CloseFirstClosesBeforeTheCallbackAndADialogTheCallbackShowsStays(bool closeFirst)
    {
        Start();
        bool showingInCallback = false;
        // The callback records whether the first dialog is still open and then shows a second one.
        // With closeFirst true the dialog closes before the callback, so it sees false. Either way
        // the second dialog stays showing.
        Dialog.Instance.ShowOk("First", "Message", "Ok", () =>
        {
            showingInCallback = Dialog.Instance.IsShowing;
            Dialog.Instance.ShowOk("Second", "Message", "Ok", null);
        }, closeFirst);

        Send("Dialog", "OkClicked");
        Assert.Equal(!closeFirst, showingInCallback);
        Assert.True(Dialog.Instance.IsShowing);
        Assert.Equal("Second", Dialog.Instance.titleLabel.text);
    }
}
