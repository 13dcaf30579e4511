/// <summary>
/// Toggle groups for buttons that act as one choice (TabNavigation.setButtonToggleGroup):
/// CHECKED_DEFAULT is the group that a navigation's tabs share by default.
/// </summary>
public static class UIButtonGroup
{
    public static class ToggleGroup
    {
        public const int CHECKED_DEFAULT = 1;
    }
}
