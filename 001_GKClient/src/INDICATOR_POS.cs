/// <summary>
/// Where NetIndicator places its spinner: over the whole screen, a dialog, a list, a button, or a
/// widget of its own size.
/// </summary>
public enum INDICATOR_POS
{
    SCREEN,
    DIALOG,
    LIST,
    BUTTON,
    CUSTOM,
}
