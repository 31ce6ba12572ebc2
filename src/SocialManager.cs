/*
Social Manager:

Stores data regarding the social media in use by the player
*/

using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Singleton that connects the Facebook and Twitter plugin events to the game: login, feed-dialog
/// shares, friend-name lookup, the one-time connect reward and tweets.
/// </summary>
public class SocialManager : MonoBehaviour
{
	/// <summary>
	/// These delegate types type the callbacks passed to PromptFbConnect, DoFacebookLogout and
	/// DoTweet. Each callback is stored in the matching field below and invoked by a plugin event
	/// handler.
	/// </summary>
	public delegate void FbConnectSuccess();
	public delegate void FbLogoutSuccess();
	public delegate void TweetSuccess();
	
	
	/// <summary>
	/// Set by the first instance to reach Awake; any later copy destroys its whole GameObject.
	/// </summary>
	public static SocialManager instance;
	
	
	/// <summary>
	/// Runs once on the next successful Facebook login and is then cleared in facebookLogin.
	/// PromptFbConnect overwrites it, so only the most recent pending share survives.
	/// </summary>
	public FbConnectSuccess onFbConnect;
	/// <summary>
	/// Set by DoFacebookLogin(Action) and not cleared after running, so it fires on every later
	/// login until another DoFacebookLogin call replaces it; the parameterless overload sets it to
	/// null.
	/// </summary>
	private System.Action actionOnLogin = null;
	public FbLogoutSuccess onFbLogout;
	/// <summary>
	/// Invoked after a successful Twitter post; each DoTweet call replaces it.
	/// </summary>
	public TweetSuccess onTweet;
	
	[HideInInspector]
	public FBScoreManager scoreManager;
	
	//user's data
	public string myFbID;
	/// <summary>
	/// Filled, together with myFbID, from the Graph "me" response in fetchFbDataHandler.
	/// </summary>
	public string myFbName;
	
	
	
	/// <summary>
	/// A duplicate returns before touching the static instance, so the scoreManager component and
	/// the Android plugin init are set up only by the first instance.
	/// </summary>
	void Awake()
	{
		if (instance != null)
		{
			Destroy(this.gameObject);
			return;
		}
		
		
		
		instance = this;
		scoreManager = gameObject.AddComponent<FBScoreManager>();
		
		
		FacebookAndroid.init();
	}
	
	/// <summary>
	/// Value type of friendList, keyed by uid, which holds the Facebook id as a string.
	/// </summary>
	public class FriendDetails
	{
		public string uid; //for social networks
		public string friendName;
	}
	
	
	public FBConnectScreen fbConnectScreen;
	public GenericDialog dialog;
	/// <summary>
	/// Appended to GameParameters.bearImgURLBase as the picture in DoUnlockShare, so it must be set
	/// before ShareUnlockBear is called.
	/// </summary>
	public string imgNameToShare;
	
	//data for cross promo sharing
	public string weaponLevelUpShared;
    /// <summary>
    /// weaponLvl, weaponLevelUpShared and highScore are stored by the share entry points so the
    /// share bodies can read them later, possibly after a login round trip.
    /// </summary>
    public int weaponLvl;
	public int highScore;
    private bool isEditorConnected;

	// Use this for initialization
	void Start()
	{
		
	}
	
	
	/// <summary>
	/// Rebuilt from scratch by FillFriendList on each friends update and read by GetNameForId.
	/// </summary>
	private Dictionary<string, FriendDetails> friendList = new Dictionary<string, FriendDetails>();
	
	/// <summary>
	/// Removes exactly the handlers OnEnable adds, so a disabled manager gets no plugin events and
	/// re-enabling does not double-subscribe.
	/// </summary>
	void OnDisable()
	{	
		TwitterAndroidManager.loginDidSucceedEvent -= twitterLogin;
		TwitterAndroidManager.loginDidFailEvent -= twitterLoginFailed;
		TwitterAndroidManager.requestSucceededEvent -= twitterPost;
		
		
		FacebookManager.sessionOpenedEvent -= facebookLogin;
		FacebookManager.loginFailedEvent -= loginFailedEvent;
		FacebookManager.dialogCompletedWithUrlEvent -= facebookDialogCompleted;
		FacebookManager.dialogFailedEvent -= facebookDialogDidntComplete;
		FacebookManager.graphRequestCompletedEvent -= graphRequestCompletedEvent;
		FacebookManager.graphRequestFailedEvent -= graphRequestFailedEvent;
		FacebookManager.restRequestCompletedEvent -= restRequestCompletedEvent;
		FacebookManager.restRequestFailedEvent -= restRequestFailedEvent;
		FacebookManager.reauthorizationSucceededEvent -= reauthorizationSucceededEvent;
		FacebookManager.reauthorizationFailedEvent -= reauthorizationFailedEvent;
		FacebookManager.loggedOutEvent -= loggedOutEvent;
		
		
	}
	
	void OnEnable()
	{
		TwitterAndroidManager.loginDidSucceedEvent += twitterLogin;
		TwitterAndroidManager.loginDidFailEvent += twitterLoginFailed;
		TwitterAndroidManager.requestSucceededEvent += twitterPost;
		
		
		FacebookManager.sessionOpenedEvent += facebookLogin;
		FacebookManager.loginFailedEvent += loginFailedEvent;
		FacebookManager.dialogCompletedWithUrlEvent += facebookDialogCompleted;
		FacebookManager.dialogFailedEvent += facebookDialogDidntComplete;
		FacebookManager.graphRequestCompletedEvent += graphRequestCompletedEvent;
		FacebookManager.graphRequestFailedEvent += graphRequestFailedEvent;
		FacebookManager.restRequestCompletedEvent += restRequestCompletedEvent;
		FacebookManager.restRequestFailedEvent += restRequestFailedEvent;
		FacebookManager.reauthorizationSucceededEvent += reauthorizationSucceededEvent;
		FacebookManager.reauthorizationFailedEvent += reauthorizationFailedEvent;
		FacebookManager.loggedOutEvent += loggedOutEvent;
	}
	
	/// <summary>
	/// The reward amount is read from GameParameters and cast to int. It is shown in the
	/// PromptFbConnect question and granted in facebookLogin.
	/// </summary>
	public int GetFbReward()
	{
        return (int)GameParameters.bucksForConnect;
	}
	
    /// <summary>
    /// True only when the cast value equals exactly 1; 0, 2 or any other value turns the reward
    /// prompt off.
    /// </summary>
    public bool FacebookRewardEnabled()
    {
        return ((int)GameParameters.bucksForConnectEnabled) == 1;
    }
	
	/// <summary>
	/// True only if the key exists and its value is non-zero; facebookLogin writes 1 after paying
	/// the reward, so the reward is granted once per keychain.
	/// </summary>
	public bool EverConnectedToFB()
	{
		return KeychainPrefs.HasKey(GameConstants.EVER_FB_CONNECT_PARAM)
				&& KeychainPrefs.GetInt(GameConstants.EVER_FB_CONNECT_PARAM) != 0;
	}
	
	/// <summary>
	/// Depends only on the plugin's session state, not on whether facebookLogin has already run.
	/// </summary>
	public bool IsConnectedToFB()
	{
		return FacebookAndroid.isSessionValid();
	}

	// Facebook call backs
	private void facebookLogin()
	{
		// Runs for the plugin's session-opened event and also directly from DoFacebookLogin when a
		// session is already valid, so each step below can run more than once.
		Debug.Log("Facebook login succeeded, CheckForRequests");
		
		// The connect callback runs once, so a later login does not repeat an old share.
		FbConnectSuccess connected = onFbConnect;
		// Clearing the field before invoking lets a callback that starts another connect prompt
		// store a new delegate without it being wiped afterwards.
		onFbConnect = null;
		if (connected != null) connected();
		
		// Reward path: logs a stats event, grants coins as earned currency, then sets the keychain
		// flag so later logins take the else branch.
		if (!EverConnectedToFB())
		{
			StatsTracking.logEvent("FB Connnected");
			StatsTracking.CommitLogTransaction();
            
            Debug.Log("Fb connected, awarding: " + GetFbReward());
			
			InventoryManager.instance.AddItemCount(InventoryManager.ComsumableType.Coins, GetFbReward(),
													InventoryManager.TransactionType.Earned, true);
			
			KeychainPrefs.SetInt(GameConstants.EVER_FB_CONNECT_PARAM,1);
			KeychainPrefs.Save();
		}
        else
        {
            Debug.Log("Fb had already been connected, no reward");
        }
		
		// The token is used only in the log line below.
		string token = FacebookAndroid.getAccessToken();
		if(actionOnLogin != null)
		{
			actionOnLogin();
		}
		// Friend loading and the user's own Graph data start only inside this callback, after the
		// app access token returns; the rest of the login continues without waiting.
		Facebook.instance.getAppAccessToken(GameConstants.FB_KEY, GameConstants.FB_SECRET, delegate(string rslt) {
			Debug.LogError("Got app access token: " + rslt);
			LoadFriends();
			GetGraphData();
		});
		
		UtilScript.Log("Got token, wait to call graph: " + token);
		
		// Notified last, after the connect callback and the login action have already run.
		scoreManager.ConnectedToFacebook();
	}
	
	
	/// <summary>
	/// Requests the user's own profile ("me"), handled by fetchFbDataHandler. It then checks
	/// pending app requests through CheckForRequests.
	/// </summary>
	private void GetGraphData()
	{
		UtilScript.Log("Performing facebook graph request...");
		Facebook.instance.graphRequest("me", fetchFbDataHandler);
		
		UtilScript.Log("Checking for app request...");
		CheckForRequests();
	}
	
	private void LoadFriends()
	{
		// Falls back to a FacebookFriendsManager on the same GameObject when the public field is
		// unassigned.
		if (friendsManager == null)
		{
			friendsManager = GetComponent<FacebookFriendsManager>();
		}
		
		// Removing before adding keeps exactly one FillFriendList subscription, although
		// LoadFriends runs on every login.
		friendsManager.FriendsUpdated -= FillFriendList;
		friendsManager.FriendsUpdated += FillFriendList;
		friendsManager.UpdateFriends();
	}
	
	private void FillFriendList()
	{
		friendList.Clear();
		// Friends with and without the app share one dictionary. Assigning through the indexer
		// means a duplicate id keeps the later entry instead of throwing.
		foreach (List<FacebookUser> friends in new[] { friendsManager.FriendsWithApp, friendsManager.FriendsWithoutApp })
		{
			foreach (FacebookUser friend in friends)
			{
				FriendDetails details = new FriendDetails();
				details.uid = friend.FacebookId.ToString();
				details.friendName = friend.FacebookName;
				friendList[details.uid] = details;
			}
		}
	}
	
	/// <summary>
	/// Returns a fixed placeholder text, not null, for an unknown id, including before friends have
	/// loaded.
	/// </summary>
	public string GetNameForId(string id)
	{
		if (friendList.ContainsKey(id))
		{
			return friendList[id].friendName;
		}
		else
		{
			return "friend not found";
		}
	}

	/// <summary>
	/// Returns the same Hashtable only if it has a "data" key holding an ArrayList. Null, a
	/// non-Hashtable, or a wrong shape logs an error and returns null.
	/// </summary>
	public Hashtable ParseOutRoot(object result)
	{
		if (result == null || !(result is Hashtable))
		{
			Debug.LogError("SocialManager.ProcessRequests Result is unexpected format: " + result);
			return null;
		}
		
		
		Hashtable data = (Hashtable)result;
		
		if (!data.ContainsKey("data") || !(data["data"] is ArrayList))
		{
			Debug.LogError("SocialManager.ProcessRequests Result doesn't have expected data root ");
			return null;
		}
		return data;
	
	}
	
	public FacebookFriendsManager friendsManager;

	/// <summary>
	/// Calls the delegate stored by the last DoFacebookLogout, which is not cleared afterwards.
	/// </summary>
	private void loggedOutEvent()
	{
		if (onFbLogout != null)
			onFbLogout();
	}


	
	
	
	
	
	/// <summary>
	/// Every share entry point checks connectivity and stores its inputs in fields. It then shares
	/// at once, or passes the share body to PromptFbConnect as the callback to run after login.
	/// </summary>
	public void ShareHighScore( int hscore )
	{
		if (!CheckInternetConnection()) return;
		highScore = hscore;
		if (!IsConnectedToFB())
		{
			UtilScript.Log("Facebook session not valid, prompt login with permissions");
			PromptFbConnect(new FbConnectSuccess(DoHighScoreShare));
		}
		else
		{
			UtilScript.Log("Facebook session valid, doing post");
			DoHighScoreShare();
		}
	}
	
	
	/// <summary>
	/// Message, link and picture come from the socialDetails settings; the message text built here
	/// embeds highScore, so ShareHighScore must have stored it first.
	/// </summary>
	private void DoHighScoreShare()
	{
		
		ShowFacebookPostDialog(	FetchSettings.GetInstance.GetSetting<string>("I got a new high score of " + highScore + " in #GrumpyBears!",
														"socialDetails", "highScoreMsg"),
								FetchSettings.GetInstance.GetSetting<string>(GameConstants.KITTEN_ASSASSIN_FB_URL,
														"socialDetails", "fbURL"),
								FetchSettings.GetInstance.GetSetting<string>("http://www.bears-game.example/bears/GrumpyBears_Icon.png",
														"socialDetails", "defaultBearImg"));
	}
	
	public void ShareWeaponLevelUp( string weaponName, int lvl )
	{
		if (!CheckInternetConnection()) return;
		weaponLevelUpShared = weaponName;
        weaponLvl = lvl;
		if (!IsConnectedToFB())
		{
			UtilScript.Log("Facebook session not valid, prompt login with permissions");
			PromptFbConnect(new FbConnectSuccess(DoLevelUpShare));
		}
		else
		{
			UtilScript.Log("Facebook session valid, doing post");
			DoLevelUpShare();
		}
	}
	
	private void DoLevelUpShare()
	{
		ShowFacebookPostDialog(	FetchSettings.GetInstance.GetSetting<string>("I leveled up my " + weaponLevelUpShared + " to level " + weaponLvl 
														+ " in #GrumpyBears!", "socialDetails", "weaponLvlMsg"),
								FetchSettings.GetInstance.GetSetting<string>(GameConstants.KITTEN_ASSASSIN_FB_URL,
														"socialDetails", "fbURL"),
								FetchSettings.GetInstance.GetSetting<string>("http://www.bears-game.example/bears/GrumpyBears_Icon.png",
														"socialDetails", "defaultBearImg"));
	}
	
	/// <summary>
	/// Unlike the other share entry points, it passes itself as the connect callback. After login
	/// it therefore repeats the connectivity check and session test before calling DoUnlockShare.
	/// </summary>
	public void ShareUnlockBear()
	{
		if (!CheckInternetConnection()) return;
		if (!IsConnectedToFB())
		{
			UtilScript.Log("Facebook session not valid, prompt login with permissions");
			PromptFbConnect(new FbConnectSuccess(ShareUnlockBear));
		}
		else
		{
			UtilScript.Log("Facebook session valid, doing post");
			DoUnlockShare();
		}
	}
	
	private void DoUnlockShare()
	{
		// The picture URL is built from GameParameters.bearImgURLBase plus imgNameToShare rather
		// than read from settings.
		ShowFacebookPostDialog(	FetchSettings.GetInstance.GetSetting<string>("I unlocked a new bear in #GrumpyBears!",
														"socialDetails", "bearUnlockMsg"),
								FetchSettings.GetInstance.GetSetting<string>(GameConstants.KITTEN_ASSASSIN_FB_URL,
														"socialDetails", "fbURL"),
								GameParameters.bearImgURLBase + imgNameToShare);
	}
	
	
	/// <summary>
	/// Shares the generic message, prompting for login first when no session is valid.
	/// </summary>
	public void DoFacebookLoginAndPost(bool postOnLogin = false)
	{
		if (!CheckInternetConnection()) return;
		if (!IsConnectedToFB())
		{
			UtilScript.Log("Facebook session not valid, prompt login with permissions");
			PromptFbConnect(new FbConnectSuccess(DoGenericShare));
		}
		else
		{
			UtilScript.Log("Facebook session valid, doing post");
			DoGenericShare();
		}
	}
	
	private void DoGenericShare()
	{
		ShowFacebookPostDialog(FetchSettings.GetInstance.GetSetting<string>(GameConstants.KITTEN_SHARE_MESSAGE,
														"socialDetails", "genericMsg"),
								FetchSettings.GetInstance.GetSetting<string>(GameConstants.KITTEN_ASSASSIN_FB_URL,
														"socialDetails", "fbURL"),
								FetchSettings.GetInstance.GetSetting<string>(GameConstants.KITTEN_ASSASSIN_FB_ICON_URL,
														"socialDetails", "icon"));
	}
	
	/// <summary>
	/// Re-enters itself as the connect callback after login. The early return means nothing reaches
	/// FBGiftingManager without a session.
	/// </summary>
	public void RequestGemsFromFriends()
	{
		if (!CheckInternetConnection()) return;
		
		if (!IsConnectedToFB())
		{
			UtilScript.Log("Facebook session not valid, prompt login with permissions");
			PromptFbConnect(new FbConnectSuccess(RequestGemsFromFriends));
			return;
		}
		
		FBGiftingManager.instance.RequestGemsFromFriends();
	}
	
	/// <summary>
	/// On failure it shows an OK dialog and returns false, and callers abort. On success it also
	/// unloads sound assets and unused resources and forces a garbage collection, so every social
	/// action that passes the check frees memory first.
	/// </summary>
	private bool CheckInternetConnection()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Dialog.Instance.ShowOk("Not Connected", "Can't connect, check your internet connectivity", "OK", null);
            return false;
        }
		
		
		SoundManager.instance.ExplicitUnload();
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		return true;
		
	}
	
	/// <summary>
	/// Without a session it only dismisses any open dialog. With a session it hands off to
	/// FBGiftingManager, logging instead of throwing when either singleton is null.
	/// </summary>
	public void CheckForRequests()
    {
        if (!IsConnectedToFB())
        {
            if (Dialog.Instance != null)
            {
                Dialog.Instance.Dismiss();
            }
            else
            {
                Debug.Log("AAAAAA DIALOG INSTANCE NULL");
            }
            return;
        }
		else
        {
			if (FBGiftingManager.instance != null)
			{
				FBGiftingManager.instance.CheckForRequests();
			}
			else
			{
				Debug.Log("AAAAAA FB GIFTING NULL");
			}
		}
    }

    /// <summary>
    /// Sends a Graph DELETE for the request id with an empty parameter map.
    /// </summary>
    public void DeleteRequest(string requestId)
    {
        Debug.Log("Attempting to delete request: " + requestId);

        Dictionary<string, string> parameters = new Dictionary<string, string>();

        FacebookAndroid.graphRequest(requestId, "DELETE", parameters);
    }

    /// <summary>
    /// Null arguments are left out of the map rather than sent as empty values. The feed dialog's
    /// outcome is handled by facebookDialogCompleted or facebookDialogDidntComplete.
    /// </summary>
    private void ShowFacebookPostDialog(string msg, string url, string imgUrl)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
		if (msg != null) parameters.Add("description", msg);
		if (url != null) parameters.Add("link", url);
		if (imgUrl != null) parameters.Add("picture", imgUrl);
		
		FacebookAndroid.showDialog("feed", parameters);
    }
	
	private void fetchFbDataHandler(string error, object result)
	{
		UtilScript.Log("Facebook graph request came back:");
		
		if (error != null)
		{
			UtilScript.LogError(error);
			return;
		}
		
		//print out the data we've parsed
		ResultLogger.logObject(result);
		UtilScript.Log("Facebook result: " + result);
		
		
		
		
		// The cast throws for a non-null value of another type, so only a null result reaches the
		// early return.
		Hashtable data = (Hashtable)result;
		if (data == null) return;
		
		string gender = null;
		int? age = null;
		
		// Only the exact strings male and female map to m and f; any other value leaves gender
		// null and skips the gender call.
		if (data.ContainsKey("gender"))
		{
			string genderStr = (string)data["gender"];
			if (genderStr == "male")
			{
				gender = "m";
			}
			else if (genderStr == "female")
			{
				gender = "f";
			}
		}
		
		if (data.ContainsKey("birthday"))
		{
			string bday = (string)data["birthday"];
			DateTime now = DateTime.Now;
			
			// Age is elapsed days divided by 365, truncated: a birthday 3650 days ago gives 10.
			// Results of 0 or below, or above 150, become null and are not reported.
			DateTime? birthday = UtilScript.ParseFBDate(bday);
			if (birthday != null)
			{
				age = (int)((now - birthday.Value).TotalDays / 365);
				if (age.Value <= 0 || age.Value > 150) age = null;
			}
		}
		
		// A missing key yields null, and concatenating with an empty string turns it into "". A
		// response without an id therefore triggers the logout below.
		myFbID = data["id"] + "";
		myFbName = data["name"] + "";
		
		Debug.Log("MY FACEBOOK ID = " + myFbID + ", name = " + myFbName);
		
		// The logout returns before analytics are set, so a response without an id reports neither
		// gender nor age.
		if (String.IsNullOrEmpty(myFbID))
		{
			DoFacebookLogout();
			return;
		}
		
		if (gender != null)
		{
			FLIPAnalyticsBinding.SetGender(gender);
		}
		
		if (age != null)
		{
			FLIPAnalyticsBinding.SetAge(age.Value);
		}
		
	}
	
	/// <summary>
	/// Classifies the URL case-insensitively. Containing request means app requests were sent, and
	/// the URL goes to FBGiftingManager; containing both success and post_id counts as a feed post.
	/// A null URL dismisses the dialog, and stats are committed in every case.
	/// </summary>
	void facebookDialogCompleted(string url)
	{
		Debug.Log("SocialManager.facebokDialogCompleted: " + url);
		
		if (url != null)
		{
			if (url.ToLower().Contains("request"))
			{
				StatsTracking.logEvent("Sent FB Request");
				
				FBGiftingManager.instance.RequestsSent(url);
			}
			else if (url.ToLower().Contains("success") && url.ToLower().Contains("post_id"))
			{
				Debug.Log("SocialManager.facebokDialogCompleted: logging flurry event");
				StatsTracking.logEvent("Social Activity", "Network", "Facebook");
			}
            
			
		}
		else
		{
			Dialog.Instance.Dismiss();
		}
		
		StatsTracking.CommitLogTransaction();
	}
	
	/// <summary>
	/// Any dialog failure dismisses the shared dialog before logging the message.
	/// </summary>
	void facebookDialogDidntComplete(string errorMessage)
	{
		Dialog.Instance.Dismiss();
		Debug.Log("SocialManager.facebookDialogDidntComplete: " + errorMessage);
	}

	void facebookDialogCompletedWithUrl(string url)
	{
		Debug.Log("SocialManager.facebookDialogCompletedWithUrl: " + url);
		
		
	}

	void facebookDialogFailed(string error)
	{
		Debug.Log("SocialManager.facebookDialogFailed: " + error);
	}
	
	/// <summary>
	/// Logs and commits a social stats event only when error is null.
	/// </summary>
	void fbPostCompletionHandler(string error, object result)
	{
		if (error == null)
		{
			Debug.Log("FB Post succeeded");
			StatsTracking.logEvent("Social Activity", "Network", "Facebook");
	
			
			StatsTracking.CommitLogTransaction();
		}
		else
		{
			Debug.Log("FB Post failed: " + error);
		}
	}

	/// <summary>
	/// The error is shown only through the Inspector-assigned dialog field; if that field is unset,
	/// the failure is only logged.
	/// </summary>
	void loginFailedEvent(string error)
	{
		Debug.Log("Facebook login failed: " + error);
		
		if (dialog != null)
			dialog.ShowOk("Unavailable", "Could not reach facebook at this time, please try " +
							"again later", "Ok", null);
	}
	

	private string GetPostMessage()
	{
		string msg = FetchSettings.GetInstance.GetSetting<string>(GameConstants.KITTEN_SHARE_MESSAGE,
														"socialDetails", "genericMsg");
		string link = FetchSettings.GetInstance.GetSetting<string>(GameConstants.KITTEN_ASSASSIN_FB_URL,
														"socialDetails", "fbURL");
		return msg + " " + link;
	}
	
	
	/// <summary>
	/// Generic share message plus the Twitter link setting, joined by one space; posted both by
	/// DoTweet and after a Twitter login.
	/// </summary>
	private string GetTweetMessage()
	{
		string msg = FetchSettings.GetInstance.GetSetting<string>(GameConstants.KITTEN_SHARE_MESSAGE,
														"socialDetails", "genericMsg");
		string link = FetchSettings.GetInstance.GetSetting<string>(GameConstants.KITTEN_ASSASSIN_TW_URL,
														"socialDetails", "twURL");
		return msg + " " + link;
	
	}

	
	/// <summary>
	/// Does not prompt a login; without a session it logs an error and returns. The apprequests
	/// dialog is filtered to app non-users, and its completion URL goes through
	/// facebookDialogCompleted.
	/// </summary>
	public void DoFacebookInvite()
	{
		if (!CheckInternetConnection()) return;
		
		if (!IsConnectedToFB())
		{
			UtilScript.LogError("Trying to invite on FB without logging in!");
			return;
		}

		string msg = "Nobody likes Streakin' alone!  Join in the fun, download Streaker today!";
		
		string dialog = "apprequests";
		Dictionary<string, string> parms = new Dictionary<string, string>();
		parms.Add("message", msg);
		parms.Add("filters", "app_non_users");
		
		FacebookAndroid.showDialog(dialog, parms);
	}
	
	public void DoFacebookLogin()
	{
		DoFacebookLogin(null);
	}
	
	/// <summary>
	/// Every call overwrites actionOnLogin. With a valid session it calls facebookLogin directly,
	/// which runs the connect callback and reward check without a plugin round trip.
	/// </summary>
	public void DoFacebookLogin(System.Action action)
	{
		//do an internet connectivity check here, since we specify this to the showLoginDialog
        //otherwise it looks like a crappy web browser when it doesn't connect 
        if (!CheckInternetConnection()) return;
		
		UnityEngine.Debug.Log("DoFacebookLogin");
		
		actionOnLogin = action;
		
        // Only birthday read permission is requested; fetchFbDataHandler turns it into an age.
        string[] readPermissions = {"user_birthday",};
		if (IsConnectedToFB())
		{
			 facebookLogin();
		}
		else
		{
	        // Hack: Catch exceptions thrown from closed_and_connected state.
	        try
	        {
				FacebookAndroid.loginWithReadPermissions(readPermissions);
	        }
	        catch (Exception ex)
	        {
				// A thrown error is logged and shown to the user, then a logout is forced;
				// DoFacebookLogout repeats the connectivity check.
				Debug.LogError(ex.Message + " /Stack:" + ex.StackTrace + "/Data:" + ex.Data + "/Source:" + ex.Source);
	            Dialog.Instance.ShowOk("Error Occured", "An error occurred trying to connect to facebook, please try again "
                                    + "later", "Ok", null);
				DoFacebookLogout();
	        }
			
		}
	}
	
	/// <summary>
	/// Replaces onFbLogout with the given delegate, null by default, for loggedOutEvent to call.
	/// With no connectivity it returns before storing or logging out.
	/// </summary>
	public void DoFacebookLogout(FbLogoutSuccess logoutDel = null)
	{
		if (!CheckInternetConnection()) return;
		
		onFbLogout = logoutDel;
		UtilScript.Log("DoFacebookLogout");
		FacebookAndroid.logout();
	}
	
	/// <summary>
	/// The callback is stored before branching, so it stays pending even when the session is
	/// already valid or the Yes/No dialog is declined. The reward offer is shown only when the
	/// reward is enabled and has never been paid; otherwise it logs in straight away.
	/// </summary>
	public void PromptFbConnect(FbConnectSuccess del)
	{
		Debug.Log("Prompt facebook connect");
		if (!CheckInternetConnection()) return;
		
		onFbConnect = del;
		
		if (!IsConnectedToFB())
		{
			if (!FacebookRewardEnabled() || EverConnectedToFB())
			{
				DoFacebookLogin();
			}
			else
			{
				Dialog.Instance.ShowYesNo("Facebook Connect?", 
					"Connect to Facebook and receive " + instance.GetFbReward() + " bucks?" ,"Yes","No",
					DoFacebookLogin );
			}
		}
		else
		{
			Dialog.Instance.ShowOk("Already Connected", "Already connected to Facebook", "OK", null);
		}
	}
	
	/// <summary>
	/// Reads twitterReward from socialDetails, passing 250 as the first argument.
	/// </summary>
	public int GetTwitterReward()
	{
        return FetchSettings.GetInstance.GetSetting<int>(250, "socialDetails", "twitterReward");
	}
	
	
	/// <summary>
	/// Skips the reachability test but repeats the memory cleanup from CheckInternetConnection.
	/// When logged in it posts at once; otherwise it opens the login dialog, and twitterLogin posts
	/// the same text after success.
	/// </summary>
	public void DoTweet(TweetSuccess del = null)
	{
		onTweet = del;
		SoundManager.instance.ExplicitUnload();
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		if (TwitterAndroid.isLoggedIn())
		{
			UtilScript.Log("Show tweet composer to tweet ");
			TwitterAndroid.postUpdate(GetTweetMessage());
		}
		else
		{
			UtilScript.Log("Show twitter OAuth");
			TwitterAndroid.showLoginDialog();
		}
	}
	
	
	
	/// <summary>
	/// Any successful Twitter login posts the tweet, including logins not started by DoTweet.
	/// </summary>
	void twitterLogin(string name = null)
	{
		UtilScript.Log("Successfully logged in to Twitter");
		TwitterAndroid.postUpdate(GetTweetMessage());
	}
	
	void twitterLoginFailed(string error)
	{
		if (dialog != null)
			dialog.ShowOk("Login Failed", "Twitter login failed", "Ok",null);
		
	}
	
	/// <summary>
	/// Runs on each successful plugin request. It shows a confirmation if dialog is set, commits
	/// stats, then calls onTweet, which is not cleared and fires again on later successes.
	/// </summary>
	void twitterPost(object response = null)
	{
		if (dialog != null)
			dialog.ShowOk("Post Succeeded", "Twitter post succeeded!", "Ok",null);
		
		StatsTracking.logEvent("Social Activity", "Network", "Twitter");
		StatsTracking.CommitLogTransaction();
		
		if (onTweet != null)
			onTweet();
		else
			UtilScript.Log("Twitter post: call delegate null?!");
	}
	
	
	
	/// <summary>
	/// Each completed graph request event logs its payload and notifies FBGiftingManager.
	/// </summary>
	public void graphRequestCompletedEvent(object msg)
	{
		Debug.Log("SocialManager.graphRequestCompletedEvent");
		ResultLogger.logObject(msg);
		
		FBGiftingManager.instance.GraphApiCompleted();
	}
	
	/// <summary>
	/// A failure also dismisses any open dialog and shows an error. It still calls
	/// GraphApiCompleted, so the gifting manager learns the request has ended.
	/// </summary>
	public void graphRequestFailedEvent(string msg)
	{
		Debug.Log("SocialManager.graphRequestFailedEvent: " + msg);
		Dialog.Instance.Dismiss();
		Dialog.Instance.ShowOk("An Error Occurred","There was an error while trying to process a Facebook request", "Ok",null);
		FBGiftingManager.instance.GraphApiCompleted();
	}
	
	
	/// <summary>
	/// Rest and reauthorization events are only logged.
	/// </summary>
	public void restRequestCompletedEvent(object msg)
	{
		Debug.Log("SocialManager.restRequestCompletedEvent: ");
		ResultLogger.logObject(msg);
	}
	
	public void restRequestFailedEvent(string msg)
	{
		Debug.Log("SocialManager.restRequestFailedEvent: " + msg);
	}
	
	public void reauthorizationSucceededEvent()
	{
		Debug.Log("SocialManager.reauthorizationSucceededEvent");
	}
	
	public void reauthorizationFailedEvent(string msg)
	{
		Debug.Log("SocialManager.reauthorizationFailedEvent: " + msg);
	}
}
