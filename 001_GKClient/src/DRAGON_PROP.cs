/// <summary>
/// Pages of the dragon property view.
/// </summary>
public enum DRAGON_PROP
{
    UPGRADE = 0,
    SKILL = 1,
    TALENT = 2,
}
