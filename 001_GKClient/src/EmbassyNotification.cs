using SELSAVIO.MVC;

/// <summary>
/// Embassy reinforcement changes; obj carries the new list or the recalled job's id.
/// </summary>
public class EmbassyNotification : Notification
{
    public EmbassyNotification(string name = "EmbassyNotification", object obj = null) : base(name, obj)
    {
    }
}
