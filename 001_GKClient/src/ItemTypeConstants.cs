/// <summary>
/// Item types (ItemGDS.TYPE). The resource items carry the codes that
/// BuildingProxy.IsEnoughResource returns for a short resource (100 wood, 101 food, 102 stone,
/// 103 ore), which also open the matching quick-get tab; FODDER is the food tab of troop
/// training.
/// </summary>
public enum ItemTypeConstants
{
    NONE = 0,
    SPEEDUP = 1,
    SPEEDUP_BUILDING = 2,
    SPEEDUP_TECH = 3,
    SPEEDUP_TRAIN = 4,
    SPEEDUP_CURE = 5,
    SPEEDUP_FORGE = 6,
    MARCH_SPEED_UP = 7,
    MARCH_RECALL = 8,
    VIP_POINT = 9,
    VIP_ACTIVE = 10,
    LOGIN_CHEST_KEY = 11,
    SPEAKER = 12,
    ROULETTE_SEC_REWARD = 13,
    ALLIANCE_BUILDING_VALUE = 14,
    DRAGON_ADD_CLOSE = 15,
    LUCKY = 16,
    REMOVE = 17,
    SOCKET = 18,
    DRAGON_EXP_ADD = 19,
    DRAGON_SOUL = 20,
    EQUIP_BAG = 21,
    SKILL_RESET = 22,
    RALLY = 23,
    MISSION_REFRESH = 24,
    WOOD = 100,
    FOOD = 101,
    STONE = 102,
    ORE = 103,
    FODDER = FOOD,
}
