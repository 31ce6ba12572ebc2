// Stand-in for the SessionM SDK (a rewards portal, an ad service): only the call that opens the
// portal, recorded for tests.
public static class SessionM
{
    public static int PortalOpenCount;

    public static void ShowPortal()
    {
        PortalOpenCount++;
    }
}
