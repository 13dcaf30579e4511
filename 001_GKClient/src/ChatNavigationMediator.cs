/*
 * Connects the chat navigation view to the rest of the client. It forwards the view's user events
 * (send, load more, translate, block, tooltip, bottom bar, list request) to network and proxy
 * calls, and routes incoming chat notifications to the alliance, kingdom or cross view. OnRegister
 * and OnRemove add and remove the same view handlers, and OnRemove also removes the window close
 * handler that OnCreate adds. The cross view may be absent, so every path that touches it checks
 * it for null first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.MVC;
using GKView;


public class ChatNavigationMediator : GKContentMediator
{
    public new const string NAME = "ChatNavigationMediator";
	
	public ChatNavigationMediator(object viewComponent) : base(NAME, viewComponent) {
	}
	
	#region handle event 
	public override void OnRegister()
	{
		base.OnRegister();
        this.ChatNavigation.OnSendMsg += SendMsg;
		this.ChatNavigation.OnLoadMoreChatList += LoadMoreChatListByPage;
        this.ChatNavigation.OnNoticeBottom += OnNoticeBottom;
        this.ChatNavigation.OnGetChatList += OnGetChatList;
        this.ChatNavigation.OnBlockPlayer += OnBlockPlayer;
        this.ChatNavigation.OnShowTooltipMenu += HandleOnShowTooltipMenu;
        this.ChatNavigation.OnTranslation += TranslationMsg;
	}

    public override void OnRemove()
    {
        base.OnRemove();
        this.ChatNavigation.OnSendMsg -= SendMsg;
        this.ChatNavigation.OnLoadMoreChatList -= LoadMoreChatListByPage;
        this.ChatNavigation.window.OnCustomCloseHandler -= this.ChatNavigation.OnClose;
        this.ChatNavigation.OnNoticeBottom -= OnNoticeBottom;
        this.ChatNavigation.OnGetChatList -= OnGetChatList;
        this.ChatNavigation.OnBlockPlayer -= OnBlockPlayer;
        this.ChatNavigation.OnShowTooltipMenu -= HandleOnShowTooltipMenu;
        this.ChatNavigation.OnTranslation -= TranslationMsg;
    }
    /// <summary>
    /// Opens the view on the chat type that ChatProxy currently holds.
    /// </summary>
    protected override void OnCreate(System.Object data)
	{
        this.ChatNavigation.window.OnCustomCloseHandler += this.ChatNavigation.OnClose;
        HideHeader();
        this.ChatNavigation.initData((int)ChatProxy.Instance.currentChatType);
        this.ChatNavigation.HandleAnimation();
    }
	
	/// <summary>
	/// Maps each notification name to its handler; a black-list change refreshes all chat views.
	/// </summary>
	public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
	{
        return new Dictionary<string, Action<INotification>>() {
								            {"ADD_CHAT_MSG", AddChatMsg},
                                            {"UPDATE_CHAT_KINGDOM", UpdateKingdomMsg},
                                            {"UPDATE_CHAT_ALLIANCE", UpdateAllianceMsg},
                                            {"UPDATE_CHAT_CROSS", UpdateCrossMsg},
                                            {"UPDATE_TRANSLATION_MSG", UpdateTranslation},
                                            {"REFRESH_MESSAGE_BLACK_LIST", arg => RefreshChatView()},
                                        };
	}
	#endregion
	
	#region get property
	
	private NetProxy NetProxy
    {
        get
        {
            return Facade.RetrieveProxy("NetProxy") as NetProxy;
        }
    }

    #endregion
    #region notification
    /// <summary>
    /// Clears ChatProxy's partition data before the bottom chat is shown or hidden.
    /// </summary>
    public void OnNoticeBottom()
    {
        ChatProxy.Instance.ResetPartionData();
        SendNotification(new DefaultNotication("SHOW_HIDE_BOTTOM_CHAT"));
    }
    public void OnGetChatList()
    {
        // Kingdom and alliance cached lists are always requested, and the cross list only when the
        // cross view exists.
        ChatProxy.Instance.GetChatCacheList(CHAT_TYPE.KINGDOM);
        ChatProxy.Instance.GetChatCacheList(CHAT_TYPE.ALLIANCE);
        if (null != ChatNavigation.crossView)
        {
            ChatProxy.Instance.GetChatCacheList(CHAT_TYPE.CROSS);
        }
        
    }
    
    public void SendMsg(int cmd,string msg,GameObject obj)
    {
        // A silenced player's message is not sent; instead the view is told to cancel it using the
        // same cmd.
        if (!PlayerProxy.Instance.CheckIsSilence())
        {
            NetProxy.Instance.OnSendChatMessage(cmd, msg, null, null, null);
        }
        else {
            ChatNavigation.CancelChatMsg(cmd);
        }
    }

    public void LoadMoreChatListByPage(int type, int Page,GameObject obj)
    {
        // The request is tied to the triggering object through a NetIndicatorVO with Mask set.
        NetProxy.Instance.OnGetChatList(type, Page, new NetIndicatorVO { trigger = obj, Mask = true });
    }

    public void TranslationMsg(string[] data)
    {
        // Expects at least four strings. data[0], data[3] and data[2] are passed in that order
        // along with the current language, and data[1] must parse as an int or Convert.ToInt32
        // throws.
        NetProxy.Instance.OnTranslation(data[0],LanguageManager.currentLanguage.ToString(),data[3],data[2],Convert.ToInt32(data[1]),null,null);
    }

    private void OnBlockPlayer(ChatVO message)
    {
        BlockListProxy blockListProxy = Facade.RetrieveProxy("BlockList") as BlockListProxy;

        // Toggles the block: an unblocked sender is blocked and a blocked one is unblocked. The
        // check uses BlockListProxy.Instance, while the change goes through the proxy taken from
        // the facade.
        if (!BlockListProxy.Instance.IsPlayerBlocked(message.player_id))
        {
            blockListProxy.BlockPlayer(message.player_id, message.player_name);
        }
        else
        {
            blockListProxy.UnBlockPlayer(message.player_id, message.player_name);
        }

    }

    private void RefreshChatView()
    {
        ChatNavigation.allianceView.Refresh();
        ChatNavigation.kingdomView.Refresh();

        if (null != ChatNavigation.crossView)
        {
            ChatNavigation.crossView.Refresh();
        }

    }

    #endregion
    #region notification
    public void AddChatMsg(INotification obj)
    {
        // The notification must be a ChatNotification; otherwise the as-cast gives null and
        // reading vo throws.
        ChatNotification notify = obj as ChatNotification;
        
        CHAT_TYPE type =  (CHAT_TYPE)notify.vo.chatType;

        // The view is told of the new message for its type before the message is added to a list;
        // a type outside the three cases gets only this call.
        ChatNavigation.AddMsgNotify(type);

        switch (type)
        {
            case CHAT_TYPE.ALLIANCE:
                ChatNavigation.allianceView.AddChatMsg(notify.vo);
                break;
            case CHAT_TYPE.KINGDOM:
                ChatNavigation.kingdomView.AddChatMsg(notify.vo);
                break;
            case CHAT_TYPE.CROSS:
                if (null != ChatNavigation.crossView)
                {
                    ChatNavigation.crossView.AddChatMsg(notify.vo);
                }
                break;
        }
    }
    public void UpdateKingdomMsg(INotification obj)
    {
        ChatNotification notify = obj as ChatNotification;
        // Passes the list and maxCount to the kingdom view; the alliance and cross handlers below
        // do the same for their views.
        ChatNavigation.kingdomView.OnUpdate(notify.chatList, notify.maxCount);
    }
    public void UpdateAllianceMsg(INotification obj)
    {
        ChatNotification notify = obj as ChatNotification;
        ChatNavigation.allianceView.OnUpdate(notify.chatList, notify.maxCount);
    }
    public void UpdateCrossMsg(INotification obj)
    {
        ChatNotification notify = obj as ChatNotification;

        if (null != ChatNavigation.crossView)
        {
            ChatNavigation.crossView.OnUpdate(notify.chatList, notify.maxCount);
        }
    }

    public void UpdateTranslation(INotification obj)
    {
        ChatNotification notify = obj as ChatNotification;
        // Here the channel comes from notify.type rather than a chat vo, and tag and msg go to the
        // matching view unchanged.
        switch ((CHAT_TYPE)notify.type)
        {
            case CHAT_TYPE.ALLIANCE:
                ChatNavigation.allianceView.Translation(notify.tag, notify.msg);
                break;
            case CHAT_TYPE.KINGDOM:
                ChatNavigation.kingdomView.Translation(notify.tag, notify.msg);
                break;
            case CHAT_TYPE.CROSS:
                if (null != ChatNavigation.crossView)
                {
                    ChatNavigation.crossView.Translation(notify.tag, notify.msg);
                }
                break;
        }
    }

    private void HandleOnShowTooltipMenu(PrivateMessageTooltipMenu menu)
    {
        // Sets the menu's block state from the same lookup that OnBlockPlayer uses to decide
        // between block and unblock.
        menu.IsSenderBlocked = BlockListProxy.Instance.IsPlayerBlocked(menu.ChatMessage.player_id);
    }
    #endregion
    #region View Property

    /// <summary>
    /// The view component is cast on each access and is null if it is not a ChatNavigation.
    /// </summary>
    public ChatNavigation ChatNavigation{get {return (ViewComponent as ChatNavigation);}}
    #endregion
}
