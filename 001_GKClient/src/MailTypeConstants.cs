/// <summary>
/// Where a shared report is sent: the chat command of that channel, as OnSendChatMessage takes it.
/// </summary>
public enum MailTypeConstants
{
    ALLIANCE = NetAPI.SendAPI.CHAT_ALLIANCE,
}
