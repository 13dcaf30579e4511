/// <summary>
/// Types of alliance mail: a mail to every member (MessageContentType.ALLIANCE_TOALL).
/// </summary>
public enum MsgAllianceType
{
    ALL_PUBLIC_MESSAGE = MessageContentType.ALLIANCE_TOALL,
}
