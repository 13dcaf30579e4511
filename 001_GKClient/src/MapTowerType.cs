/// <summary>
/// Tabs of the map tower list: the player's own towers and the allies'. The name is the tab id.
/// </summary>
public enum MapTowerType
{
    MINE = 0,
    ALLIES = 1,
}
