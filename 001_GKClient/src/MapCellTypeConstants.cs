/// <summary>
/// Map cell object types that a city move writes: the player's own city, or nothing.
/// </summary>
public enum MapCellTypeConstants
{
    NONE = -1,
    OWN_CITY = 2,
}
