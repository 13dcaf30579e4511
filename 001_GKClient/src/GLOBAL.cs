/// <summary>
/// Flags kept as ints (in PlayerPrefs and the like): FALSE is 0, the value of a key never set.
/// </summary>
public enum GLOBAL
{
    FALSE = 0,
    TRUE = 1,
}
