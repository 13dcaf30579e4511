/// <summary>
/// Holds marker strings and query-style fragments that chat text can carry, each a compile-time
/// constant; nothing here builds or parses them.
/// </summary>
public class ChatConstants
{
    public const string CHAT_VIP_FLAG = "{#&vip&#}";
    public const string CHAT_ALLIANCE_FLAG = "{#&tag&#}";
    public const string TRANSLATION_FLAG = "&lang=";
	public const string PUSH_CUSTOM_FLAG = "{#&i18&#}";
	public const string PUSH_BROADCAST = "{#&bc&#}";

    public const string FORM_SERVER = "&svr=";
}

/// <summary>
/// Dotted string keys naming system chat message kinds, kept apart from the markers above.
/// </summary>
public class PushChatConstants
{
    public const string REQ_STORE = "system.chat.request.alliance.item";
    public const string PLACE_RESOURCE_SITE = "system.chat.place.alliance.rss";
    public const string ADD_BUILDING_DEFENSE = "system.chat.alliance.buildingdefense";
}
