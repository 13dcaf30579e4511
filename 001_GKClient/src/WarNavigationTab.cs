/// <summary>
/// Tabs of the alliance war view, numbered as its pages (AllianceWarView.WarView, from 1).
/// </summary>
public enum WarNavigationTab
{
    AllianceWarBattle = 1,
}
