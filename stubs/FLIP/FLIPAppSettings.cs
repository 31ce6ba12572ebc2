// Stand-in for the analytics and messaging service SDK (analytics, pull messages, restored
// purchases): its app settings, only the members the game sets.
public class FLIPAppSettings
{
    public static readonly FLIPAppSettings Instance = new FLIPAppSettings();

    public string AccountName;
    public string AccessGroup;
    public bool HandlesAppActionReporting;
    public int CurrencyCount;
    public bool TestMessages;
    public string LvlID;
    public string AppID;
    public string BuildPlatform;
    public bool IsGoogle;
}
