/// <summary>
/// Status of a map merchant as the server sends it.
/// </summary>
public enum MapMerchantStatus
{
    CLOSE = 0,
    OPEN = 1,
    PREPARE = 2,
    START = 3,
    REST = 4,
    RECEIPTING = 5,
}
