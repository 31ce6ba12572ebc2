// Stand-in for the Facebook plug-in's Android calls (sign-in, dialogs, graph requests): only the
// members the game calls. What the player does is public static state that tests set; results
// arrive through FacebookManager's events.
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// AcceptsLogin decides a login and SessionValid is the open session. A shown dialog completes with
/// DialogUrls[dialog] (null when the dialog has none) while DialogCompletes, else it fails; every
/// dialog shown is recorded in Dialogs. Graph requests are answered by Facebook's graph.
/// </summary>
public static class FacebookAndroid
{
    public static bool AcceptsLogin = true;
    public static bool SessionValid;
    public static string AccessToken = "";
    public static bool DialogCompletes = true;
    public static Dictionary<string, string> DialogUrls = DefaultDialogUrls();
    public static List<KeyValuePair<string, Dictionary<string, string>>> Dialogs =
        new List<KeyValuePair<string, Dictionary<string, string>>>();

    public static void Reset()
    {
        AcceptsLogin = true;
        SessionValid = false;
        AccessToken = "";
        DialogCompletes = true;
        DialogUrls = DefaultDialogUrls();
        Dialogs = new List<KeyValuePair<string, Dictionary<string, string>>>();
    }

    /// <summary>A posted feed answers "success" with a post id; a request dialog names the request.</summary>
    static Dictionary<string, string> DefaultDialogUrls()
    {
        return new Dictionary<string, string> {
            { "feed", "fbconnect://success?post_id=1" },
            { "apprequests", "fbconnect://success?request=1" } };
    }

    public static void init()
    {
    }

    public static bool isSessionValid()
    {
        return SessionValid;
    }

    public static string getAccessToken()
    {
        return AccessToken;
    }

    public static void loginWithReadPermissions(string[] permissions)
    {
        if (AcceptsLogin)
        {
            SessionValid = true;
            FacebookManager.SessionOpened();
        }
        else
        {
            FacebookManager.LoginFailed("The player refused the login");
        }
    }

    public static void logout()
    {
        SessionValid = false;
        FacebookManager.LoggedOut();
    }

    public static void showDialog(string dialog, Dictionary<string, string> parameters)
    {
        Dialogs.Add(new KeyValuePair<string, Dictionary<string, string>>(dialog, parameters));
        if (DialogCompletes)
        {
            string url;
            DialogUrls.TryGetValue(dialog, out url);
            FacebookManager.DialogCompleted(url);
        }
        else
        {
            FacebookManager.DialogFailed("The player closed the dialog");
        }
    }

    public static void graphRequest(string graphPath, string httpMethod, Dictionary<string, string> parameters)
    {
        object result;
        string error = Facebook.Request(graphPath, httpMethod, new Hashtable(parameters), out result);
        if (error == null) FacebookManager.GraphRequestCompleted(result);
        else FacebookManager.GraphRequestFailed(error);
    }
}
