/// <summary>
/// Kinds of alliance news messages, each with its own text.
/// </summary>
public enum STRING_MSG_TYPE
{
    JOIN = 1,
    LEAVE = 2,
    KICK_OUT = 3,
    DEMOTE = 4,
    IMPEACH = 5,
    APPOINT = 6,
    CANCEL = 7,
    ALLIANCE_BUILDING = 8,
    ALLIANCE_BUILDING_MOVE = 9,
    ALLIANCE_BUILDING_PLACE = 10,
    ALLIANCE_BUILDING_REMOVE = 11,
}
