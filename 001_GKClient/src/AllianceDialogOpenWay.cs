/// <summary>
/// Where the alliance dialog was opened from (its "from" value). The lists that show other
/// alliances pass 0; from these entrances the dialog shows the player's cached alliance at once.
/// </summary>
public enum AllianceDialogOpenWay
{
    TerritoryEntrance = 1,
    TestEntrance = 2,
}
