/// <summary>
/// How a castle level achievement compares a value with its target (second element of the
/// condition).
/// </summary>
public enum CompareType
{
    EQUAL = 1,
    NOT_EQUAL = 2,
    HIGHER = 3,
    LOWER = 4,
}
