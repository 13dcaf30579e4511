/// <summary>
/// Status of a worker (ApiJobVO.status): idle, busy, or opened and not yet started.
/// </summary>
public enum WorkerStatus
{
    IDLE = 0,
    BUSY = 1,
    OPEN = 2,
}
