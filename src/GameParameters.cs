using System;
using System.Collections.Generic;

/// <summary>
/// Tuning values from the remote settings. Each is read from FetchSettings whenever it is asked
/// for, so a new fetch takes effect at once; the default applies while the settings lack it.
/// </summary>
public static class GameParameters
{
    /// <summary>
    /// AppLovin runs only when this is 1.
    /// </summary>
    public static double applovinEnabled
    {
        get { return FetchSettings.GetInstance.GetSetting<double>(1, "applovinEnabled"); }
    }

    /// <summary>
    /// Coins given for the first Facebook connect (the player's texts call them bucks).
    /// </summary>
    public static double bucksForConnect
    {
        get { return FetchSettings.GetInstance.GetSetting<double>(250, "bucksForConnect"); }
    }

    /// <summary>
    /// The Facebook connect reward is offered only when this is 1.
    /// </summary>
    public static double bucksForConnectEnabled
    {
        get { return FetchSettings.GetInstance.GetSetting<double>(1, "bucksForConnectEnabled"); }
    }

    /// <summary>
    /// The folder URL that a bear's image name is appended to for a Facebook post.
    /// </summary>
    public static string bearImgURLBase
    {
        get { return FetchSettings.GetInstance.GetSetting<string>("http://www.bears-game.example/bears/", "bearImgURLBase"); }
    }

    /// <summary>
    /// The offerwalls to offer, in order; .Value reads the setting, and is empty when it is missing.
    /// </summary>
    public static Lazy<List<string>> offerWallOrder
    {
        get { return new Lazy<List<string>>(() => FetchSettings.GetInstance.GetListSetting<string>(new List<string>(), "offerWallOrder")); }
    }

    /// <summary>
    /// Whether the earn-coins (offerwall) button is shown.
    /// </summary>
    public static bool ShowEarnCoins()
    {
        return FetchSettings.GetInstance.GetSetting<bool>(true, "showEarnCoins");
    }
}
