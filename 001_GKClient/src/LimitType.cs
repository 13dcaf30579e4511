/// <summary>
/// What a castle level achievement condition looks at (first element of the condition).
/// </summary>
public enum LimitType
{
    CITY_LEVEL = 1,
}
