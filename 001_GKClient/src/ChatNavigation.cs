using System;
using UnityEngine;
using SELSAVIO.MVC;
using GKView;

/// <summary>
/// The chat window: a page per channel (kingdom, alliance and, where the server has it, cross
/// server) under tabs, with an unread mark on the tabs not shown. The pages' sends, page loads,
/// translations, block and tooltip requests go out through the events to the mediator.
/// </summary>
[ContentID("chat_navigation")]
[Register(typeof(ChatNavigationMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class ChatNavigation : GKContent
{
	public ChannelChatView kingdomView;
	public ChannelChatView allianceView;
	/// <summary>
	/// Null where there is no cross-server channel.
	/// </summary>
	public ChannelChatView crossView;
	public GameObject kingdomFlag;
	public GameObject allianceFlag;
	public GameObject crossFlag;
	/// <summary>
	/// Slides the window in when it opens.
	/// </summary>
	public UITweener openTween;

	/// <summary>
	/// (send command, text, button that sent).
	/// </summary>
	public event Action<int, string, GameObject> OnSendMsg;
	/// <summary>
	/// (chat type, page, button that asked).
	/// </summary>
	public event Action<int, int, GameObject> OnLoadMoreChatList;
	/// <summary>
	/// The window closed; the bottom chat strip shows again.
	/// </summary>
	public event Action OnNoticeBottom;
	public event Action OnGetChatList;
	public event Action<ChatVO> OnBlockPlayer;
	public event Action<PrivateMessageTooltipMenu> OnShowTooltipMenu;
	/// <summary>
	/// [text, chat type, message key, source language].
	/// </summary>
	public event Action<string[]> OnTranslation;

	private int currentType;

	public void initData(int type)
	{
		ShowChannel(type);
		if (OnGetChatList != null)
			OnGetChatList();
	}

	public void HandleAnimation()
	{
		if (openTween != null)
		{
			openTween.ResetToBeginning();
			openTween.PlayForward();
		}
	}

	public void OnClose()
	{
		if (OnNoticeBottom != null)
			OnNoticeBottom();
		window.CloseWindow();
	}

	public void OnClickKingdom() { ShowChannel((int)CHAT_TYPE.KINGDOM); }
	public void OnClickAlliance() { ShowChannel((int)CHAT_TYPE.ALLIANCE); }
	public void OnClickCross() { ShowChannel((int)CHAT_TYPE.CROSS); }

	private void ShowChannel(int type)
	{
		if (type == (int)CHAT_TYPE.CROSS && crossView == null)
			type = (int)CHAT_TYPE.KINGDOM;
		currentType = type;
		ChatProxy.Instance.currentChatType = (CHAT_TYPE)type;
		foreach (ChannelChatView view in new ChannelChatView[] { kingdomView, allianceView, crossView })
		{
			if (view == null)
				continue;
			if (view.chatType == type)
				view.Active();
			else
				view.gameObject.SetActive(false);
		}
		GameObject flag = Flag((CHAT_TYPE)type);
		if (flag != null)
			flag.SetActive(false);
	}

	/// <summary>
	/// A message came in on a channel; its tab is marked unless it is the one shown.
	/// </summary>
	public void AddMsgNotify(CHAT_TYPE type)
	{
		GameObject flag = Flag(type);
		if (flag != null && (int)type != currentType)
			flag.SetActive(true);
	}

	private GameObject Flag(CHAT_TYPE type)
	{
		switch (type)
		{
			case CHAT_TYPE.KINGDOM: return kingdomFlag;
			case CHAT_TYPE.ALLIANCE: return allianceFlag;
			case CHAT_TYPE.CROSS: return crossFlag;
		}
		return null;
	}

	/// <summary>
	/// A send was refused (the player is silenced): the page that sent it leaves its busy state.
	/// </summary>
	public void CancelChatMsg(int cmd)
	{
		foreach (ChannelChatView view in new ChannelChatView[] { kingdomView, allianceView, crossView })
		{
			if (view != null && view.sendCmd == cmd)
				view.CancelDoSearching();
		}
	}

	public void SendChat(int cmd, string msg, GameObject trigger)
	{
		if (OnSendMsg != null)
			OnSendMsg(cmd, msg, trigger);
	}

	public void LoadMore(int type, int page, GameObject trigger)
	{
		if (OnLoadMoreChatList != null)
			OnLoadMoreChatList(type, page, trigger);
	}

	/// <summary>
	/// Reached through SendMessageUpwards from a chat bubble.
	/// </summary>
	public void OnChatTranslation(string[] data)
	{
		if (OnTranslation != null)
			OnTranslation(data);
	}

	/// <summary>
	/// Reached through SendMessageUpwards from a chat message's tooltip menu.
	/// </summary>
	public void ShowChatCellTooltipMenuMessage(PrivateMessageTooltipMenu menu)
	{
		if (OnShowTooltipMenu != null)
			OnShowTooltipMenu(menu);
	}

	/// <summary>
	/// Reached through SendMessageUpwards from a chat message's tooltip menu.
	/// </summary>
	public void ChatCellBlockMessage(ChatVO message)
	{
		if (OnBlockPlayer != null)
			OnBlockPlayer(message);
	}
}
