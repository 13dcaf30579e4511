/// <summary>
/// Message categories as the message templates ask for them: gathering news come among the
/// system's reports (category 1), alliance mass mails are alliance mail (category 7).
/// </summary>
public enum MsgCategory
{
    Gathering = MessageCategoryConstants.SYSTEM,
    Alliance = MessageCategoryConstants.ALLIANCE,
}
