/// <summary>
/// State of a dragon's stage advance (the server's stage_status).
/// </summary>
public enum DragonStageStatus
{
    WAIT = 0,
    TRANSFER = 1,
}
