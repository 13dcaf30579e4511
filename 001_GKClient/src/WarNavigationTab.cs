/// <summary>
/// Tabs of the alliance war view.
/// </summary>
public enum WarNavigationTab
{
    AllianceWarBattle = 0,
}
