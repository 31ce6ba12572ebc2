using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Real-money purchases through the platform's billing store. Prices are asked of the store once per
/// product and kept for the session; a paid product that is in the store's catalog goes to the
/// inventory through the store's purchase rules.
/// </summary>
public class InAppPurchase : MonoBehaviour
{
    public static InAppPurchase instance;

    Dictionary<string, string> prices = new Dictionary<string, string>();

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The store's price text for the product, or "" until the store has answered.
    /// </summary>
    public string GetPrice(string productId)
    {
        if (!prices.ContainsKey(productId))
        {
            prices[productId] = string.Empty;
            BillingStore.RequestPrice(productId, price => prices[productId] = price);
        }
        return prices[productId];
    }

    /// <summary>
    /// Buys the product; done, when given, hears whether it was paid.
    /// </summary>
    public void Purchase(string productId, Action<bool> done)
    {
        BillingStore.Purchase(productId, paid =>
        {
            StoreItem storeItem = StoreManager.instance.GetItem(productId);
            if (paid && storeItem != null)
            {
                StoreManager.instance.purchaseItem(storeItem, InventoryManager.PurchaseType.RealMoney);
            }
            if (done != null)
            {
                done(paid);
            }
        });
    }
}
