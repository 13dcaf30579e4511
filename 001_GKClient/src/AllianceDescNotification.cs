/*
 * Carries an alliance's id and its new description text to listeners.
 */
using SELSAVIO.MVC;

/// <summary>
/// The alliance's description changed.
/// </summary>
public class AllianceDescNotification : Notification
{
    public long alliance_id;
    public string desc;

    /// <summary>
    /// Named by the literal "AllianceDescNotification", so listeners must match that exact string.
    /// </summary>
    public AllianceDescNotification(long alliance_id, string desc) : base("AllianceDescNotification")
    {
        this.alliance_id = alliance_id;
        this.desc = desc;
    }
}
