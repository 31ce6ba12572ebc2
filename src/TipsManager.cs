using System;
using System.Collections.Generic;


/// <summary>
/// Picks the loading-screen tip, walking a list that comes from remote settings and falls back to
/// the built-in list.
/// </summary>
public static class TipsManager
{
    const string CURRENT_INDEX_KEY = "TipsCurrentIndex";

    static List<string> DEFAULT_TIPS = new List<string> {

        "Keep Bears off the truck or they'll do damage!",
        "Destroy Bear trucks for massive coins bonuses!",
        "Take Down Bears with the Carts for loot!",
        "Collect gold to buy new weaponry!",
        "When bears get too close tap them to hit with the Mallet!",
        "The Tab on the bottom left lets you buy new weapon types!",
        "The tab on the bottom right lets you buy defensive weapons!",
        "Buy a heart to restore all your Health!",
        "Complete missions to gain experience!",
        DBL_COIN_TIP,
        "Take down a Big Teddy for a Ruby!",
        "Big Teddies hard to kill?  Try using an Uber Nuke!!",
        "Power Up your weapons by taking down bears!",
        "Falling bears can take out other bears!",
        "Complete missions to gain experience!",
        "Get More Bang for your buck with TNT!",
        "Bears wipe out over Hay bales!",
        "Fire spreads when bears touch!",
        "Aim for the head with wrenches for extreme damage!",
        "Level Up the wrench to throw it even faster!",
        "Level Up Grenades to increase their blast radius!",
        "Grenades have a smaller explosion but do tons of damage!",
        "Throw Molotovs at groups of bears for the most carnage!",
        "Uber Bomb Level Ups add an additional bomb!",
        "Uber Bombs blow up in the air... and rain down more bombs!",
        "Don't whiz on the Electric Fence...",
        "Use the Electric Fence to zap bears!",
        "Summon lightning with Thor's Hammer!",
        "A bullseye on a crate will give bonus weapons!",
        "Critical Hits take out bears instantly!",
        "Level up for big coin bonuses!",
        "Use Rubies to skip missions!",
        "Use Rubies to unlock new bears!",
        "Use Rubies to unlock new weapons!",
    };
    /// <summary>
    /// The first NUM_TUTORIAL_TIPS entries are tutorial tips; when the index wraps it lands on this
    /// index, so the tutorial tips show only once (a list no longer than them wraps to 0).
    /// </summary>
    const int NUM_TUTORIAL_TIPS = 9; // at top of list, don't count an extra one for coins
    const string DBL_COIN_TIP = "Never enough coins? Buy the double coin upgrade and never run out again!";

    public static string GetNextTip()
    {
        // Remote settings can replace the whole list, so its length and order may not match
        // NUM_TUTORIAL_TIPS.
        List<String> tips = GetTips();
        if (tips == null || tips.Count == 0)
        {
            return string.Empty;
        }

        // The saved index is the last tip shown, so it is incremented before use; it defaults to
        // -1, so the first run gives index 0.
        int currentTipIndex = KeychainPrefs.GetInt(CURRENT_INDEX_KEY, -1);
        ++currentTipIndex;

        // Finished the tutorial tips
        if (currentTipIndex >= NUM_TUTORIAL_TIPS - 1)
            KeychainPrefs.SetInt("TUTORIAL_DONE", 1);

        // Jump back to the first non tutorial tip.
        if (currentTipIndex < 0 || currentTipIndex >= tips.Count)
        {
            // A list no longer than the tutorial tips starts over from its first entry.
            currentTipIndex = tips.Count > NUM_TUTORIAL_TIPS ? NUM_TUTORIAL_TIPS : 0;
        }

        // The double-coin tip is skipped on Google by stepping one entry forward, to the first
        // entry when it is the last.
        if (tips[currentTipIndex] == DBL_COIN_TIP && GamePlatform.app_platform == GameConstants.PLATFORM_GOOGLE)
        {
            currentTipIndex = (currentTipIndex + 1) % tips.Count;
        }
        // Get the tip and save the index.
        string nextTip = tips[currentTipIndex];
        KeychainPrefs.SetInt(CURRENT_INDEX_KEY, currentTipIndex);

        return nextTip;

    }

    static List<string> GetTips()
    {
        FetchSettings inst = FetchSettings.GetInstance;

        // Fetch Remote Tips
        return inst.GetListSetting<string>(DEFAULT_TIPS, "Tips");
    }
}
