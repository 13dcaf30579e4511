/// <summary>
/// State of a quest (the server's status).
/// </summary>
public enum TaskState
{
    COMPLETED = 2,
}
