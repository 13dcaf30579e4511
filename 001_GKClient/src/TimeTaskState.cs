/// <summary>
/// State of a timed quest: collected once its reward is taken.
/// </summary>
public enum TimeTaskState
{
    COLLECTED = 2,
}
