using UnityEngine;

/// <summary>
/// The player's consumable counts, bought items and equipped item, all kept in KeychainPrefs so they
/// survive a restart. A count never saved reads as its first-run amount from GameConstants.
/// </summary>
public class InventoryManager : MonoBehaviour
{
    // Coins and Bucks come first, in CurrencyType's order, so a CurrencyType casts to its ComsumableType.
    public enum ComsumableType { Coins, Bucks, TNT, Catnip }
    public enum CurrencyType { Coins, Bucks }
    public enum TransactionType { Earned, Spent, IAP }
    public enum PurchaseType { InGameCurrency, RealMoney }

    const string NO_ADS_KEY = "noads";
    const string COUNT_PREFIX = "Inventory_Count_";
    const string ITEM_PREFIX = "Inventory_Item_";
    const string EQUIPPED_KEY = "Inventory_Equipped";

    public static InventoryManager instance;

    void Awake()
    {
        instance = this;
    }

    public static int GetConsumableCount(ComsumableType type)
    {
        return instance.GetItemCount(type);
    }

    public int GetItemCount(ComsumableType type)
    {
        return KeychainPrefs.GetInt(COUNT_PREFIX + type, StartAmount(type));
    }

    /// <summary>
    /// How many times the item with this key was bought.
    /// </summary>
    public int GetItemCount(string productKey)
    {
        return KeychainPrefs.GetInt(ITEM_PREFIX + productKey);
    }

    /// <summary>
    /// A negative amount spends. playSound is accepted for the callers; this build has no sounds to play.
    /// </summary>
    public void AddItemCount(ComsumableType type, int amount, TransactionType transactionType, bool playSound = false)
    {
        UtilScript.Log("Inventory " + transactionType + ": " + amount + " " + type);
        KeychainPrefs.SetInt(COUNT_PREFIX + type, GetItemCount(type) + amount);
    }

    /// <summary>
    /// A consumable adds its amount to its consumable type; any other item counts one more purchase of its key.
    /// </summary>
    public void PurchaseItem(StoreItem storeItem, PurchaseType purchaseType)
    {
        ConsumableItem consumable = storeItem as ConsumableItem;
        if (consumable != null)
        {
            AddItemCount(consumable.consumableType, consumable.amount,
                purchaseType == PurchaseType.RealMoney ? TransactionType.IAP : TransactionType.Earned);
        }
        else
        {
            KeychainPrefs.SetInt(ITEM_PREFIX + storeItem.productKey, GetItemCount(storeItem.productKey) + 1);
        }
    }

    public bool IsNoAdsPurchased()
    {
        return GetItemCount(NO_ADS_KEY) > 0;
    }

    /// <summary>
    /// One item is equipped at a time, saved as its place in the store's catalog.
    /// playSound is accepted for the caller; this build has no sounds to play.
    /// </summary>
    public void EquipItem(StoreItem storeItem, bool playSound)
    {
        KeychainPrefs.SetInt(EQUIPPED_KEY, StoreManager.instance.Items.IndexOf(storeItem));
    }

    public bool IsEquipped(StoreItem storeItem)
    {
        return KeychainPrefs.GetInt(EQUIPPED_KEY, -1) == StoreManager.instance.Items.IndexOf(storeItem);
    }

    static int StartAmount(ComsumableType type)
    {
        switch (type)
        {
            case ComsumableType.Coins:
                return GameConstants.START_COINS_AMOUNT;
            case ComsumableType.TNT:
                return GameConstants.START_TNT_AMOUNT;
            case ComsumableType.Catnip:
                return GameConstants.START_CATNIP_AMOUNT;
        }
        return 0;
    }
}
