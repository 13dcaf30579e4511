using System.Collections.Generic;
using SELSAVIO.MVC;
using GKView;

/// <summary>
/// Chat updates: one new message (vo), a whole channel (chatList and maxCount), a translated
/// message (msg, type, tag) or the cross channel opening (isFirst).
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

    public ChatNotification(string name) : base(name)
    {
    }

    public ChatNotification(string name, ChatVO vo) : base(name)
    {
        this.vo = vo;
    }

    public ChatNotification(string name, List<ChatVO> chatList, int maxCount) : base(name)
    {
        this.chatList = chatList;
        this.maxCount = maxCount;
    }

    public ChatNotification(string name, string msg, int type, string tag) : base(name)
    {
        this.msg = msg;
        this.type = type;
        this.tag = tag;
    }

    public ChatNotification(string name, bool isFirst) : base(name)
    {
        this.isFirst = isFirst;
    }
}
