/// <summary>
/// Whether an item shows in the bag (display_attr).
/// </summary>
public enum ItemDisplayState
{
    HIDE = 0,
    SHOW = 1,
}
