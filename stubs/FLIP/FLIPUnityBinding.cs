// Stand-in for the analytics and messaging service SDK: the calls that start it, fetch and show
// pull messages and take action reports. What the service holds is public static state that
// tests set; the answers come from it.
using System;
using System.Collections.Generic;
public static class FLIPUnityBinding
{
    /// <summary>A push token is available at launch.</summary>
    public static bool TokenAvailable;
    /// <summary>Restorable purchases, as Common and Rare amounts (none when both are 0).</summary>
    public static int RestorableCommon;
    public static int RestorableRare;
    /// <summary>The waiting pull message (null: none) and the action it carries (null: none).</summary>
    public static string WaitingMessage;
    public static string WaitingAction;
    /// <summary>The service never answers a fetch.</summary>
    public static bool Silent;

    /// <summary>Each message shown, and each reported action outcome, in order.</summary>
    public static List<string> ShownMessages = new List<string>();
    public static List<bool> ReportedOutcomes = new List<bool>();

    public static void Reset()
    {
        TokenAvailable = false;
        RestorableCommon = 0;
        RestorableRare = 0;
        WaitingMessage = null;
        WaitingAction = null;
        Silent = false;
        ShownMessages.Clear();
        ReportedOutcomes.Clear();
    }

    public static void Start()
    {
        FLIPCallbacks.RaiseLaunchServiceFinished(true);
        if (RestorableCommon > 0 || RestorableRare > 0)
        {
            FLIPCurrencyValues values = new FLIPCurrencyValues();
            values.SetAmount((int)FLIPCurrencyType.Common, RestorableCommon);
            values.SetAmount((int)FLIPCurrencyType.Rare, RestorableRare);
            FLIPCallbacks.RaiseRestorePurchases(true, values);
        }
        if (TokenAvailable)
        {
            FLIPCallbacks.RaiseTokenAvailableChange(true);
        }
    }

    public static void FetchMessage()
    {
        if (!Silent)
        {
            FLIPCallbacks.RaiseMessagingServiceFinished(WaitingMessage != null, false, null);
        }
    }

    /// <summary>Shows the waiting message, which is then no longer waiting.</summary>
    public static void ShowMessage()
    {
        string message = WaitingMessage;
        string action = WaitingAction;
        WaitingMessage = null;
        WaitingAction = null;
        if (message != null)
        {
            Console.WriteLine("[Pull message] " + message);
            ShownMessages.Add(message);
            if (action != null)
            {
                FLIPCallbacks.RaiseMessageAction(action);
            }
        }
        FLIPCallbacks.RaiseMessageClosed(true);
    }

    public static void ReportMessageActionOutcome(bool success)
    {
        ReportedOutcomes.Add(success);
    }
}
