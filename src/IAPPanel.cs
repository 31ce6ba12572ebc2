using System;
using UnityEngine;

/// <summary>
/// The purchase panel: shows while a product is bought through InAppPurchase and hides when the
/// purchase ends.
/// </summary>
public class IAPPanel : MonoBehaviour
{
    public static IAPPanel instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// done, when given, hears whether the product was paid for.
    /// </summary>
    public void ShowAndStartPurchase(string productId, Action<bool> done)
    {
        NGUITools.SetActiveChildren(gameObject, true, false);
        InAppPurchase.instance.Purchase(productId, (bool paid) =>
        {
            NGUITools.SetActiveChildren(gameObject, false, false);
            if (done != null)
            {
                done(paid);
            }
        });
    }
}
