/// <summary>
/// Chat channels that a shared report is sent to, as CHAT_TYPE numbers them.
/// </summary>
public enum MailTypeConstants
{
    ALLIANCE = 2,
}
