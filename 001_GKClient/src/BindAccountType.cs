/// <summary>
/// Kinds of account that a game account can be bound to.
/// </summary>
public enum BindAccountType
{
    BAT_FB = 1,
    BAT_GP = 2,
    BAT_GC = 3,
    BAT_WX = 4,
    BAT_AZON = 5,
}
