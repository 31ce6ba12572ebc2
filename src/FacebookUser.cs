/*
 * Holds one Facebook user's id, display name and picture URL, sorts by display name, and offers
 * placeholder lists for testing.
 */
using System;
using System.Collections.Generic;

public class FacebookUser : IComparable
{
	private ulong facebookId;			// Facebook UID
	private string facebookName;		// First Name and Last Initial
	private string facebookProfilePicURL;
	
	public FacebookUser(ulong fbId, string fbName, string fbPicURL)
	{
		this.facebookId = fbId;
		this.facebookName = fbName;
		this.facebookProfilePicURL = fbPicURL;
	}
	
	public ulong FacebookId { get { return facebookId; } } 
	public string FacebookName { get { return facebookName; } } 
	public string FacebookProfilePicURL { get { return facebookProfilePicURL; } }
	
	public override string ToString ()
	{
		return string.Format ("[FacebookUser {0} - {1}]", 
			facebookId, facebookName);
	}
	
	/// <summary>
	/// Builds 30 to 59 users that share id and picture and differ only by a random leading letter
	/// on the name, then sorts them by name.
	/// </summary>
	public static List<FacebookUser> GetMockUsers ()
	{
		List<FacebookUser> list = new List<FacebookUser> ();
		int count = UnityEngine.Random.Range (30, 60);
		for (int i = 0; i < count; i++) {
			list.Add (new FacebookUser (595562048, GetLetter () + "Alex Sample", "https://graph.facebook.com/100000001/picture?type=large"));
		}		
		list.Sort ();
		return list;
	}
	
	public static List<FacebookUser> GetEmptyUsers ()
	{
		return new List<FacebookUser> ();
	}
	
	/// <summary>
	/// Scales Random.value by 25 and offsets from 'a' (97): a value of 0.5 gives 12, which is 'm'.
	/// </summary>
	public static char GetLetter ()
	{
		int num = (int)(UnityEngine.Random.value * 25);
		return (char)(97 + num);
	}
	
	public int CompareTo(object otherObj)
	{
		FacebookUser otherUser = (FacebookUser)otherObj;
		// Compares by name only, with string.CompareTo's culture-sensitive ordering; an argument
		// that isn't a FacebookUser throws on the cast.
		return facebookName.CompareTo(otherUser.facebookName);
	}
}
