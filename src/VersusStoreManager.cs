/*
 * Adapts the shared StoreManager to this game. The store root path is "Products", downloadable
 * content is off, the balance is the Coins count, and ownership, equipping and purchases go
 * through InventoryManager. A purchase paid in game currency subtracts the price, reports the
 * spend and the remaining Coins and Bucks to FLIP analytics, then records the item.
 */
using UnityEngine;

public class VersusStoreManager : StoreManager
{
    #region Initialization
    public VersusStoreManager() : base()
    {
    }

    public override string STORE_ROOT_PATH()
    {
        return "Products";

    }

    public override string DLC_CLOUD_BUCKET()
    {
        return "BrinerexExplosios";
    }

    public override bool DLC_ENABLED()
    {
        return false;
    }

    public override string CURRENCY_NAME()
    {
        return "Rings"; // doesn't matter
    }

    void Start()
    {
        InitStoreManager();
    }
    #endregion Initialization


    protected override void InitializePreview()
    {
    }

    public override void UpdateConsumableValues()
    {
    }

    public override int GetCurrentBalance()
    {
        return InventoryManager.GetConsumableCount(InventoryManager.ComsumableType.Coins);
    }

    public override bool isOwned(StoreItem storeItem)
    {
        // Consumables and upgrades never count as owned, so canPurchase always allows them again;
        // other items are owned while the inventory holds at least one.
        if (storeItem is ConsumableItem || storeItem is UpgradeItem)
            return false;

        // Check to see if the player still owns this item!
        return (InventoryManager.instance.GetItemCount(storeItem.productKey) > 0);
    }

    public override bool canPurchase(StoreItem storeItem)
    {
        if (storeItem.isConsumable)
            return true;

        if (isOwned(storeItem))
        {
            return false;
        }

        return true;
    }

    public override bool isEquipped(StoreItem storeItem)
    {
        return InventoryManager.instance.IsEquipped(storeItem);
    }

    public override void purchaseItem(StoreItem storeItem, InventoryManager.PurchaseType purchaseType)
    {
        CheckStoreAchievements(storeItem, purchaseType);
        if (storeItem.usesInGameCurrency)
        {
            // Example: a price of 50 paid in Coins calls AddItemCount(Coins, -50) as a Spent
            // transaction before anything is reported.
            int resourcesCost = storeItem.GetCurrentPrice(this);
            InventoryManager.ComsumableType resourceType = storeItem.GetCurrencyUsed();
            InventoryManager.instance.AddItemCount(resourceType, -resourcesCost,
                InventoryManager.TransactionType.Spent);

            // Only the currency spent gets an amount; a currency other than Bucks or Coins sets no
            // amount on spendValues.
            FLIPCurrencyValues spendValues = new FLIPCurrencyValues();
            if (resourceType == InventoryManager.ComsumableType.Bucks)
            {
                spendValues.SetAmount((int)InventoryManager.CurrencyType.Bucks, resourcesCost);
            }
            else if (resourceType == InventoryManager.ComsumableType.Coins)
            {
                spendValues.SetAmount((int)InventoryManager.CurrencyType.Coins, resourcesCost);
            }
            string itemName = storeItem.productKey;
            if (storeItem is UpgradeItem)
            {
                UpgradeItem upgradeItem = (UpgradeItem)storeItem;
                // Upgrade spends carry the level, which is read before PurchaseItem runs: key
                // "wrench" at level 2 is reported as "wrench_2".
                itemName = itemName + "_" + upgradeItem.GetCurrentUpdateLevel();
            }

            FLIPCurrencyValues totalValues = new FLIPCurrencyValues();
            // Read after the subtraction, so these are the balances left; CurrencyType values are
            // cast to ComsumableType for the lookup.
            totalValues.SetAmount((int)InventoryManager.CurrencyType.Bucks,
                InventoryManager.instance.GetItemCount((InventoryManager.ComsumableType)InventoryManager.CurrencyType.Bucks));
            totalValues.SetAmount((int)InventoryManager.CurrencyType.Coins,
                InventoryManager.instance.GetItemCount((InventoryManager.ComsumableType)InventoryManager.CurrencyType.Coins));

            FLIPAnalytics.SpentCurrency(spendValues, totalValues, itemName);
        }

        // Every purchase ends here, whether or not it was paid in game currency.
        InventoryManager.instance.PurchaseItem(storeItem, purchaseType);
    }

    public override void SaveEquippedItem(StoreItem storeItem)
    {
        if (storeItem is EquipableItem)
        {
            InventoryManager.instance.EquipItem(storeItem, false);
        }
    }

    void CheckStoreAchievements(StoreItem storeItem, InventoryManager.PurchaseType purchaseType)
    {
    }
}
