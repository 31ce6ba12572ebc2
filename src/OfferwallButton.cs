/*
 * Shows this button only when GameParameters.ShowEarnCoins allows it, and on Amazon only if
 * AdColony videos are available; otherwise Start deactivates the GameObject.
 */
using UnityEngine;

public class OfferwallButton : MonoBehaviour {	
	void Start()
	{
		if (GameParameters.ShowEarnCoins())
		{
			UnityEngine.Debug.Log ("OfferwallButton - Platform: " + GameConstants.app_platform);
			UnityEngine.Debug.Log ("OfferwallButton - AdColonyIOS.GetInstance.HasVideos(): " + AdColonyIOS.GetInstance.HasVideos ());
			if(GameConstants.app_platform == GameConstants.PLATFORM_AMAZON && AdColonyIOS.GetInstance.HasVideos() == false){
				gameObject.SetActive(false);
			}else{
                UnityEngine.Debug.Log ("OfferwallButton - set active true");
				gameObject.SetActive(true);
			}
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
