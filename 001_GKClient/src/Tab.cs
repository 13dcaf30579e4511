/// <summary>
/// Toggle groups for a TabNavigation's buttons (setButtonToggleGroup): the tabs of one group
/// act as one choice, SINGLE being that group.
/// </summary>
public static class Tab
{
    public static class TabType
    {
        public const int SINGLE = 1;
    }
}
