using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reports SocialManager's high score to the graph once Facebook connects.
/// </summary>
public class FBScoreManager : MonoBehaviour
{
	/// <summary>
	/// A high score of 0 or below is not reported.
	/// </summary>
	public void ConnectedToFacebook()
	{
		int score = SocialManager.instance.highScore;
		if (score <= 0) return;
		
		Dictionary<string, object> parameters = new Dictionary<string, object> {
							{ "score", score.ToString() }};
		Facebook.instance.graphRequest("me/scores", Prime31.HTTPVerb.POST, parameters, ScorePosted);
	}
	
	private void ScorePosted(string error, object result)
	{
		if (error != null)
		{
			UtilScript.LogError("FBScoreManager: score not posted: " + error);
			return;
		}
		UtilScript.Log("FBScoreManager: score posted");
	}
}
