/// <summary>
/// The in-app purchase manager of the iOS build.
/// </summary>
public class InAppPurchaseApple : InAppPurchase
{
}
