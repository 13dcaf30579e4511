/// <summary>
/// Numbers the kinds of goal an activity can demand, from 1 to 25 with no gaps. They cover troops,
/// traps, research, building, resources, monsters, wishes, quests, VIP and missions, plus three
/// tiers of chest claims.
/// </summary>
public enum ACTIVITY_DEMAND_TYPE
{
    KILL_TROOPS = 1,
    DESTORY_TRAPS = 2,
    TRAIN_TROOPS = 3,
    MAKE_TRAPS = 4,
    TREAT_TROOPS = 5,
    REAEARCH_TECHNOLOGY = 6,
    BUILD_AND_UPGRADE = 7,
    ACQUIRE_RESOURCE = 8,
    USE_SPEED_ITEM = 9,
    ATTACK_MONSTERS = 10,
    KILL_MONSTERS = 11,
    KING_WAR = 12,
    MERCHANT = 13,
    FREE_WISH = 14,
    GOLD_WISH = 15,
    TIME_QUEST = 16,
    ACTIVE_TIP = 17,

    MORE_VIP = 18,

    PERSONAL_MISSION = 19,

    VIP_MISSION = 20,

    SMALL_GAME_KILL_MONSTER = 21,              //屠魔达人
    SMALL_GAME_KILL_MONSTER_ADVANCE = 22,      //屠魔专家

    CLAIM_CHEST_BRONZE = 23,                 //青铜领取宝箱
    CLAIM_CHEST_SILVER = 24,                 //白银领取宝箱
    CLAIM_CHEST_GOLD   = 25,                 //黄金领取宝箱
}
