/// <summary>
/// Building types: the type_id of a building, as the city's lookups name them (CityVO: 10 the
/// embassy, 12 the hall of war, 13 the drill grounds, 14 the college, 15 the hospital, 21 the
/// miracle; 9 the market, 20 and 22 the tents). The lower-case name keys the texts
/// "building.&lt;name&gt;.name", so each value has this one name.
/// </summary>
public enum BuildingConstants
{
    NONE = 0,
    CASTLE = 1,
    WALLS = 2,
    HOSPITAL = 15,
    COLLEGE = 14,
    BARRACKS = 5,
    STABLES = 6,
    RANGE = 7,
    CHARIOT = 8,
    DEPOT = 3,
    DRILLGROUNDS = 13,
    BLACKSMITH = 11,
    MARKET = 9,
    EMBASSY = 10,
    HALLOFWAR = 12,
    WATCHTOWER = 4,
    FARM = 16,
    LOGGINGCAMP = 17,
    QUARRY = 18,
    MINE = 19,
    MILITARYTENT = 20,
    MEDICALTENT = 22,
    MIRACLE = 21,
    PLAZA = 23,
    GROUND = 99,
}
