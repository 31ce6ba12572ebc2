/*
 * Keeps the latest friend lists and local user fetched from Facebook and answers lookups on them.
 * UpdateFriends attaches a new fetch service to the same game object and subscribes to its
 * callbacks. On success the lists and local user are replaced and FriendsUpdated fires; on failure
 * the error is logged and the previous data stays. The service field is non-null only while a
 * fetch runs, which IsUpdating reports.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FacebookFriendsManager : MonoBehaviour {
	public System.Action FriendsUpdated = () => { };
	
	FacebookFetchFriendsService service = null;
	List<FacebookUser> friendsWithApp = new List<FacebookUser>();
	List<FacebookUser> friendsWithoutApp = new List<FacebookUser>();
	FacebookLocalUser localUser = null;
	
	/// <summary>
	/// Both callbacks clear service, so this turns false once the fetch ends either way.
	/// </summary>
	public bool IsUpdating { get {return service != null;} }
	
	public List<FacebookUser> FriendsWithApp { get {return friendsWithApp;} }
	public List<FacebookUser> FriendsWithoutApp { get { return friendsWithoutApp; } }
	public FacebookLocalUser LocalUser { get { return localUser; } }
	
	public bool HasFriendsWithApp { get { return FriendsWithApp != null && FriendsWithApp.Count > 0; } }
	public bool HasFriendsWithoutApp { get { return FriendsWithoutApp != null && FriendsWithoutApp.Count > 0; } }
	
	public void UpdateFriends()
	{
		// Create a new service to process the calls
		service = gameObject.AddComponent<FacebookFetchFriendsService>();
		service.FetchedFriends += FetchedFriendsSuccess;
		service.FailedWithError += FetchedFriendsFailure;
		service.FetchFriends();
	}
	
	/// <summary>
	/// Until the next successful update the list properties return null; the lookups below check
	/// for that.
	/// </summary>
	public void Reset()
	{
		friendsWithApp = null;
		friendsWithoutApp = null;
		localUser = null;
	}

	public bool UserHasApp(ulong fbId)
	{
		if (friendsWithApp != null)
		{
			FacebookUser user = friendsWithApp.Find(fbUser => fbUser.FacebookId == fbId);
			return user != null;
		}
		return false;
	}
	
	/// <summary>
	/// Fisher–Yates shuffle of a copy, then trims from the end: 5 users with count 3 give 3 random
	/// users, and a count above the list size returns all of them shuffled.
	/// </summary>
	private List<FacebookUser> GetRandomUsers(List<FacebookUser> users, int count)
	{
		List<FacebookUser> list = new List<FacebookUser>(users);       //Copy to a new list
		System.Random rng = new System.Random();
 
		int n = list.Count;
		while (n > 1) {
			n--;
			int k = rng.Next(n + 1);
			var value = list[k];
			list[k] = list[n];
			list[n] = value;
		}
		//Remove excess items
		while (list.Count > count) {
			list.RemoveAt(list.Count - 1);
		}
		return list; //Return the shuffled list.
	}
	
	public FacebookUser GetFbUser(string id)
	{
		UtilScript.Log("GetFbUser for FB Friend with id = "+id);
		// An empty id or "0" returns null before any parsing; friends with the app are searched
		// before the others.
		if (string.IsNullOrEmpty(id) || id == "0")
		{
			return null;
		}
		
		if (friendsWithApp != null)
		{
			foreach(FacebookUser fbUser in friendsWithApp)
			{
				if (fbUser.FacebookId == ulong.Parse(id))
					return fbUser;
			}
		}
		
		if (friendsWithoutApp != null)
		{
			foreach(FacebookUser fbUser in friendsWithoutApp)
			{
				if (fbUser.FacebookId == ulong.Parse(id))
					return fbUser;
			}
		}
		
		return null;
	}
	
	private void FetchedFriendsSuccess(List<FacebookUser> friendsWithApp, List<FacebookUser> 
		friendsWithoutApp, FacebookLocalUser localUser)
	{
		Debug.Log("FetchedFriendsSuccess!!");
		this.friendsWithApp = friendsWithApp;
		this.friendsWithoutApp = friendsWithoutApp;
		this.localUser = localUser;
		service = null;
		// Update complete, notify subscribers.
		FriendsUpdated();	
	}
	
	private void FetchedFriendsFailure(string error)
	{
		Debug.LogError("Failed to fetch friends: " + error);
		service = null;
	}
}
