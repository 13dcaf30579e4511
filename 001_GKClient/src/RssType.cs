/// <summary>
/// Building types of resource-help targets: the alliance defence building.
/// </summary>
public enum RssType
{
    DEFENSE_BUILDING = 3,
}
