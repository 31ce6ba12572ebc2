// Stand-in for the game's Java offerwall plug-in (WallManager): creating one opens the wall.
using UnityEngine;

namespace JavaSide
{
    public class WallManager
    {
        /// <summary>The last opened wall's order (comma-separated), or null when none was opened.</summary>
        public static string OpenedOrder;

        /// <summary>The last opened wall's reward amounts for free and paid players.</summary>
        public static string OpenedFreeAmount;
        public static string OpenedPaidAmount;

        public WallManager(string order, string deviceId, AndroidJavaObject activity, string freeAmount, string paidAmount,
            string currencyName, string flurryKey, string aarkiApp, string tapjoyAppId)
        {
            OpenedOrder = order;
            OpenedFreeAmount = freeAmount;
            OpenedPaidAmount = paidAmount;
            Debug.Log("[Offerwall] " + order);
        }
    }
}
