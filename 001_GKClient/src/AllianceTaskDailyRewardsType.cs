/// <summary>
/// Kinds of the time-limited (alliance, personal and premium) quests, as the server's type of
/// their lists (16090) and the quests' main type that CityProxy.GetTimeQuestWorker reads.
/// </summary>
public enum AllianceTaskDailyRewardsType
{
    ALLIANCE = 1,
    PERSONAL = 2,
    PREMIUM = 3,
}
