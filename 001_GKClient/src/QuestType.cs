/// <summary>
/// Kinds of timed quests, each with its own notification text.
/// </summary>
public enum QuestType
{
    PERSONAL = 1,
    ALLIANCE = 2,
    VIP = 3,
}
