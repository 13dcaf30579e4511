/// <summary>
/// Troop categories: UnitsGDS.TYPE, one per training building (TroopProxy maps the barracks,
/// stables, range, chariot workshop and walls to them).
/// </summary>
public enum TroopTypeConstants
{
    BARRACKS = 1,
    STABLES = 2,
    RANGE = 3,
    CHARIOT = 4,
    TRAP = 5,
}
