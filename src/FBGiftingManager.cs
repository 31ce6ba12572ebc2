using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Asks friends for gems through the apprequests dialog, and turns the requests the player has
/// received into Bucks, deleting each one from the graph once granted.
/// </summary>
public class FBGiftingManager : MonoBehaviour
{
	public static FBGiftingManager instance;
	
	// Deletes sent whose answer has not come back yet.
	private int pendingDeletes;
	
	void Awake()
	{
		instance = this;
	}
	
	public void RequestGemsFromFriends()
	{
		Dictionary<string, string> parms = new Dictionary<string, string>();
		parms.Add("message", "I'm out of gems! Send me some so I can keep playing.");
		parms.Add("filters", "app_users");
		
		FacebookAndroid.showDialog("apprequests", parms);
	}
	
	public void RequestsSent(string url)
	{
		UtilScript.Log("FBGiftingManager: requests sent: " + url);
	}
	
	public void CheckForRequests()
	{
		Facebook.instance.graphRequest("me/apprequests", RequestsReceived);
	}
	
	/// <summary>
	/// Each request is worth the same number of Bucks, the "gemsPerRequest" setting. The dialog
	/// stays up until every delete has been answered.
	/// </summary>
	private void RequestsReceived(string error, object result)
	{
		if (error != null)
		{
			UtilScript.LogError("FBGiftingManager: reading requests failed: " + error);
			return;
		}
		
		Hashtable root = SocialManager.instance.ParseOutRoot(result);
		if (root == null) return;
		
		ArrayList requests = (ArrayList)root["data"];
		if (requests.Count == 0) return;
		
		int gems = FetchSettings.GetInstance.GetSetting<int>(5, "socialDetails", "gemsPerRequest");
		Dialog.Instance.ShowOk("Collecting Gifts", "Your friends sent you " + (gems * requests.Count) + " gems!",
								"OK", null);
		
		// Set before the first delete, because an answer can arrive during the loop.
		pendingDeletes = requests.Count;
		foreach (Hashtable request in requests)
		{
			InventoryManager.instance.AddItemCount(InventoryManager.ComsumableType.Bucks, gems,
													InventoryManager.TransactionType.Earned);
			SocialManager.instance.DeleteRequest((string)request["id"]);
		}
	}
	
	/// <summary>
	/// Called for each answered delete, failed or not; the last one closes the dialog.
	/// </summary>
	public void GraphApiCompleted()
	{
		pendingDeletes--;
		if (pendingDeletes == 0)
		{
			Dialog.Instance.Dismiss();
		}
	}
}
