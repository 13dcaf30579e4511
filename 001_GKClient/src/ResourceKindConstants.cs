/// <summary>
/// Kind of a resource tile on the map (MapCellVO.kind): an ordinary tile, a monster's drop or an
/// alliance resource site.
/// </summary>
public enum ResourceKindConstants
{
    NORMAL = 0,
    MON_DROP = 1,
    ALLIANCE = 2,
}
