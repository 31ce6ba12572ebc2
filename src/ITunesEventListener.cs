/*
 * Holds a reference to an Apple in-app purchase manager; no behaviour.
 */
using UnityEngine;


public class ITunesEventListener : MonoBehaviour
{
	public InAppPurchaseApple inAppManager;
}
