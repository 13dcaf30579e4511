/// <summary>
/// Building types: the type_id of a building (1 castle, 2 walls, 5 to 8 the troop buildings,
/// 11 the blacksmith, 16 to 19 farm, logging camp, quarry and mine). The lower-case name keys the
/// texts "building.&lt;name&gt;.name". STONE, IRON, LOGGING, FACTORY and INFIRMARY are the older
/// names of the quarry, mine, logging camp, blacksmith and hospital.
/// </summary>
public enum BuildingConstants
{
    NONE = 0,
    CASTLE = 1,
    WALLS = 2,
    HOSPITAL = 3,
    COLLEGE = 4,
    BARRACKS = 5,
    STABLES = 6,
    RANGE = 7,
    CHARIOT = 8,
    DEPOT = 9,
    DRILLGROUNDS = 10,
    BLACKSMITH = 11,
    MARKET = 12,
    EMBASSY = 13,
    HALLOFWAR = 14,
    WATCHTOWER = 15,
    FARM = 16,
    LOGGINGCAMP = 17,
    QUARRY = 18,
    MINE = 19,
    MILITARYTENT = 20,
    MEDICALTENT = 21,
    MIRACLE = 22,
    PLAZA = 23,
    GROUND = 99,
    STONE = QUARRY,
    IRON = MINE,
    LOGGING = LOGGINGCAMP,
    FACTORY = BLACKSMITH,
    INFIRMARY = HOSPITAL,
}
