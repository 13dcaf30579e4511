/// <summary>
/// Types of the map's scene objects (obj_type) as MapProxy sorts them: a player's city, a monster,
/// a post, an alliance post or building, and march lines. TYPE_STABLE is the building type
/// that a rally needs: the hall of war, whose effects the rally's confirm reads.
/// </summary>
public enum SceneObjTypeConstants
{
    PLAYER = (int)MapTypeConstants.CITY,
    MONSTER = (int)MapTypeConstants.MONSTER,
    TYPE_STABLE = (int)BuildingConstants.HALLOFWAR,
    POST = (int)MapTypeConstants.RESIDE,
    ALLIANCE_BUILDING = (int)MapTypeConstants.ALLIANCE_BUILDING,
    ALLIANCE_POST = 16,
    MARCH_LINE = 20,
}
