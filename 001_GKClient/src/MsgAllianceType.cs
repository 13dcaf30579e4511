/// <summary>
/// Types of alliance mail: a mail to every member.
/// </summary>
public enum MsgAllianceType
{
    ALL_PUBLIC_MESSAGE = (int)Templates.ALLIANCEMESSAGE_TOALL,
}
