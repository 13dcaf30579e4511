/// <summary>
/// Troop categories: UnitsGDS.TYPE, one per training building (TroopProxy maps the barracks,
/// range, stables, chariot workshop and walls to them). They follow the troop families of the
/// troop ids (id / 100): 1 infantry, 2 archers, 3 cavalry, 4 chariots; traps are type 10, as the
/// trap board and the quests read it.
/// </summary>
public enum TroopTypeConstants
{
    BARRACKS = 1,
    RANGE = 2,
    STABLES = 3,
    CHARIOT = 4,
    TRAP = 10,
}
