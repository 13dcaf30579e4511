/// <summary>
/// Local notifications that the game schedules; each picks its own text.
/// </summary>
public enum TimerNotificationType
{
    CONSTRUCTION_FINISHED = 1,
    RESEARCH_FINISHED = 2,
    TROOP_TRAIN_FINISHED = 3,
    TRAP_BUILD_FINISHED = 4,
    HEAL_FINISHED = 5,
    EQUIPMENT_FINISHED = 6,
    TIME_QUEST = 7,
    QUEST_FREE = 8,
    STAMINA_RECOVER_FINISHED = 9,
    ACTION_RECOVER_FINISHED = 10,
    SOLO_ALLIANCE_EVENT = 11,
    BONUS_WILL_FINISH = 12,
    BONUS_FINISHED = 13,
    LOGIN_CHEST = 14,
    COLLECT_RES = 15,
    DRAGON_BORN = 16,
    DRAGON_STAGE = 17,
}
