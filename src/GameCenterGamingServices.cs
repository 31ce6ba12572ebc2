/*
 * Wraps UnityEngine.Social for GameCenter: login, the leaderboard UI and reporting scores to one
 * fixed leaderboard ID. Login and score results are only logged, and IsAuthenticated reads the
 * live local-user state rather than caching it.
 */
using UnityEngine;

public class GameCenterGamingServices : GamingServicesProvider {
	private const string LeaderboardID = "com.brinerex.KittenAssassin.score";

	public override bool IsAuthenticated {
		get {
			return UnityEngine.Social.localUser.authenticated;
		}
	}

	public override void Authenticate() {
		UnityEngine.Social.localUser.Authenticate (success => {
			if (success) {
				Debug.Log ("Logged into GameCenter");
			} else {
				Debug.Log ("Failed to log into GameCenter");
			}
		});
	}
	
	public override bool CanShowLeaderboards {
		get {
			return true; 
		}
	}
	
	public override void ShowLeaderboards() {
		if (UnityEngine.Social.localUser.authenticated) {
			UnityEngine.Social.ShowLeaderboardUI();
		} else {
			Dialog.Instance.ShowYesNo(
				"Login to GameCenter?", 
				"Would you like to open the GameCenter app to login to GameCenter?", 
				"Open", "Later", 
				delegate() {
					// Yes version
					Application.OpenURL("gamecenter://");
				}, 
				delegate() {
					// No version
				},
				true, true
			);
		}
	}

	public override void ReportLeaderboardScore (int score)
	{
		Debug.Log("Reporting score: " + score);
		UnityEngine.Social.ReportScore(score, LeaderboardID, success => {
			if (success) {
				Debug.Log("Successfully reported score: " + score);
			} else {
				Debug.Log("Failed to report score: " + score);
			}
		});
	}
}
