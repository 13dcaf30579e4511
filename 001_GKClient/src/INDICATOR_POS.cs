/// <summary>
/// Where a network indicator sits: on the button that asked, over a list, a dialog or the whole
/// screen, or where the caller places it.
/// </summary>
public enum INDICATOR_POS
{
    BUTTON = 0,
    LIST = 1,
    DIALOG = 2,
    SCREEN = 3,
    CUSTOM = 4,
}
