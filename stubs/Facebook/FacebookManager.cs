// Stand-in for the Facebook plug-in's event hub (where the native side's results arrive): the
// events the game subscribes to, raised by the FacebookAndroid stand-in.
using System;

public static class FacebookManager
{
    public static event Action sessionOpenedEvent;
    public static event Action<string> loginFailedEvent;
    /// <summary>Raised when the session is closed by logout.</summary>
    public static event Action loggedOutEvent;
    public static event Action<string> dialogCompletedWithUrlEvent;
    public static event Action<string> dialogFailedEvent;
    public static event Action<object> graphRequestCompletedEvent;
    public static event Action<string> graphRequestFailedEvent;
    public static event Action<object> restRequestCompletedEvent;
    public static event Action<string> restRequestFailedEvent;
    public static event Action reauthorizationSucceededEvent;
    public static event Action<string> reauthorizationFailedEvent;

    internal static void SessionOpened()
    {
        sessionOpenedEvent?.Invoke();
    }

    internal static void LoginFailed(string error)
    {
        loginFailedEvent?.Invoke(error);
    }

    internal static void LoggedOut()
    {
        loggedOutEvent?.Invoke();
    }

    internal static void DialogCompleted(string url)
    {
        dialogCompletedWithUrlEvent?.Invoke(url);
    }

    internal static void DialogFailed(string error)
    {
        dialogFailedEvent?.Invoke(error);
    }

    internal static void GraphRequestCompleted(object result)
    {
        graphRequestCompletedEvent?.Invoke(result);
    }

    internal static void GraphRequestFailed(string error)
    {
        graphRequestFailedEvent?.Invoke(error);
    }
}
