// Stand-in for the game's Java offerwall currency plug-in (CurrencyManager), reached through AndroidJavaObject.
using UnityEngine;

namespace JavaSide
{
    public class CurrencyManager
    {
        /// <summary>The player's offerwall balance on the walls' servers.</summary>
        public static float Balance;

        readonly string callbackObject;
        readonly string callbackMethod;

        /// <summary>The balance as last checked; requestCurrentBalance reports this one.</summary>
        float checkedBalance;

        public CurrencyManager(AndroidJavaObject activity, string callbackObject, string callbackMethod,
            bool useSponsorpay, bool useFlurry, bool useAarki, bool useTapjoy, string sponsorpaySecret, string flurryKey,
            string aarkiApp, string aarkiSecret, string tapjoyAppId, string tapjoySecret,
            int freeAmount, int paidAmount, string currencyName)
        {
            this.callbackObject = callbackObject;
            this.callbackMethod = callbackMethod;
        }

        /// <summary>Checks the balance and, when there is some, calls the game back.</summary>
        public void startCheckingForBalanceUpdate()
        {
            checkedBalance = Balance;
            if (checkedBalance > 0)
            {
                GameObject.Find(callbackObject).SendMessage(callbackMethod);
            }
        }

        public float requestCurrentBalance()
        {
            return checkedBalance;
        }

        /// <summary>Takes the amount off the balance; refused when the balance does not cover it.</summary>
        public bool consumeCurrency(float amount)
        {
            if (Balance < amount)
            {
                return false;
            }
            Balance -= amount;
            return true;
        }
    }
}
