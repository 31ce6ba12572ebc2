/*
 * Gathers shared settings: platform names, starting consumable amounts, per-platform analytics
 * keys, social-sharing keys, text and links, and a platform property. FLURRY_KEY compares that
 * platform with each platform name in turn and returns the matching key.
 */
using UnityEngine;

public static class GameConstants
{
    public const string PLATFORM_IOS = "iOS";
    public const string PLATFORM_GOOGLE = "Google";
    public const string PLATFORM_AMAZON = "Amazon";

    public const string bucketFolder = "KittenAssassin";
    public const string versionNumber = "1.0";

    public const int START_COINS_AMOUNT = 0;
    public const int START_TNT_AMOUNT = 100;
    public const int START_CATNIP_AMOUNT = 1;

    public static string FLURRY_KEY()
    {
        // Any platform other than the three names, including a misspelt one, falls through to an
        // error log and a null key, which callers must handle.
        if (app_platform == PLATFORM_IOS)
        {
            return "YOUR_FLURRY_KEY_IOS";
        }
        if (app_platform == PLATFORM_GOOGLE)
        {
            return "YOUR_FLURRY_KEY_GOOGLE";
        }
        if (app_platform == PLATFORM_AMAZON)
        {
            return "YOUR_FLURRY_KEY_AMAZON";
        }
        Debug.LogError("WARNING!!! NO FLURRY KEY SPECIFIED!");
        return null;
    }

    public const bool GOOGLE_STORE_IS_SANDBOXED = false;

    // Google Public Key 
    public static string googlePublicKey =
@"YOUR_GOOGLE_PUBLIC_KEY";

    // FLIP enabled Google Public Key
    public static string googlePublicKey2 =
@"YOUR_FLIP_GOOGLE_PUBLIC_KEY";

    // Keys and Secrets
    public static string TWITTER_KEY = "YOUR_TWITTER_KEY";
    public static string TWITTER_SECRET = "YOUR_TWITTER_SECRET";
    public static string EVER_FB_CONNECT_PARAM = "EverFbConnected";
    public static string FB_KEY = "YOUR_FB_APP_ID"; //FB connect key
    public static string FB_SECRET = "YOUR_FB_APP_SECRET"; //FB connect secret
    public static string KITTEN_SHARE_MESSAGE = "Come help Kitten Assassin sharp shoot his way to toppling the evil nation of Dogma!";
    public static string KITTEN_ASSASSIN_URL = "http://kittenassassin.example/share";
    public static string KITTEN_ASSASSIN_FB_URL = "http://kittenassassin.example/share";
    public static string KITTEN_ASSASSIN_TW_URL = "https://kittenassassin.example/twitter";
    public static string KITTEN_ASSASSIN_FB_ICON_URL = "http://kittenassassin.example/KittenAssassins_Icon.png";

    // Debugging
    public static bool VERBOSE_DEBUGGING
    {
        // Returns true on every call; nothing switches it off.
        get
        {
            return true;
        }
    }
    /// <summary>
    /// Reads through to GamePlatform on each access, so a run-time change to that static is seen
    /// here at once, and FLURRY_KEY follows it.
    /// </summary>
    public static string app_platform
    {
        get
        {
            return GamePlatform.app_platform;
        }
    }
}
