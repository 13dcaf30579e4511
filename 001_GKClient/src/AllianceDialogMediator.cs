/*
 * Connects the alliance dialog view to the alliance, player and network proxies and to the
 * notification system. OnRegister attaches a handler to each of the dialog's events, and OnRemove
 * detaches the same set. OnCreate reads the alliance id and opening route from its data
 * dictionary, fills the dialog at once from the cached alliance for two routes, and fills it again
 * when the server's alliance info arrives. Most button handlers open a named content inside the
 * dialog's window, or a top-level message window. The join and cancel handlers send requests and
 * update AllianceProxy's applied dictionary in their callbacks, and the listed notifications push
 * notice, description, message and membership changes back into the dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKClient;
using GKView;
using GKServer;
using UnityEngine;

public class AllianceDialogMediator : GKContentMediator
{
    public new const string NAME = "AllianceDialogMediator";

    /// <summary>
    /// Set in OnCreate from data["id"] and used only for the server alliance-info request; the
    /// handlers read ids from AllianceDialog.allianceVO or the proxies instead.
    /// </summary>
    private long allianceID;

    public AllianceDialogMediator(object viewComponent)
        : base(NAME, viewComponent)
    {}

    /// <summary>
    /// The cast uses 'as', so this is null when the view component is not an AllianceDialog. Only
    /// the asynchronous callbacks check for null; the button handlers dereference it directly.
    /// </summary>
    public AllianceDialog AllianceDialog
    {
        get { return ViewComponent as AllianceDialog; }
    }


    public override void OnRegister()
    {
        base.OnRegister();
        // Every subscription added here has a matching removal in OnRemove. A handler added here
        // without one there would stay attached to the dialog after the mediator is removed.
        AllianceDialog.OnSendMessageHandler += OnSendMessageHandler;
        AllianceDialog.OnMassMessageHandler += OnMassMessageHandler;
        AllianceDialog.OnAllianceGiftHandler += OnAllianceGiftHandler;
        AllianceDialog.OnEditNoticeHandler += OnEditNoticeHandler;
        AllianceDialog.OnAllianceBattlesHandler += OnAllianceBattlesHandler;
        AllianceDialog.OnAllianceStoreHander += OnAllianceStoreHander;
        AllianceDialog.OnAllianceHelpHandler += OnAllianceHelpHandler;
        AllianceDialog.OnAllianceTerritoryHandler += OnAllianceTerritoryHandler;
        AllianceDialog.OnAllianceSettingsHandler += OnAllianceSettingsHandler;
        AllianceDialog.OnAllianceSendInvitesHandler += OnAllianceSendInvitesHandler;
        AllianceDialog.OnAllianceMessageBlockHandler += OnAllianceMessageBlockHandler;
        AllianceDialog.OnAllianceViewRankHandler += OnAllianceViewRankHandler;
        AllianceDialog.OnAllianceDonateRankHandler += OnAllianceDonateRankHandler;
        AllianceDialog.OnAllianceDisbandQuitHandler += OnAllianceDisbandQuitHandler;
        AllianceDialog.OnAllianceEditDescHandler += OnAllianceEditDescHandler;
        AllianceDialog.OnAllianceCommentsHandler += OnAllianceCommentsHandler;
        AllianceDialog.OnAllianceMembersHandler += OnAllianceMembersHandler;
        AllianceDialog.OnAllianceJoinHandler += OnAllianceJoinHandler;
        AllianceDialog.OnOpenMarketHandler += OnOpenMarketHandler;
        AllianceDialog.OnOpenReinforceHandler += OnOpenReinforceHandler;
        AllianceDialog.OnGetDynamicMsgListHandler += OnGetDynamicMsgListHandler;
        AllianceDialog.OnUpdateDynamicNumberHandler += OnUpdateDynamicNumberHandler;
        AllianceDialog.OnAllianceTechHandler += OnAllianceTechHandler;

        // Requests page 0 of the alliance chat list as soon as the mediator is registered. It
        // passes null where OnGetDynamicMsgListHandler passes a NetIndicatorVO.
        NetProxy.Instance.OnGetChatList((int)CHAT_TYPE.ALLIANCE, 0, null);
    }

    public override void OnRemove()
    {
        base.OnRemove();
        // Mirrors OnRegister line for line, so each handler is detached exactly once.
        AllianceDialog.OnSendMessageHandler -= OnSendMessageHandler;
        AllianceDialog.OnMassMessageHandler -= OnMassMessageHandler;
        AllianceDialog.OnAllianceGiftHandler -= OnAllianceGiftHandler;
        AllianceDialog.OnEditNoticeHandler -= OnEditNoticeHandler;
        AllianceDialog.OnAllianceBattlesHandler -= OnAllianceBattlesHandler;
        AllianceDialog.OnAllianceStoreHander -= OnAllianceStoreHander;
        AllianceDialog.OnAllianceHelpHandler -= OnAllianceHelpHandler;
        AllianceDialog.OnAllianceTerritoryHandler -= OnAllianceTerritoryHandler;
        AllianceDialog.OnAllianceSettingsHandler -= OnAllianceSettingsHandler;
        AllianceDialog.OnAllianceSendInvitesHandler -= OnAllianceSendInvitesHandler;
        AllianceDialog.OnAllianceMessageBlockHandler -= OnAllianceMessageBlockHandler;
        AllianceDialog.OnAllianceViewRankHandler -= OnAllianceViewRankHandler;
        AllianceDialog.OnAllianceDonateRankHandler -= OnAllianceDonateRankHandler;
        AllianceDialog.OnAllianceDisbandQuitHandler -= OnAllianceDisbandQuitHandler;  
        AllianceDialog.OnAllianceEditDescHandler -= OnAllianceEditDescHandler;
        AllianceDialog.OnAllianceCommentsHandler -= OnAllianceCommentsHandler;
        AllianceDialog.OnAllianceMembersHandler -= OnAllianceMembersHandler;
        AllianceDialog.OnAllianceJoinHandler -= OnAllianceJoinHandler;
        AllianceDialog.OnOpenMarketHandler -= OnOpenMarketHandler;
        AllianceDialog.OnOpenReinforceHandler -= OnOpenReinforceHandler;
        AllianceDialog.OnGetDynamicMsgListHandler -= OnGetDynamicMsgListHandler;
        AllianceDialog.OnUpdateDynamicNumberHandler -= OnUpdateDynamicNumberHandler;
        AllianceDialog.OnAllianceTechHandler -= OnAllianceTechHandler;
    }

    /// <summary>
    /// The data must be a Dictionary&lt;string, object&gt; holding "id" and "from". A missing key
    /// throws KeyNotFoundException, while "isUI" is optional and defaults to false.
    /// </summary>
    protected override void OnCreate(object data)
    {
        base.OnCreate(data);
        SetTitle(I18n.T("common.alliance"));
        // Buttons are hidden before any alliance data is shown. They stay hidden until one of the
        // AllianceDialog.OnCreate calls below runs.
        AllianceDialog.hideButtons();

        var vals = data as Dictionary<string, object>;
        allianceID = Convert.ToInt64(vals["id"]);
        int from = Convert.ToInt32(vals["from"]);

        // Only for the territory and test routes is the dialog filled immediately from the cached
        // AllianceProxy.alliance. Every other route shows nothing until the server reply below
        // arrives.
        if (from == (int)AllianceDialogOpenWay.TerritoryEntrance || from == (int)AllianceDialogOpenWay.TestEntrance)
        {
            AllianceDialog.OnCreate(AllianceProxy.Instance.alliance, from);
        }

        // The reply can come after the dialog has closed. The callback therefore checks that the
        // dialog, its window and frame still exist and that the frame still holds this window id
        // before filling it.
        NetProxy.Instance.OnGetAllianceInfo(allianceID, delegate(AllianceVO alliance)
        {
            if (AllianceDialog != null && AllianceDialog.window != null && AllianceDialog.window.frame != null && AllianceDialog.window.frame.HasWindow(AllianceDialog.window.id))
            {
                AllianceDialog.OnCreate(alliance, from);
            }
        });

        bool isUI = false;
        if (vals.ContainsKey("isUI"))
        {
            isUI = Convert.ToBoolean(vals["isUI"]);
        }
        // Runs only when the proxy reports a first open and the caller passed isUI true. The
        // first-open state is sent to the server first, and the join notification is raised in its
        // callback, and only for a player who is not the leader.
        if (AllianceProxy.Instance.IsFirstOpen && isUI)
        {
            NetProxy.Instance.OnUpdateAllianceFirstState(delegate()
            {
                if (!AllianceProxy.Instance.isLeader)
                {
                    startFTE();
                }
            });
        }
    }

    void startFTE()
    {
        SendNotification(new DefaultNotication("start_join_alliance_fte"));
    }

    /// <summary>
    /// Stores the count in PlayerPrefs under "alliance_dynamic_number" before ChangeDynamic runs,
    /// so the value survives between sessions.
    /// </summary>
    void OnUpdateDynamicNumberHandler(int count)
    {
        PlayerPrefs.SetInt("alliance_dynamic_number", count);
        AllianceDialog.ChangeDynamic();
    }

    void OnAllianceTechHandler()
    {
        AllianceDialog.window.ShowContent("alliance_research_board_view", null);
    }

    void OnAllianceGiftHandler()
    {
        AllianceDialog.window.ShowContent("alliance_gift_content", null);
    }

    /// <summary>
    /// Opens the shared message window to edit the announcement. The value 125 is used both as
    /// "num" in the character-limit text and as the final limit argument, so the two stay equal if
    /// changed together.
    /// </summary>
    void OnEditNoticeHandler()
    {
        TopWindow.instance.Show("sendmessage_content",
                                new SendMessageVO(I18n.T("common.edit.announcement"), (val) =>
                                                                                      {
                                                      // Only null or empty text is rejected here, with an
                                                      // alert and a false result. Non-empty text goes to
                                                      // EditNotice and returns true.
                                                      if (string.IsNullOrEmpty(val))
                                                      {
                                                          GKAlert.Show(I18n.T("alliance.notice.empty"), string.Empty);
                                                          return false;
                                                      }
                                                      AllianceProxy.Instance.EditNotice(val);
                                                      return true;
                                                  }, I18n.T("common.characterlimit", new Dictionary<string, object>()
                                                                                                            {
                                                                                                                {"num", 125}
                                                                                                            }), string.Empty, I18n.T("common.send"), 125));
    }

    /// <summary>
    /// Empty text puts the dialog's previous description back and alerts. Non-empty text goes to
    /// ChangeAllianceDesc, whose callback shows the "alert.notice.server.21011" message and also
    /// restores the description.
    /// </summary>
    void OnAllianceEditDescHandler(string desc)
    {
        if (string.IsNullOrEmpty(desc))
        {
            AllianceDialog.RestoreAllianceDesc();
            GKAlert.Show(I18n.T("alliance.desc.empty"), string.Empty);
        }
        else
        {
            AllianceProxy.Instance.ChangeAllianceDesc(desc, delegate()
            {
                GKAlert.Show(I18n.T("alert.notice.server.21011"), string.Empty);
                AllianceDialog.RestoreAllianceDesc();
            });
        }
    }

    void OnAllianceMessageBlockHandler()
    {
        AllianceDialog.window.ShowContent("alliance_block_list" ,AllianceDialog.allianceVO.Id);
    }

    void OnAllianceViewRankHandler()
    {
        AllianceDialog.window.ShowContent("alliance_rank_preview", null);
    }

    void OnAllianceDonateRankHandler()
    {
        AllianceDialog.window.ShowContent("alliance_donate_rank_content", null);
    }

    /// <summary>
    /// Only sends the quit request. The window is closed in QuitAlliance, when an
    /// exitAllianceNotication for the local player arrives.
    /// </summary>
    void OnAllianceDisbandQuitHandler()
    {
        AllianceProxy.Instance.QuitAlliance();
    }

    void OnAllianceCommentsHandler()
    {
        if (AllianceDialog.allianceVO != null)
        {
            AllianceDialog.window.ShowContent("alliance_comment_content", AllianceDialog.allianceVO.Id);
            // The comments are marked as read when the comment content is opened, and only when
            // allianceVO is loaded.
            AllianceTipProxy.Instance.UpdateReadCommmentCount();
        }
    }

    void OnAllianceMembersHandler()
    {
        if (AllianceDialog.allianceVO != null)
        {
            // The members content receives a three-element array: the alliance id, 0 and the VO
            // itself. The market and reinforce handlers pass two elements, with a state from
            // AllianceMembersViewState instead.
            AllianceDialog.window.ShowContent("alliancemembersview_content",
                                              new object[]
                                                  {AllianceDialog.allianceVO.Id, 0, AllianceDialog.allianceVO});
        }
    }

    void OnSendMessageHandler()
    {
        if (AllianceDialog.allianceVO != null)
        {
            Dictionary<string, object> val = new Dictionary<string, object>();
            val["playername"] = AllianceDialog.allianceVO.leaderName;
            // The title's "playername" value is the leader's name. The callback trims the text and
            // returns false for blank input, so whitespace-only messages are never sent. It reads
            // allianceVO when the message is sent, not when the window opens.
            SendMessageVO sendMessageVO = new SendMessageVO(I18n.T("common.sendmessage", val), (message) =>
            {
                if (!string.IsNullOrEmpty(message.Trim()))
                {
                    MessageProxy.Instance.SendMessage(AllianceDialog.allianceVO.leaderId, message, true);
                    return true;
                }
                return false;
            });

            TopWindow.instance.Show("sendmessage_content", sendMessageVO);
        }
    }

    void OnMassMessageHandler()
    {
        if (AllianceDialog.allianceVO != null)
        {
            Dictionary<string, object> val = new Dictionary<string, object>();
            val["playername"] = I18n.T("common.toall");
            SendMessageVO sendMessageVO = new SendMessageVO(I18n.T("common.sendmessage", val), (message) =>
            {
                if (!string.IsNullOrEmpty(message.Trim()))
                {
                    // The literal prefix is prepended unchanged to the text before it is sent to
                    // all members. Blank input returns false, as in OnSendMessageHandler.
                    AllianceProxy.Instance.SendMessageToAll("{#&vip&#}" + message);
                    return true;
                }
                return false;
            });

            TopWindow.instance.Show("sendmessage_content", sendMessageVO);
        }
    }

    /// <summary>
    /// If the player has already applied, the apply id is looked up by the alliance id as a string,
    /// and a missing key throws KeyNotFoundException. Otherwise the dialog window is hidden before
    /// the join request is sent.
    /// </summary>
    void OnAllianceJoinHandler() {
        if (AllianceDialog.allianceVO == null) {
            return;
        }
        if (AllianceDialog.isAppliedAlliance) {
            long applyId = AllianceProxy.Instance.AppliedDictionary[AllianceDialog.allianceVO.Id.ToString()];
            NetProxy.Instance.OnCancelAllianceApplied (applyId, callBackCancelAllianceApply);
        } else {
            GKFrameManager.Instance.Hide(AllianceDialog.window.id);
            NetProxy.Instance.OnJoinAlliance(AllianceDialog.allianceVO.Id, callBackAllianceJoin);
        }
    }

    /// <summary>
    /// The alliance and player config from the response are stored in the proxies before the
    /// visibility check. The proxies are therefore updated even if the dialog has closed.
    /// </summary>
    private void callBackAllianceJoin(AllianceJoinResponseVO allianceJoinResponseVO)
    {
        if (allianceJoinResponseVO.alliance != null)
        {
            AllianceProxy.Instance.SeedAllianceVO(allianceJoinResponseVO.alliance);
        }
        
        if (allianceJoinResponseVO.player_config != null)
        {
            PlayerProxy.Instance.SeedConfig(allianceJoinResponseVO.player_config);
        }

        // Returns early only when the dialog exists but is inactive. A null dialog falls through,
        // and the need_check branch guards its own callback against null.
        if (AllianceDialog != null && !AllianceDialog.gameObject.activeSelf)
        {
            return;
        }


        // When need_check is 1, the applied list is refreshed and the join button updated, and the
        // "application sent" toast is shown. Any other value presses the alliance button with
        // false and shows the "joined" toast.
        if (allianceJoinResponseVO.need_check == 1)
        {
            NetProxy.Instance.OnGetPlayerAllianceAppliedList(() =>
            {
                if (AllianceDialog != null)
                {
                    AllianceDialog.setJoinButton();
                }
            });
            ToasterProxy.Instance.ShowToaster(I18n.T("toaster.application.send.successfully"), "common_tanhao", 0);
        }
        else
        {
            Utils.PressAllianceButton(false);
            ToasterProxy.Instance.ShowToaster(I18n.T("toaster.joined.alliance"), "common_tanhao", 0);
        }

        // Both branches end by requesting the alliance chat list again.
        NetProxy.Instance.OnGetChatList((int)CHAT_TYPE.ALLIANCE, 0, null);
    }

    private void callBackCancelAllianceApply(CancelAllianceAppliedResponseVO cancelAllianceAppliedResponseVO)
    {
        if (cancelAllianceAppliedResponseVO.player_apply != null)
        {
            // Removes the first entry whose apply id matches the response. The break right after
            // Remove matters, because continuing to enumerate a Dictionary after changing it
            // throws InvalidOperationException.
            foreach (var item in AllianceProxy.Instance.AppliedDictionary)
            {
                if (item.Value == cancelAllianceAppliedResponseVO.player_apply.id)
                {
                    AllianceProxy.Instance.AppliedDictionary.Remove(item.Key);
                    break;
                }
            }
        }

        // Unlike callBackAllianceJoin, a null dialog also returns here.
        if (AllianceDialog == null || AllianceDialog.gameObject.activeSelf == false)
            return;

        AllianceDialog.setJoinButton();
    }

    void OnAllianceSettingsHandler()
    {
        // Settings receive the player's cached alliance from AllianceProxy, not the dialog's
        // allianceVO.
        AllianceDialog.window.ShowContent("alliance_settings", AllianceProxy.Instance.alliance);
    }

    void OnAllianceSendInvitesHandler()
    {
        AllianceDialog.window.ShowContent("alliance_invites", null);
    }

    void OnAllianceBattlesHandler()
    {
        AllianceDialog.window.ShowContent("alliance_war_navigation_content",
                                          (int) WarNavigationTab.AllianceWarBattle);
    }

    void OnAllianceStoreHander()
    {
        AllianceDialog.window.ShowContent("alliance_store_content", null);
    }

    void OnAllianceHelpHandler()
    {
        // The help icon flag is cleared before the help content opens.
        AllianceHelpProxy.Instance.ShowIco = false;
        AllianceDialog.window.ShowContent("alliance_help_content", null);
    }

    void OnAllianceTerritoryHandler()
    {
        AllianceDialog.window.ShowContent("alliance_territory_content", null);
    }

    void OnOpenMarketHandler() {
        // Market and reinforce both use the player's own alliance id, not the id of the alliance
        // shown in the dialog. They differ only in the members-view state they pass.
        AllianceDialog.window.ShowContent("alliancemembersview_content", new object[] { PlayerProxy.Instance.allianceID, (int)AllianceMembersViewState.Donation });
    }

    void OnOpenReinforceHandler() {
        AllianceDialog.window.ShowContent("alliancemembersview_content", new object[] { PlayerProxy.Instance.allianceID, (int)AllianceMembersViewState.Reinforce });
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        // Starts from the base class's interests and adds eight keys. Dictionary.Add throws
        // ArgumentException if the base already registers one of them.
        IDictionary<string, Action<INotification>> list = base.ListNotificationInterests();
        list.Add("change_alliance_notice", ChangeNotice);
        list.Add("exitAllianceNotication", QuitAlliance);
        list.Add("kicked_from_alliance", KickAlliance);
        list.Add("AllianceDescNotification", ChangeDesc);
        list.Add("ADD_ALLIANCE_DYNAMIC", AddDynamic);
        list.Add("UPDATE_ALLIANCE_DYNAMIC", UpdateDynamic);
        list.Add("update_alliance_info", UpdateAlliance);
        list.Add("update_notice_tip", UpdateNoticeTip);
        return list;
    }

    private void UpdateNoticeTip(INotification obj)
    {
        AllianceDialog.SetRedFlags();
    }

    private void ChangeNotice(INotification noti)
    {
        // The 'as' cast yields null for any other notification type, which would then throw on
        // .notice.
        var notification = noti as AllianceNoticeNotification;
        AllianceDialog.UpdateNotice(notification.notice);
    }

    private void ChangeDesc(INotification obj)
    {
        var notification = obj as AllianceDescNotification;
        AllianceDialog.UpdateDesc(notification.desc);
    }

    private void QuitAlliance(INotification obj)
    {
        var notification = obj as ExitAllianceNotication;
        // Reacts only when the player who left is the local player; other members leaving are
        // ignored here.
        if (PlayerProxy.Instance.playerId == notification.playerId)
        {
            GKFrameManager.Instance.Hide(AllianceDialog.window.id);
            ToasterProxy.Instance.ShowToaster(I18n.T("toaster.quitalliance.ok"), "common_tanhao", 0);
        }
    }

    void UpdateAlliance(INotification obj)
    {
        // Refills the dialog from the cached alliance, passing 2 as the opening route.
        AllianceDialog.OnCreate(AllianceProxy.Instance.alliance, 2);
    }

    void KickAlliance(INotification obj)
    {
        // Hides the window by the literal id "alliance_dialog" rather than
        // AllianceDialog.window.id, as QuitAlliance does.
        GKFrameManager.Instance.Hide("alliance_dialog");
        ToasterProxy.Instance.ShowToaster(I18n.T("toaster.kickalliance.ok"), "common_tanhao", 0);
    }

    void OnGetDynamicMsgListHandler(int type, int page, GameObject obj)
    {
        // The dialog's trigger object is passed as the network indicator with Mask set, for the
        // requested page of the given chat type.
        NetProxy.Instance.OnGetChatList(type, page, new NetIndicatorVO
                                                        {
                                                            trigger = obj,
                                                            Mask = true
                                                        });
    }

    void AddDynamic(INotification noti)
    {
        var vo = noti as ChatNotification;
        // AddDynamic hands the dialog one ChatVO. UpdateDynamic below hands it a whole list with
        // its maxCount.
        AllianceDialog.UpdateDynamic(vo.vo);
    }

    void UpdateDynamic(INotification noti)
    {
        var vo = noti as ChatNotification;
        AllianceDialog.UpdateDynamic(vo.chatList, vo.maxCount);
    }
}
