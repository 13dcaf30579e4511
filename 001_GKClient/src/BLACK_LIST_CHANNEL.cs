/// <summary>
/// Block-list channels, with NONE at zero and message and alliance after it.
/// </summary>
public enum BLACK_LIST_CHANNEL
{
    NONE        = 0,
    MESSAGE     = 1,
    ALLIANCE    = 2,
}
