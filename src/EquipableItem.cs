/// <summary>
/// A store item that, once owned, can be the equipped item.
/// </summary>
public class EquipableItem : StoreItem
{
}
