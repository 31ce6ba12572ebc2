/*
 * Base for offerwall components: a platform check, setup, an offer check, showing the wall and
 * polling for earned currency.
 */
using UnityEngine;

public abstract class OfferwallProvider : MonoBehaviour {
	public abstract bool SupportsPlatform(RuntimePlatform platform);
	public abstract void InitializeMultiwall();
	public abstract bool HasOffers();
	public abstract void ShowOfferwall();
	public abstract void CheckForNewCurrency();
}
