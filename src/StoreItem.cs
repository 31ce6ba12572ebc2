/// <summary>
/// An item of the store's catalog, bought once. Items that use in-game currency cost price in their
/// currency; the others are bought with real money through InAppPurchase, under their productKey.
/// </summary>
public class StoreItem
{
    public string productKey;
    public bool usesInGameCurrency;
    public InventoryManager.CurrencyType currency;
    public int price;

    public virtual bool isConsumable
    {
        get { return false; }
    }

    public virtual int GetCurrentPrice(StoreManager store)
    {
        return price;
    }

    public InventoryManager.ComsumableType GetCurrencyUsed()
    {
        return (InventoryManager.ComsumableType)currency;
    }
}
