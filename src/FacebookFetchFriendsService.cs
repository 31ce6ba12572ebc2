/*
 * Fetches the signed-in user's Facebook friends with one FQL multi-query and reports them through
 * two callbacks. FetchFriends sends the three named queries as the "q" parameter of a Graph "fql"
 * GET. The response handler passes the reply to ProcessResponse, which uses ParseResultSets to
 * split the "data" array into result sets by name. ParseUsers turns the two friend sets into user
 * lists and ParseLocalUser turns the "me" set into a local user, then FetchedFriends fires.
 * Request or parse failures go to FailedWithError instead, and the component destroys itself after
 * either outcome, so each instance serves one fetch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class FacebookFetchFriendsService : MonoBehaviour
{
	/// <summary>
	/// Three named queries: friends who use the app, friends who don't, and the signed-in user with
	/// email; the names must match the keys ProcessResponse requires.
	/// </summary>
	private const string FQLQuery = "{ " +
		"\"with_app\" : " +
		"\"SELECT uid, first_name, last_name, pic_big FROM user WHERE is_app_user AND uid IN" +
		" (SELECT uid2 FROM friend WHERE uid1 = me())\"," +
		"\"without_app\" : " +
		"\"SELECT uid, first_name, last_name, pic_big FROM user WHERE NOT is_app_user AND " +
		"uid IN (SELECT uid2 FROM friend WHERE uid1 = me())\"," +
		"\"me\" : " +
		"\"SELECT uid, first_name, last_name, pic_big, email FROM user WHERE uid = me()\"" +
		" }";

	public delegate void FetchedFriendsDelegate(List<FacebookUser> friendsWithApp,
		List<FacebookUser> friendsWithoutApp, FacebookLocalUser localUser);
	/// <summary>
	/// No-op defaults let both callbacks be invoked without null checks; subscribers attach with
	/// +=.
	/// </summary>
	public FetchedFriendsDelegate FetchedFriends = (a,b,c) => {};
	public Action<string> FailedWithError = (a) => {};
	
	public void FetchFriends()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object> {
							{ "q", FQLQuery }};

		Facebook.instance.graphRequest("fql", Prime31.HTTPVerb.GET, parameters, (error, response) =>
     		{
				if (error == null)
				{
					if (!ProcessResponse(response))
					{
						FailedWithError("Failed to parse response");
					}
					// A parse failure also reaches this Destroy, so the component goes away
					// whether or not FetchedFriends fired.
					Destroy(this);	// Immediately destroy self after (success|fail) callback.
				}
				else
				{
					FailedWithError(error);
					Destroy(this);	// Immediately destroy self after (success|fail) callback.
				}
			}		
		);
	}
	
	private bool ProcessResponse(object response)
	{
		if (response == null || !(response is Hashtable)) {
			Debug.Log("Failed parsing FB friends list -> response == null || !(response is Hashtable)");
			return false;
		}
		Hashtable root = (Hashtable)response;
		if (!root.ContainsKey("data") || !(root["data"] is ArrayList)) {
			Debug.Log("Failed parsing FB friends list -> !root.ContainsKey(data) || !(root[data] is ArrayList)");
			return false;
		}
		
		Dictionary<string, ArrayList> resultSets = ParseResultSets((ArrayList)root["data"]);
		// All three sets must be present, but an empty set is accepted and yields an empty list or
		// a null local user.
		if (!resultSets.ContainsKey("with_app") || !resultSets.ContainsKey("without_app") || !resultSets.ContainsKey("me")) {
			Debug.Log("Failed parsing FB friends list -> !resultSets.ContainsKey(with_app) || !resultSets.ContainsKey(without_app) || !resultSets.ContainsKey(me)");
			return false;
		}
		
		List<FacebookUser> friendsWithApp = ParseUsers(resultSets["with_app"]);
		List<FacebookUser> friendsWithoutApp = ParseUsers(resultSets["without_app"]);
		FacebookLocalUser localUser = ParseLocalUser(resultSets["me"]);
		
		FetchedFriends(friendsWithApp, friendsWithoutApp, localUser);
		return true;
	}
	
	/// <summary>
	/// Entries that aren't tables, or that lack a string "name" or an array "fql_result_set", are
	/// skipped; a later entry with the same name overwrites an earlier one.
	/// </summary>
	private Dictionary<string, ArrayList> ParseResultSets(ArrayList dataArray)
	{
		Dictionary<string, ArrayList> dict = new Dictionary<string, ArrayList>();
		foreach(object dataObj in dataArray)
		{
			Hashtable dataDict = dataObj as Hashtable;
			if (dataDict != null)
			{
				string name = null;
				ArrayList resultSet = null;
				if (dataDict.ContainsKey("name") && dataDict["name"] is string)
				{
					name = (string)dataDict["name"];
				}
				if (dataDict.ContainsKey("fql_result_set") && dataDict["fql_result_set"] is ArrayList)
				{
					resultSet = (ArrayList)dataDict["fql_result_set"];
				}
				if (name != null && resultSet != null)
				{
					dict[name] = resultSet;
				}
			}
		}
		return dict;
	}
	
	/// <summary>
	/// Rows that aren't tables or that ParseUser rejects are dropped, so the list can be shorter
	/// than the raw set.
	/// </summary>
	private List<FacebookUser> ParseUsers(ArrayList rawUsers)
	{
		List<FacebookUser> users = new List<FacebookUser>();
		foreach (object maybeUser in rawUsers)
		{
			if (maybeUser is Hashtable)
			{
				FacebookUser user = ParseUser((Hashtable)maybeUser);
				if (user != null)
				{
					users.Add(user);
				}
			}
		}
		return users;
	}
	
	private FacebookUser ParseUser(Hashtable userHashtable)
	{
		// A row missing any of these four keys is dropped.
		if (!userHashtable.ContainsKey("uid") || !userHashtable.ContainsKey("first_name")
			|| !userHashtable.ContainsKey("last_name") || !userHashtable.ContainsKey("pic_big"))
		{
			return null;
		}

		long fbId = 0;
		string fbName = null;
		string fbPicURL = null;
		
		// Parse uid
		object rawUID = userHashtable["uid"];
		// A uid of a non-numeric type keeps the row with fbId left at 0; a numeric uid that
		// NumberConverter can't turn into Int64 drops the row.
		if (NumberConverter.IsNumeric(rawUID.GetType()))
		{
			object parsedFbID = NumberConverter.Convert(rawUID, typeof(Int64));
			if (parsedFbID != null) {
				fbId = (System.Int64)parsedFbID;
			} else {
				return null;
			}
		}
		// Parse first_name
		object fn = userHashtable["first_name"];
		if (fn is string)
		{
			fbName = (string)fn;
		}
		else
		{
			return null;
		}
		// Append last_name
		object ln = userHashtable["last_name"];
		if (ln is string)
		{
			string lastName = (string)ln;
			// Only the initial is kept: first name "Ann" and last name "Lee" give "Ann L."; a
			// non-string or empty last name leaves the first name as is.
			if (lastName.Length > 0) { fbName += string.Format(" {0}.", lastName[0]); }
		}
		// Parse pic_big
		object pic = userHashtable["pic_big"];
		if (pic is string)
		{
			fbPicURL = (string)pic;
		}
		else
		{
			return null;
		}
				
		// The signed Int64 from parsing is cast to ulong for storage.
		return new FacebookUser((ulong)fbId, fbName, fbPicURL);
	}
	
	private FacebookLocalUser ParseLocalUser(ArrayList rawData)
	{
		// Only the first row of the "me" set is used; null comes back if that row is missing,
		// fails ParseUser or has no string email.
		if (rawData.Count == 0) { return null; }
		Hashtable rawUser = rawData[0] as Hashtable;
		if (rawUser != null)
		{
			FacebookUser user = ParseUser(rawUser);
			if (user != null && rawUser.ContainsKey("email"))
			{
				object email = rawUser["email"];
				if (email is string)
				{
					return new FacebookLocalUser(user, (string)email);
				}
			}
		}
		return null;
	}
}
