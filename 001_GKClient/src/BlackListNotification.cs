using System.Collections.Generic;
using GKServer;
using SELSAVIO.MVC;

/// <summary>
/// Carries block-list changes: the alliance's blocked players and alliances, or the reply to a
/// block or unblock; the name-only form just asks listeners to refresh.
/// </summary>
public class BlackListNotification : Notification
{
	public const string GET_ALLIANCE_BLACK_LIST = "GET_ALLIANCE_BLACK_LIST";
	public const string REFRESH_MESSAGE_BLACK_LIST = "REFRESH_MESSAGE_BLACK_LIST";
	public const string REFRESH_ALLIANCE_BLACK_LIST = "REFRESH_ALLIANCE_BLACK_LIST";

	public List<ApiBlackList_player> playerlist;
	public List<ApiBlackList_alliance> alliancelist;
	public ApiAddOrDeleteBlackResponse BlackInfo;

	public BlackListNotification(string notiName) : base(notiName)
	{
	}

	public BlackListNotification(string notiName, List<ApiBlackList_player> playerlist, List<ApiBlackList_alliance> alliancelist) : base(notiName)
	{
		this.playerlist = playerlist;
		this.alliancelist = alliancelist;
	}

	public BlackListNotification(string notiName, ApiAddOrDeleteBlackResponse BlackInfo) : base(notiName)
	{
		this.BlackInfo = BlackInfo;
	}
}
