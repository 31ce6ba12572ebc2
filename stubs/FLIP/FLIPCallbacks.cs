// Stand-in for the analytics and messaging service SDK: the events it raises toward the game.
// FLIPUnityBinding raises them from its state.
using System;
public static class FLIPCallbacks
{
    public delegate void FinishedDelegate(bool success);

    public static event FinishedDelegate LaunchServiceFinished;
    public static event FinishedDelegate TokenAvailableChange;
    public static event Action<bool, bool, string> MessagingServiceFinished;
    public static event Action ResumeLaunchDetected;
    public static event Action<bool, FLIPCurrencyValues> RestorePurchases;
    public static event FinishedDelegate MessageClosed;
    public static event Action<string> MessageAction;

    internal static void RaiseLaunchServiceFinished(bool success) { if (LaunchServiceFinished != null) LaunchServiceFinished(success); }
    internal static void RaiseTokenAvailableChange(bool available) { if (TokenAvailableChange != null) TokenAvailableChange(available); }
    internal static void RaiseMessagingServiceFinished(bool newMessage, bool error, string placement) { if (MessagingServiceFinished != null) MessagingServiceFinished(newMessage, error, placement); }
    /// <summary>The device brings the app back from the background: the service raises the resume, then runs its launch again.</summary>
    public static void RaiseResumeLaunchDetected() { if (ResumeLaunchDetected != null) ResumeLaunchDetected(); RaiseLaunchServiceFinished(true); }
    internal static void RaiseRestorePurchases(bool success, FLIPCurrencyValues values) { if (RestorePurchases != null) RestorePurchases(success, values); }
    internal static void RaiseMessageClosed(bool success) { if (MessageClosed != null) MessageClosed(success); }
    internal static void RaiseMessageAction(string action) { if (MessageAction != null) MessageAction(action); }
}
