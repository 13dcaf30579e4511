/*
 * Carries an alliance's id and its new notice to listeners under CHANGE_ALLIANCE_NOTICE.
 */
using SELSAVIO.MVC;

/// <summary>
/// The alliance's notice changed.
/// </summary>
public class AllianceNoticeNotification : Notification
{
    public const string CHANGE_ALLIANCE_NOTICE = "change_alliance_notice";

    public long alliance_id;
    public string notice;

    /// <summary>
    /// Both values are stored as given with no checks, so notice may be null or empty.
    /// </summary>
    public AllianceNoticeNotification(long alliance_id, string notice) : base(CHANGE_ALLIANCE_NOTICE)
    {
        this.alliance_id = alliance_id;
        this.notice = notice;
    }
}
