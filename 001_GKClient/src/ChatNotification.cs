using System.Collections.Generic;
using GKView;
using SELSAVIO.MVC;

/// <summary>
/// Carries chat data for several event names: one message, a channel's list with its total count,
/// a translation reply (msg, type, tag) or the cross channel flag; each constructor fills only its
/// own fields.
/// </summary>
public class ChatNotification : Notification
{
	public ChatVO vo;
	public List<ChatVO> chatList;
	public int maxCount;
	public string msg;
	public int type;
	public string tag;
	public bool isFirst;

	public ChatNotification(string notiName) : base(notiName)
	{
	}

	public ChatNotification(string notiName, ChatVO vo) : base(notiName)
	{
		this.vo = vo;
	}

	public ChatNotification(string notiName, List<ChatVO> chatList, int maxCount) : base(notiName)
	{
		this.chatList = chatList;
		this.maxCount = maxCount;
	}

	public ChatNotification(string notiName, string msg, int type, string tag) : base(notiName)
	{
		this.msg = msg;
		this.type = type;
		this.tag = tag;
	}

	public ChatNotification(string notiName, bool isFirst) : base(notiName)
	{
		this.isFirst = isFirst;
	}
}
