/// <summary>
/// Map object types: the obj_type of a map cell as the server sends it (-1 for an empty tile,
/// 2 a city, 3 a monster, 11 the throne, 13 an alliance building), and the client's own menu and
/// march targets above 100. The lower-case name keys the texts "common.&lt;name&gt;.name".
/// </summary>
public enum MapTypeConstants
{
    NONE = -1,
    MY_CASTLE = 1,
    CITY = 2,
    MONSTER = 3,
    FOOD = 4,
    WOOD = 5,
    STONE = 6,
    ORE = 7,
    GOLD = 8,
    HOME = 9,
    RESIDE = 10,
    THRONE = 11,
    THRONE_TOWER = 12,
    ALLIANCE_BUILDING = 13,
    CAMPSITE = 14,
    ALLIANCE_CAMPSITE = 15,
    MARCH_ROUTE = 100,
    HALLOFWAR = 101,
    HALLOFWAR_ATTACKING = 102,
    JOIN_BATTLE = 103,
}
