/// <summary>
/// State of a dragon (the server's state field). Every state from PREPARE on is a hatched dragon.
/// </summary>
public enum DragonStatus
{
    NONE = 0,
    EGG = 1,
    PREPARE = 2,
    IDLE = 3,
    TRAVALING = 4,
}
