/// <summary>
/// A store item that adds amount to a consumable count each time it is bought.
/// </summary>
public class ConsumableItem : StoreItem
{
    public InventoryManager.ComsumableType consumableType;
    public int amount;

    public override bool isConsumable
    {
        get { return true; }
    }
}
