// Stand-in for Amazon's GameCircle SDK (a sign-in and leaderboard service): the events it raises after init.
using System;

public static class GameCircleManager
{
    public static event Action serviceReadyEvent;
    public static event Action<string> serviceNotReadyEvent;

    internal static void RaiseServiceReady()
    {
        if (serviceReadyEvent != null)
        {
            serviceReadyEvent();
        }
    }

    internal static void RaiseServiceNotReady(string error)
    {
        if (serviceNotReadyEvent != null)
        {
            serviceNotReadyEvent(error);
        }
    }
}
