/// <summary>
/// Kinds of activity events: CROSS_SERVER events (the kingdom-versus-kingdom activity, type 3 of
/// ACTIVITY_TYPE, which the chrome's KVK button opens) run across kingdoms.
/// </summary>
public enum ACTIVITY_EVENT_TYPE
{
    CROSS_SERVER = 3,
}
