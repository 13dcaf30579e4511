/// <summary>
/// Kinds of activity events: CROSS_SERVER events run across kingdoms.
/// </summary>
public enum ACTIVITY_EVENT_TYPE
{
    CROSS_SERVER = 2,
}
