/// <summary>
/// Whether an item shows in the bag (display_attr, the item table's HIDE_PACK: 1 hides it).
/// </summary>
public enum ItemDisplayState
{
    SHOW = 0,
    HIDE = 1,
}
