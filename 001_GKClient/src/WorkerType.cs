/// <summary>
/// Job types of the server's workers (ApiJobVO.type). A building job is 10, the type that the
/// tutorial's free-build step waits for; 70 is the VIP worker and 303 a dragon stage job
/// (DRAGON_UPGRADE is its other name).
/// </summary>
public enum WorkerType
{
    BUILDING = 10,
    RESEARCH = 11,
    BARRACKS = 12,
    STABLES = 13,
    RANGE = 14,
    CHAIOT = 15,
    TRAP = 16,
    HOSPITAL = 17,
    EQUIPMENT = 18,
    MARCH = 19,
    CASTLE_FIRE = 20,
    VIP = 70,
    PERSONAL_QUEST = 22,
    ALLIANCE_QUEST = 23,
    VIP_QUEST = 24,
    ALLIANCE_RESEARCH = 25,
    DRAGON_STAGE = 303,
    DRAGON_UPGRADE = DRAGON_STAGE,
}
