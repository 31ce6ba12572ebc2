/// <summary>
/// Where a game-over ad stands: still showing, shown to the end, or not shown.
/// </summary>
public enum AdStatus
{
    Running,
    Success,
    Failed
}
