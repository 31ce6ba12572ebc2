// Stand-in for the Tapjoy plug-in (an offerwall network): only the members the game calls.
public static class TapjoyPlugin
{
    /// <summary>The app id given to RequestTapjoyConnect, or null when it was not called.</summary>
    public static string ConnectedAppId;

    public static void RequestTapjoyConnect(string appId, string secretKey)
    {
        ConnectedAppId = appId;
    }
}
