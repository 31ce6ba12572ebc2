/*
 * Starts the FLIP analytics and messaging binding from one persistent instance and tracks whether
 * a pull message is waiting. Awake fills FLIPAppSettings and subscribes to FLIP callbacks before
 * starting the binding. A finished launch resets the flag and fetches a message, and the messaging
 * callback then records whether one came. RunPullMessaging waits up to five seconds for that
 * answer, then shows the message and waits until it closes. Restored purchases are credited as
 * coins and bucks, reported to analytics and announced once the dialog and inventory singletons
 * exist.
 */
using System.Collections.Generic;
using UnityEngine;

public class FLIPHandler : MonoBehaviour
{
    static FLIPHandler s_Instance = null;
    public static FLIPHandler Instance
    {
        get
        {
            return s_Instance;
        }
    }

    // keys
    private const string REGISTERED_LAUNCH_KEY = "FLIPHandlerRegisteredLaunch";
    /// <summary>
    /// Set to 1 the first time it is missing, by SetUserToggledLocalNotifications or
    /// TokenAvailableChange; only its presence is checked here.
    /// </summary>
    private const string LOCAL_NOTIFICATIONS_SET_KEY = "FLIPHandlerSetLocalNotifications";
    private const string RESTORE_SUCCEEDED = "FLIPRestoreSucceeded";

    /// <summary>
    /// Seconds that RunPullMessaging waits for an answer, measured with realtimeSinceStartup so the
    /// time scale cannot stretch the wait.
    /// </summary>
    private const float PULL_MESSAGE_TIMEOUT = 5.0f;

    public static void SetUserToggledLocalNotifications()
    {
        if (!KeychainPrefs.HasKey(LOCAL_NOTIFICATIONS_SET_KEY))
        {
            KeychainPrefs.SetInt(LOCAL_NOTIFICATIONS_SET_KEY, 1);
            KeychainPrefs.Save();
        }
    }


    #region Initialization

    void Awake()
    {
        if (s_Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        s_Instance = this;
        DontDestroyOnLoad(gameObject);
        FLIPAppSettings.Instance.CurrencyCount = 2;
        StartFLIP();
    }

    /// <summary>
    /// Every setting and subscription is in place before FLIPUnityBinding.Start, the last step;
    /// test messages are on only in debug builds.
    /// </summary>
    void StartFLIP()
    {
        FLIPAppSettings.Instance.AccountName = "FLIP_ANALYTICS";
        FLIPAppSettings.Instance.AccessGroup = "TEAMID0000.com.brinerex.KittenAssassin"; // kitten specific
        FLIPAppSettings.Instance.HandlesAppActionReporting = true;
        FLIPAppSettings.Instance.CurrencyCount = 2;
        FLIPAppSettings.Instance.TestMessages = Debug.isDebugBuild;
        FLIPAppSettings.Instance.LvlID = GameConstants.googlePublicKey2;
        FLIPAppSettings.Instance.AppID = "com.brinerex.KittenAssassin";

        FLIPAppSettings.Instance.BuildPlatform = GameConstants.app_platform;
        FLIPAppSettings.Instance.IsGoogle = GameConstants.app_platform == GameConstants.PLATFORM_GOOGLE; // for backwards compat until node fixes this

        FLIPCallbacks.LaunchServiceFinished += LaunchServiceFinished;
        FLIPCallbacks.TokenAvailableChange += TokenAvailableChange;
        FLIPCallbacks.MessagingServiceFinished += MessagingServiceFinished;
        FLIPCallbacks.ResumeLaunchDetected += ResumeLaunch;
        FLIPCallbacks.RestorePurchases += this.PurchasesRestored;
        FLIPUnityBinding.Start();
    }

    void OnDestroy()
    {
        FLIPCallbacks.ResumeLaunchDetected -= ResumeLaunch;
        FLIPCallbacks.RestorePurchases -= this.PurchasesRestored;
        FLIPCallbacks.LaunchServiceFinished -= LaunchServiceFinished;
        FLIPCallbacks.TokenAvailableChange -= TokenAvailableChange;
        FLIPCallbacks.MessagingServiceFinished -= MessagingServiceFinished;
    }

    void OnApplicationPause()
    {
        FLIPAnalytics.Commit();
    }

    #endregion Initialization

    #region pull

    /// <summary>
    /// null means no answer yet, true means a message is waiting, and false means none or one
    /// already shown.
    /// </summary>
    private bool? pullMessageAvailable;

    void ResumeLaunch()
    {
        this.pullMessageAvailable = null;
    }

    void LaunchServiceFinished(bool success)
    {
        // Reset to null so RunPullMessaging waits again for this launch's answer; the fetch is
        // requested even when the launch failed.
        pullMessageAvailable = null;
        FLIPUnityBinding.FetchMessage();
    }

    void MessagingServiceFinished(bool newMessage, bool error, string placement)
    {
        this.pullMessageAvailable = newMessage;
    }

    public bool CanRunPullMessaging()
    {
        if (pullMessageAvailable.HasValue)
        {
            return pullMessageAvailable.Value;
        }
        else
        {
            // In case we timeout, proceed anyway
            return true;
        }
    }

    public System.Collections.IEnumerator RunPullMessaging()
    {
        float startTime = Time.realtimeSinceStartup;

        // Ends at the first frame with an answer or after five seconds; Mathf.Abs keeps the
        // elapsed time non-negative.
        while (Mathf.Abs(Time.realtimeSinceStartup - startTime) < PULL_MESSAGE_TIMEOUT)
        {
            if (pullMessageAvailable.HasValue)
            {
                break;
            }
            yield return null;
        }

        // A timeout leaves null, which GetValueOrDefault treats as no message, so nothing is
        // shown, even though CanRunPullMessaging returns true for null.
        if (pullMessageAvailable.GetValueOrDefault())
        {
            bool doneShowingMessage = false;
            FLIPCallbacks.FinishedDelegate onShowFinish = delegate(bool success)
            {
                doneShowingMessage = true;
            };
            // Subscribed before ShowMessage, so a close raised during that call still sets the
            // flag.
            FLIPCallbacks.MessageClosed += onShowFinish;
            FLIPUnityBinding.ShowMessage();

            while (!doneShowingMessage)
            {
                yield return null;
            }

            // Setting false after the close keeps another run from showing the message again until
            // a resume or a launch resets the flag.
            pullMessageAvailable = false;
            FLIPCallbacks.MessageClosed -= onShowFinish;
        }
    }


    #endregion pull

    void PurchasesRestored(bool success, FLIPCurrencyValues currencyValues)
    {
        if (!success)
        {
            return;
        }

        int countCommon = currencyValues.AmountAtIndex((int)FLIPCurrencyType.Common);
        int countRare = currencyValues.AmountAtIndex((int)FLIPCurrencyType.Rare);
        if (countCommon > 0 || countRare > 0)
        {
            Debug.LogError("RESTORED " + countCommon + " COMMON CURRENCY!");
            StartCoroutine(PurchasesRestoredDisplay(countCommon, countRare));
        }
    }

    System.Collections.IEnumerator PurchasesRestoredDisplay(int countCommon,
        int countRare)
    {
        Dialog diag = Dialog.Instance;
        InventoryManager inv = InventoryManager.instance;
        // Re-reads both singletons each frame until both exist, since a restore can arrive before
        // they are created.
        while (diag == null || inv == null)
        {
            diag = Dialog.Instance;
            inv = InventoryManager.instance;
            yield return null;
        }

        // Common goes to Coins and Rare goes to Bucks, both as IAP transactions; totals are read
        // afterwards so analytics gets the new balances.
        inv.AddItemCount(InventoryManager.ComsumableType.Coins,
            countCommon, InventoryManager.TransactionType.IAP);
        inv.AddItemCount(InventoryManager.ComsumableType.Bucks,
            countRare, InventoryManager.TransactionType.IAP);

        int bucks = InventoryManager.GetConsumableCount(InventoryManager.ComsumableType.Bucks);
        int coins = InventoryManager.GetConsumableCount(InventoryManager.ComsumableType.Coins);

        FLIPCurrencyValues purchasedCurrency = new FLIPCurrencyValues();
        purchasedCurrency.SetAmount((int)InventoryManager.CurrencyType.Coins, countCommon);
        purchasedCurrency.SetAmount((int)InventoryManager.CurrencyType.Bucks, countRare);
        FLIPAnalyticsBinding.CurrencyPurchased(purchasedCurrency);

        FLIPCurrencyValues totalCurrency = new FLIPCurrencyValues();
        totalCurrency.SetAmount((int)InventoryManager.CurrencyType.Coins, coins);
        totalCurrency.SetAmount((int)InventoryManager.CurrencyType.Bucks, bucks);
        FLIPAnalyticsBinding.SetTotalCurrency(totalCurrency);

        // Example: 100 common and 0 rare keeps this coins text; 100 and 5 names both; 0 and 5
        // names only rubies, the word shown for Bucks.
        string msg = "Your previous purchase of " + countCommon + " coins has been restored.";
        if (countRare > 0 && countCommon > 0)
        {
            msg = "Your previous purchase of " + countCommon + " coins, " + countRare + " rubies has been restored.";
        }
        else if (countRare > 0)
        {
            msg = "Your previous purchase of " + countRare + " rubies has been restored.";
        }

        diag.ShowOk("Purchases Restored", msg, "OK", null);
    }

    #region DEFAULT


    void TokenAvailableChange(bool available)
    {
        // Any token change, available or not, sets the same flag as
        // SetUserToggledLocalNotifications.
        if (!KeychainPrefs.HasKey(LOCAL_NOTIFICATIONS_SET_KEY))
        {
            KeychainPrefs.SetInt(LOCAL_NOTIFICATIONS_SET_KEY, 1);
            KeychainPrefs.Save();
        }
    }


    #endregion DEFAULT
}
