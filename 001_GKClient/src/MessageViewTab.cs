/// <summary>
/// The tabs of the message window; NONE before one is shown.
/// </summary>
public enum MessageViewTab
{
    NONE,
    NEWS,
    REPORTS,
    MONSTER_REPORT,
    MAILBOX
}
