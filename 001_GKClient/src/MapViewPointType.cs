/// <summary>
/// Kinds of view points that clear the fog on the map.
/// </summary>
public enum MapViewPointType
{
    CASTLE = 1,
    TOWER = 2,
    MERCHANT = 3,
    THRONE_TOWER = 4,
    ALLIANCE_BUILDING = 5,
}
