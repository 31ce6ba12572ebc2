/*
 * Drives the Facebook and Twitter features of the social manager through the scene. Static Android
 * plugin, graph and analytics classes are preset before Start and inspected afterwards.
 * Facebook.Graph holds the server's data keyed by path, while GraphRequests, Dialogs and Posts
 * record what the game sent. The helpers read the manager, the showing dialog's title and the coin
 * count. User builds a friend record in the shape the friends parser reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Facebook and Twitter through SocialManager: the connect reward, the friends list, shares,
/// received gifts, tweets and the profile's analytics.
/// </summary>
public class SocialTests : GameTest
{
    public SocialTests()
    {
        FacebookAndroid.Reset();
        Facebook.Reset();
        TwitterAndroid.Reset();
        FLIPAnalyticsBinding.Reset();
    }

    /// <summary>
    /// Inside this class this property hides UnityEngine.Social, so Social always means the social
    /// manager here.
    /// </summary>
    static SocialManager Social { get { return SocialManager.instance; } }

    /// <summary>
    /// Null rather than a stale title when no dialog is up, so tests can assert that none opened.
    /// </summary>
    static string DialogTitle { get { return Dialog.Instance.IsShowing ? Dialog.Instance.titleLabel.text : null; } }

    static int Coins { get { return InventoryManager.GetConsumableCount(InventoryManager.ComsumableType.Coins); } }

    static Hashtable User(long uid, string first, string last, string pic)
    {
        Hashtable user = new Hashtable { { "uid", uid }, { "first_name", first }, { "last_name", last } };
        // The picture key is left out entirely when pic is null, giving a friend with no picture.
        if (pic != null) user["pic_big"] = pic;
        return user;
    }

    [Fact]
    public void ConnectRewardIsOfferedAndPaidOnceAcrossARestart()
    {
        Start();
        int coins = Coins;
        Social.PromptFbConnect(null);
        Assert.Equal("Facebook Connect?", DialogTitle);
        Send("Dialog", "YesClicked");
        Assert.True(Social.IsConnectedToFB());
        Assert.Equal(coins + Social.GetFbReward(), Coins);
        // The committed event name must match the game's string character for character.
        Assert.Contains("FB Connnected", StatsTracking.Committed);

        // The restart keeps the connected flag and the paid reward. A second prompt, even with an
        // invalid session, therefore shows no dialog and pays nothing more.
        Restart();
        FacebookAndroid.SessionValid = false;
        Social.PromptFbConnect(null);
        Assert.Null(DialogTitle);
        Assert.True(Social.IsConnectedToFB());
        Assert.Equal(coins + Social.GetFbReward(), Coins);
    }

    [Fact]
    public void DisabledRewardIsNotOffered()
    {
        Start();
        // With bucksForConnectEnabled at 0, the prompt skips the reward dialog but still connects.
        UseSettings("{ \"bucksForConnectEnabled\": 0 }");
        Social.PromptFbConnect(null);
        Assert.Null(DialogTitle);
        Assert.True(Social.IsConnectedToFB());
    }

    [Fact]
    public void RefusedLoginShowsUnavailable()
    {
        Start();
        FacebookAndroid.AcceptsLogin = false;
        int coins = Coins;
        Social.DoFacebookLogin();
        Assert.Equal("Unavailable", DialogTitle);
        Assert.False(Social.IsConnectedToFB());
        // A refused login must pay no connect reward.
        Assert.Equal(coins, Coins);
    }

    [Fact]
    public void LogoutRunsItsCallback()
    {
        Start();
        Social.DoFacebookLogin();
        bool loggedOut = false;
        Social.DoFacebookLogout(() => loggedOut = true);
        Assert.True(loggedOut);
        Assert.False(Social.IsConnectedToFB());
    }

    [Fact]
    public void FriendsAreParsedIntoThoseWithAndWithoutTheAppAndThePlayer()
    {
        // Two friends have the app and one does not. The friend with uid 12 has no picture key,
        // and only uid 11 is expected in FriendsWithApp, so a with-app friend without a picture is
        // left out.
        Facebook.FriendsWithApp = new ArrayList { User(11, "Ann", "Lee", "pic11"), User(12, "Bob", "Ray", null) };
        Facebook.FriendsWithoutApp = new ArrayList { User(21, "Cy", "", "pic21") };
        Facebook.Player = User(31, "Dee", "Fox", "pic31");
        Facebook.Player["email"] = "dee@example.com";
        Start();
        Social.DoFacebookLogin();
        // One frame lets the friends update started by the login finish.
        EngineHost.Frame();

        FacebookFriendsManager friends = Social.friendsManager;
        // A display name is the first name plus the last name's initial and a dot, so first and
        // last names give "Ann L.". A first name with an empty last name is used alone, as with
        // "Cy".
        Assert.Equal("Ann L.", Assert.Single(friends.FriendsWithApp).FacebookName);
        Assert.Equal("Cy", friends.GetFbUser("21").FacebookName);
        Assert.True(friends.UserHasApp(11));
        Assert.False(friends.UserHasApp(21));
        Assert.Equal("dee@example.com", friends.LocalUser.Email);
        Assert.Equal("Dee F.", friends.LocalUser.FacebookName);
        Assert.Equal("Ann L.", Social.GetNameForId("11"));
        Assert.Equal("Cy", Social.GetNameForId("21"));
        // An unknown id yields the fixed text "friend not found" rather than null.
        Assert.Equal("friend not found", Social.GetNameForId("99"));
    }

    [Fact]
    public void AMissingSetKeepsTheListsAndAPlayerWithoutEmailIsNoLocalUser()
    {
        Facebook.FriendsWithApp = new ArrayList { User(11, "Ann", "Lee", "pic11") };
        Facebook.Player = User(31, "Dee", "Fox", "pic31");
        Start();
        Social.DoFacebookLogin();
        EngineHost.Frame();
        FacebookFriendsManager friends = Social.friendsManager;
        Assert.Single(friends.FriendsWithApp);
        // This player record has no email key, so no local user is built.
        Assert.Null(friends.LocalUser);

        // A null set from the graph must keep the earlier list and still finish the update.
        Facebook.FriendsWithApp = null;
        friends.UpdateFriends();
        EngineHost.Frame();
        Assert.Single(friends.FriendsWithApp);
        Assert.False(friends.IsUpdating);
    }

    [Fact]
    public void HighScoreShareWhenLoggedOutLogsInReportsTheScoreAndOpensTheFeed()
    {
        Start();
        // With the connect reward off, no offer dialog is shown, so the share can log in straight
        // away.
        UseSettings("{ \"bucksForConnectEnabled\": 0, \"socialDetails\": { \"highScoreMsg\": \"Beat 120!\", " +
            "\"fbURL\": \"http://game.example/fb\", \"defaultBearImg\": \"http://game.example/bear.png\" } }");
        Social.ShareHighScore(120);

        Assert.True(Social.IsConnectedToFB());
        // The score is posted to me/scores as a string.
        Assert.Equal("120", ((Hashtable)Facebook.Graph["me/scores"])["score"]);
        KeyValuePair<string, Dictionary<string, string>> dialog = Assert.Single(FacebookAndroid.Dialogs);
        Assert.Equal("feed", dialog.Key);
        Assert.Equal("Beat 120!", dialog.Value["description"]);
        Assert.Equal("http://game.example/fb", dialog.Value["link"]);
        Assert.Equal("http://game.example/bear.png", dialog.Value["picture"]);
        Assert.Contains("Social Activity Network=Facebook", StatsTracking.Committed);
    }

    [Fact]
    public void ReceivedRequestsAreGrantedAndDeleted()
    {
        // Each request exists both under its own id and in the me/apprequests list, so deleting it
        // can be checked by its key vanishing from the graph.
        Hashtable r1 = new Hashtable { { "id", "r1" } };
        Hashtable r2 = new Hashtable { { "id", "r2" } };
        Facebook.Graph["r1"] = r1;
        Facebook.Graph["r2"] = r2;
        Facebook.Graph["me/apprequests"] = new Hashtable { { "data", new ArrayList { r1, r2 } } };
        FacebookAndroid.SessionValid = true;
        Start();
        int bucks = InventoryManager.GetConsumableCount(InventoryManager.ComsumableType.Bucks);

        Social.CheckForRequests();

        // Each request grants 5 bucks, so two requests give 10, and granting them opens no dialog.
        Assert.Equal(bucks + 2 * 5, InventoryManager.GetConsumableCount(InventoryManager.ComsumableType.Bucks));
        Assert.Contains("DELETE r1", Facebook.GraphRequests);
        Assert.Contains("DELETE r2", Facebook.GraphRequests);
        Assert.False(Facebook.Graph.ContainsKey("r1") || Facebook.Graph.ContainsKey("r2"));
        Assert.False(Dialog.Instance.IsShowing);

        // A second check finds the deleted requests gone, so it grants no more bucks and sends no
        // more deletes.
        Social.CheckForRequests();
        Assert.Equal(bucks + 2 * 5, InventoryManager.GetConsumableCount(InventoryManager.ComsumableType.Bucks));
        Assert.Equal(2, Facebook.GraphRequests.FindAll(request => request.StartsWith("DELETE")).Count);
    }

    [Fact]
    public void TweetWhenLoggedOutLogsInThenPosts()
    {
        Start();
        UseSettings("{ \"socialDetails\": { \"genericMsg\": \"Play it!\", \"twURL\": \"http://game.example/tw\" } }");
        bool tweeted = false;
        Social.DoTweet(() => tweeted = true);

        Assert.True(TwitterAndroid.LoggedIn);
        // The tweet is the generic message, a space, then the Twitter URL.
        Assert.Equal("Play it! http://game.example/tw", Assert.Single(TwitterAndroid.Posts));
        Assert.Equal("Post Succeeded", DialogTitle);
        Assert.Contains("Social Activity Network=Twitter", StatsTracking.Committed);
        Assert.True(tweeted);
    }

    [Theory]
    [InlineData("login")]
    [InlineData("share")]
    [InlineData("invite")]
    [InlineData("gems")]
    [InlineData("logout")]
    public void NoNetworkShowsNotConnected(string job)
    {
        Start();
        // Invite and logout start with a valid session, and the rest start logged out. With no
        // network, every job shows Not Connected, leaves the connection state unchanged and opens
        // no Facebook dialog.
        FacebookAndroid.SessionValid = job == "invite" || job == "logout";
        Application.internetReachability = NetworkReachability.NotReachable;
        switch (job)
        {
            case "login": Social.DoFacebookLogin(); break;
            case "share": Social.DoFacebookLoginAndPost(); break;
            case "invite": Social.DoFacebookInvite(); break;
            case "gems": Social.RequestGemsFromFriends(); break;
            case "logout": Social.DoFacebookLogout(); break;
        }
        Assert.Equal("Not Connected", DialogTitle);
        Assert.Equal(job == "invite" || job == "logout", Social.IsConnectedToFB());
        Assert.Empty(FacebookAndroid.Dialogs);
    }

    [Fact]
    public void ProfileAgeAndGenderReachAnalytics()
    {
        // The birthday is 30 years and 10 days ago, so the computed age is 30 whatever today's
        // date is.
        Facebook.Graph["me"] = new Hashtable { { "id", "31" }, { "name", "Dee Fox" }, { "gender", "female" },
            { "birthday", DateTime.Now.AddYears(-30).AddDays(-10).ToString("MM/dd/yyyy") } };
        Start();
        Social.DoFacebookLogin();

        Assert.Equal("31", Social.myFbID);
        Assert.Equal("Dee Fox", Social.myFbName);
        // The graph's "female" reaches analytics as "f".
        Assert.Equal("f", FLIPAnalyticsBinding.Gender);
        Assert.Equal(30, FLIPAnalyticsBinding.Age);
    }
}
