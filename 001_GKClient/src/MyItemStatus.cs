/// <summary>
/// State of a player's item or buff: in use while its time runs.
/// </summary>
public enum MyItemStatus
{
    inuse = 1,
}
