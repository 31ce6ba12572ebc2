// Stand-in for the Twitter plug-in's Android calls (sign-in and posting a status): only the members
// the game calls. What the player does is public static state that tests set; results arrive through
// TwitterAndroidManager's events.
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// LoggedIn is the session, AcceptsLogin decides the login dialog (signing in as UserName); every
/// posted status is recorded in Posts.
/// </summary>
public static class TwitterAndroid
{
    public static bool LoggedIn;
    public static bool AcceptsLogin = true;
    public static string UserName = "";
    public static List<string> Posts = new List<string>();

    public static void Reset()
    {
        LoggedIn = false;
        AcceptsLogin = true;
        UserName = "";
        Posts = new List<string>();
    }

    public static bool isLoggedIn()
    {
        return LoggedIn;
    }

    public static void showLoginDialog()
    {
        if (AcceptsLogin)
        {
            LoggedIn = true;
            TwitterAndroidManager.LoginSucceeded(UserName);
        }
        else
        {
            TwitterAndroidManager.LoginFailed("The player refused the login");
        }
    }

    /// <summary>Answers with the posted status.</summary>
    public static void postUpdate(string status)
    {
        Posts.Add(status);
        Hashtable response = new Hashtable();
        response["text"] = status;
        TwitterAndroidManager.RequestSucceeded(response);
    }
}
