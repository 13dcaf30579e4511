/// <summary>
/// Quest mission types (TaskGDS mission type); TaskProxy sends the player to the place where each
/// kind of quest is done. 21 and 22 are recruit and research quests of another kind, which the
/// quest switches take by number beside RECRUIT and TECHNOLOGY.
/// </summary>
public enum MissionTypeConstans
{
    MISSION_TYPE_BUILDING = 1,
    MISSION_TYPE_RECRUIT = 2,
    MISSION_TYPE_TECHNOLOGY = 3,
    MISSION_TYPE_GETMONSTER = 4,
    MISSION_TYPE_HERO = 5,
    MISSION_TYPE_ATTACK_PLAYER = 6,
    MISSION_TYPE_WIN_REDFLAG = 7,
    MISSION_TYPE_JOIN_AN_ALLIANCE = 8,
    MISSION_TYPE_MAKE_RESOURCE = 9,
    MISSION_TYPE_COLLECT_RESOURCE = 10,
    MISSION_TYPE_WALL_DEFENSE = 11,
    MISSION_TYPE_TICK_OFF_TIMES = 12,
    MISSION_TYPE_CHOOSE_MONSTER = 13,
    MISSION_TYPE_CAMP = 14,
    MISSION_TYPE_ALLIANCE_CAMP = 15,
    MISSION_TYPE_BUILD_UNIT = 16,
    MISSION_TYPE_SPEEDUP = 17,
    MISSION_TYPE_BUY_PRODUCT = 18,
    MISSION_TYPE_OPEN_BUFF = 19,
    MISSION_TYPE_WISH = 20,
    MISSION_TYPE_USE_ITEM = 23,
}
