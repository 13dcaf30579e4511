/// <summary>
/// Chat channels as the server numbers them in chatType: 1 kingdom (broadcasts), 2 alliance
/// (i18n pushes), 6 cross-server (messages tagged "&amp;svr="). ALLIANCE_DYNAMIC is the client's
/// own channel for the alliance news list.
/// </summary>
public enum CHAT_TYPE
{
    NONE = 0,
    KINGDOM = 1,
    ALLIANCE = 2,
    ALLIANCE_DYNAMIC = 3,
    CROSS = 6,
}
