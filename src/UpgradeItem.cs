/// <summary>
/// A store item bought once per level; prices holds the price of each level, from level 1, and a
/// level past the last listed price costs the last listed price.
/// </summary>
public class UpgradeItem : StoreItem
{
    public int[] prices;

    /// <summary>
    /// The level that the next purchase brings: one more than the levels bought so far.
    /// </summary>
    public int GetCurrentUpdateLevel()
    {
        return InventoryManager.instance.GetItemCount(productKey) + 1;
    }

    public override int GetCurrentPrice(StoreManager store)
    {
        return prices[System.Math.Min(GetCurrentUpdateLevel(), prices.Length) - 1];
    }
}
