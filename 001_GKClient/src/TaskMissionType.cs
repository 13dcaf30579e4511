/// <summary>
/// Mission types of quests that the quest list treats apart (TaskGDS.mission_type).
/// </summary>
public enum TaskMissionType
{
    UPGRADE_TOWER = 101,
    VIEW_CLAN = 102,
}
