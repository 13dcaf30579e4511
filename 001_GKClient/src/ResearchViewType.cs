/// <summary>
/// Research trees, one view each.
/// </summary>
public enum ResearchViewType
{
    CITY_DEVELOPMENT = 1,
    MILITARY = 2,
    CRAFT = 3,
    FOG = 4,
}
