using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// The store: loads its items from the catalog and leaves the rules (ownership, prices paid,
/// equipping) to the game's subclass.
/// </summary>
public abstract class StoreManager : MonoBehaviour
{
    public static StoreManager instance;

    /// <summary>
    /// Every item of the catalog, in catalog order: consumables, upgrades, equipables, then the others.
    /// </summary>
    public List<StoreItem> Items;

    public abstract string STORE_ROOT_PATH();
    public abstract string DLC_CLOUD_BUCKET();
    public abstract bool DLC_ENABLED();
    public abstract string CURRENCY_NAME();
    protected abstract void InitializePreview();
    public abstract void UpdateConsumableValues();
    public abstract int GetCurrentBalance();
    public abstract bool isOwned(StoreItem storeItem);
    public abstract bool canPurchase(StoreItem storeItem);
    public abstract bool isEquipped(StoreItem storeItem);
    public abstract void purchaseItem(StoreItem storeItem, InventoryManager.PurchaseType purchaseType);
    public abstract void SaveEquippedItem(StoreItem storeItem);

    /// <summary>
    /// Reads Catalog.json under STORE_ROOT_PATH in the resources, then runs the preview and consumable hooks.
    /// </summary>
    protected void InitStoreManager()
    {
        instance = this;
        JObject catalog = JObject.Parse(Resources.Load<TextAsset>(STORE_ROOT_PATH() + "/Catalog").text);
        Items = new List<StoreItem>();
        Items.AddRange(catalog["consumables"].ToObject<List<ConsumableItem>>());
        Items.AddRange(catalog["upgrades"].ToObject<List<UpgradeItem>>());
        Items.AddRange(catalog["equipables"].ToObject<List<EquipableItem>>());
        Items.AddRange(catalog["items"].ToObject<List<StoreItem>>());

        InitializePreview();
        UpdateConsumableValues();
    }

    public StoreItem GetItem(string productKey)
    {
        return Items.Find(item => item.productKey == productKey);
    }
}
