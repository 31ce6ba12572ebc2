/*
 * Dialog that offers an offerwall and a video. It registers with ObjectBroker and hides its
 * children in Awake. Show reveals them, hiding the offer button on Amazon and the video button
 * when no videos exist. Closing the dialog on Google asks MultiWallAndroid to check for new
 * currency.
 */
using UnityEngine;

public class OfferwallDialog : MonoBehaviour {

    public GameObject videoButton;
    public GameObject offerButton;
    bool vidClicked = false;
    bool offerClicked = false;

    void Awake () {
        ObjectBroker.Register<OfferwallDialog>(this);
		NGUITools.SetActiveChildren(this.gameObject, false, false);
    }

    public void Show () {
		NGUITools.SetActiveChildren(this.gameObject, true, false);
        if (GameConstants.app_platform == GameConstants.PLATFORM_AMAZON) {
            offerButton.SetActive(false);
        }
        if (!AdColonyIOS.GetInstance.HasVideos()) {
            NGUITools.SetActive(videoButton, false);
        }
    }

    void OfferClicked () {
        // Sound, unused assets and garbage are freed before the external screen opens.
        SoundManager.instance.ExplicitUnload();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        MultiWallAndroid.instance.ShowOfferwall();
        offerClicked = true;
    }

    void VideoClicked() {
        SoundManager.instance.ExplicitUnload();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        AdColonyIOS.GetInstance.ShowVideo();
    }
	
	void CloseClicked() {
		NGUITools.SetActiveChildren(this.gameObject, false, false);
        if (GameConstants.app_platform == GameConstants.PLATFORM_GOOGLE) {
            MultiWallAndroid.instance.CheckForNewCurrency();
        }
	}
}
