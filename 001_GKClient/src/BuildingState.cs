/// <summary>
/// How a city slot shows its building: standing, or under construction.
/// </summary>
public enum BuildingState
{
    NORMAL = 0,
    Building = 1,
}
