using UnityEngine;

/// <summary>
/// One channel page of the chat window (kingdom, alliance or cross-server): ChatView with the
/// channel's chat type and send command, passing sends and page loads to the chat window.
/// </summary>
public class ChannelChatView : ChatView
{
	/// <summary>
	/// The channel (a CHAT_TYPE value).
	/// </summary>
	public int chatType;
	/// <summary>
	/// The server command that posts to this channel (12001 kingdom, 12002 alliance, 12004 cross).
	/// </summary>
	public int sendCmd;

	private ChatNavigation Navigation
	{
		get { return GetComponentInParent<ChatNavigation>(); }
	}

	public override void SendMsg(GameObject trigger)
	{
		Navigation.SendChat(sendCmd, sendMsg, trigger);
	}

	/// <summary>
	/// The page became the one shown.
	/// </summary>
	public override void Active()
	{
		gameObject.SetActive(true);
		Refresh();
	}

	public void Refresh()
	{
		RefreshView();
	}

	public override void OnLoadMore(GameObject trigger)
	{
		Navigation.LoadMore(chatType, GetPage(), trigger);
	}
}
