/// <summary>
/// A flag kept as an int (PlayerPrefs): FALSE is also what GetInt answers for a key never set.
/// </summary>
public enum GLOBAL
{
    FALSE = 0,
    TRUE = 1,
}
