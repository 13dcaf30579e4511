/// <summary>
/// Kinds of the alliance quests' daily rewards.
/// </summary>
public enum AllianceTaskDailyRewardsType
{
    PERSONAL = 1,
    ALLIANCE = 2,
    PREMIUM = 3,
}
