/// <summary>
/// Quest classification (TaskGDS.classification): RECOMMEND quests are the suggested ones.
/// </summary>
public enum TaskClassificationType
{
    RECOMMEND = 1,
}
