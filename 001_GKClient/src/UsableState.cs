/// <summary>
/// Whether an item can be used from the bag (ItemGDS.USEABLE).
/// </summary>
public enum UsableState
{
    NO = 0,
    YES = 1,
}
