/*
 * Ad provider tagged "Editor" whose RunAd always returns false, so a runner never waits on it.
 */
using UnityEngine;

public class EditorFakeAdProvider : GameOverAdProvider {
	float lastAdStartTime;
	
	void Start() {
		DontDestroyOnLoad(this);
	}
	
	public override string GetAdTag() {
		return "Editor";
	}
	
	public override bool RunAd() {
		return false;
	}
	
	public override AdStatus GetAdStatus() {
		// lastAdStartTime keeps its default of 0, so this reports Running only during the first
		// real second after startup and Success after that.
		float elapsed = Mathf.Abs(Time.realtimeSinceStartup - lastAdStartTime);
		return elapsed < 1f ? AdStatus.Running : AdStatus.Success;
	}
}
