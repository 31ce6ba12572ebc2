// Stand-in for the Twitter plug-in's event hub (where the native side's results arrive): the events
// the game subscribes to, raised by the TwitterAndroid stand-in.
using System;

public static class TwitterAndroidManager
{
    public static event Action<string> loginDidSucceedEvent;
    public static event Action<string> loginDidFailEvent;
    public static event Action<object> requestSucceededEvent;

    internal static void LoginSucceeded(string userName)
    {
        loginDidSucceedEvent?.Invoke(userName);
    }

    internal static void LoginFailed(string error)
    {
        loginDidFailEvent?.Invoke(error);
    }

    internal static void RequestSucceeded(object response)
    {
        requestSucceededEvent?.Invoke(response);
    }
}
