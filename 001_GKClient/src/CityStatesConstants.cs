/// <summary>
/// City states sent in a city's states list. Values 6 to 23 of that list are throne titles
/// (title = state - 6), so city states stay below 6.
/// </summary>
public enum CityStatesConstants
{
    NONE = 0,
    PROTECT = 1,
    BURNING = 2,
    WARNING = 3,
    REINFORCE_TROOPS = 4,
    REINFORCE_RES = 5,
}
