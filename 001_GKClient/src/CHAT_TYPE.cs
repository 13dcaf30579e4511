/// <summary>
/// Chat channels as the server numbers them in chatType: 1 kingdom (broadcasts), 2 alliance
/// (i18n pushes), 5 alliance news, 6 cross-server (messages tagged "&amp;svr="), as ChatProxy lists
/// them.
/// </summary>
public enum CHAT_TYPE
{
    NONE = 0,
    KINGDOM = 1,
    ALLIANCE = 2,
    ALLIANCE_DYNAMIC = 5,
    CROSS = 6,
}
