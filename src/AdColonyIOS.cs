/*
 * Keeps one persistent instance that, on the Google platform only, configures the AdColony SDK for
 * a single zone and subscribes to rewarded-video results. HasVideos is true only when both a plain
 * video and a rewarded video are ready. ShowVideo plays a rewarded one. Each successful result
 * with a positive amount is credited as Coins once the inventory exists, followed by a dialog when
 * one is registered.
 */
using UnityEngine;
using System.Collections;

public class AdColonyIOS : MonoBehaviour 
{
    private const string APP_ID = "YOUR_ADCOLONY_APP_ID";
    private const string ZONE_ID = "YOUR_ADCOLONY_ZONE_ID";

    private static AdColonyIOS sharedInstance;

    public static AdColonyIOS GetInstance
    {
        get
        {
            return sharedInstance;
        }
    }

    private void Awake()
    {
        // A second copy destroys its own GameObject before configuring, so the SDK event gets only
        // the first instance's handler.
        if (sharedInstance != null)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        sharedInstance = this;
        
        if (GameConstants.app_platform != GameConstants.PLATFORM_GOOGLE)
        {
            return;
        }

        AdColony.Configure(FLU.Platform.getAppVersion(), AdColonyIOS.APP_ID, AdColonyIOS.ZONE_ID);
        AdColony.OnV4VCResult += OnV4VCResult;
    }

    public bool HasVideos()
    {
        Debug.Log("AdColony available? -> " + AdColony.IsVideoAvailable(AdColonyIOS.ZONE_ID) + " / " + AdColony.IsV4VCAvailable(AdColonyIOS.ZONE_ID));
        return AdColony.IsVideoAvailable(AdColonyIOS.ZONE_ID) && AdColony.IsV4VCAvailable(AdColonyIOS.ZONE_ID);
    }

    public void ShowVideo()
    {
        AdColony.ShowV4VC(false);
    }

    private void OnV4VCResult(bool success, string name, int amount)
    {
        if (success && amount > 0)
        {
            StartCoroutine(AwardBucksInternal(amount));
        }
    }

    private IEnumerator AwardBucksInternal(int amount)
    {
        // Polls one frame at a time, because a reward can arrive before InventoryManager.instance
        // is set.
        while (InventoryManager.instance == null)
        {
            yield return null;
        }

        // The reward goes to Coins, which the player's texts call bucks, as for the offerwall.
        InventoryManager.instance.AddItemCount(InventoryManager.ComsumableType.Coins, amount, InventoryManager.TransactionType.Earned);

        if (ObjectBroker.Get<Dialog>() != null)
        {
            ObjectBroker.Get<Dialog>().ShowOk("Free Cash", "You have received " + amount + " bucks!", "Yay!", null, true);
        }
        else
        {
            Debug.Log("No dialog found to display free cash message");
        }
    }
}
