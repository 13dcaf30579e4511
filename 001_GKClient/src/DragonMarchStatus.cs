/// <summary>
/// Where a dragon is (the server's march_status).
/// </summary>
public enum DragonMarchStatus
{
    IDLE = 0,
    MARCH = 1,
    GARRISON = 2,
}
