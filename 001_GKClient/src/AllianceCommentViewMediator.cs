/*
 * Connects AllianceCommentView to the network and block-list proxies. OnRegister subscribes to the
 * view's events. OnCreate clears the view and requests page 0 for the alliance id passed in as
 * data. Results arrive as notifications: comment pages go to updateComment, blacklist changes go
 * to RefreshCommentList, and translations are matched to comments by md5Key. Each request sets
 * isFirstMsg first, so the next page either replaces or extends the list.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKClient;
using UnityEngine;

public class AllianceCommentViewMediator :GKContentMediator
{
    public new AllianceCommentView view { get { return ViewComponent as AllianceCommentView; } }
    public const string NAME = "AlianceCommentViewMediator";

    public AllianceCommentViewMediator(object viewComponent)
        : base(NAME, viewComponent)
    {
    }

    public override void OnRegister()
    {
        base.OnRegister();
        view.OnDelCommentHandler += OnDelComment;
        view.OnBlockUserHandler += OnBlockUser;
        view.OnAddCommentHandler += OnAddComment;
        view.OnGetCommentListHandler += OnGetCommentList;
        view.OnClickTranslaiton += OnClickTranslaiton;
    }

    public override void OnRemove()
    {
        base.OnRemove();
        view.OnDelCommentHandler -= OnDelComment;
        view.OnBlockUserHandler -= OnBlockUser;
        view.OnAddCommentHandler -= OnAddComment;
        view.OnGetCommentListHandler -= OnGetCommentList;
    }

    static System.Action cab;
    protected override void OnCreate(object data)
    {
        view.ClearCommentList();
        view.initData(data);
        view.empty.SetActive(false);
        // The first request is made with page 0. The post button is listed in mutexArray, and Mask
        // is set.
        NetProxy.Instance.OnGetAllianceCommentList((long)data, 0, new NetIndicatorVO() { trigger = view.listView.gameObject, POS = INDICATOR_POS.LIST, mutexArray = new GameObject[] { view.postButton.gameObject }, Mask = true });
    }

    void OnDelComment()
    {

    }

    void OnBlockUser(long[] data)
    {
        BlockListProxy blockList = Facade.RetrieveProxy("BlockList") as BlockListProxy;
        // data[0] is the alliance or player id and data[1] is the kind, 2 or 1, built by the cell.
        // The player's own alliance id goes last.
        blockList.OnAddBlackList(data[0], (int)BLACK_LIST_CHANNEL.ALLIANCE, (int)data[1], PlayerProxy.Instance.allianceID);
    }

    void OnAddComment(long AllianceID,string message)
    {
        // Setting this makes the next comment page replace the list, which postMsg has already
        // cleared.
        view.isFirstMsg = true;
        NetProxy.Instance.OnAddAllianceComment(AllianceID, message, delegate()
        {
            ToasterProxy.Instance.ShowToaster(I18n.T("toaster.alliancecomment.send"));
        }, new NetIndicatorVO() { trigger = view.postButton.gameObject, POS = INDICATOR_POS.BUTTON });
    }

    void OnGetCommentList(long Allianceid, int Page,GameObject obj)
    {
        view.empty.SetActive(false);
        // Setting this makes the fetched page append to what is already loaded.
        view.isFirstMsg = false;
        NetProxy.Instance.OnGetAllianceCommentList(Allianceid, Page, new NetIndicatorVO() { trigger = view.listView.gameObject, POS = INDICATOR_POS.LIST, mutexArray = new GameObject[] { view.postButton.gameObject, obj } });
    }

    void UpdateCommentList(INotification noti)
    {
        AllianceCommentNotification notification = noti as AllianceCommentNotification;
        view.updateComment(notification.comment_list, notification.commentTotal);
        
    }

    void RefreshCommentList(INotification noti)
    {
        BlackListNotification blnotification = noti as BlackListNotification;
        view.RefreshCommentList(blnotification.BlackInfo);
    }

    void OnClickTranslaiton(string[] data)
    {
        // The view sends source, md5Key and language. They are passed here as source, current
        // language, source language, then md5Key.
        NetProxy.Instance.OnTranslation(data[0],LanguageManager.currentLanguage.ToString(),data[2],data[1],1);
    }

    void UpdateTranslation(INotification obj)
    {
        ChatNotification noti = obj as ChatNotification;
        // The tag is matched to a loaded comment's md5Key. A result that matches no loaded comment
        // is dropped.
        AllianceComment _allianceComment = view.CommentList.Find((f) => {
            return f.md5Key == noti.tag;
        });
        if(_allianceComment != null)
        {
            _allianceComment.translation_msg = noti.msg;
            view.listView.ReloadData();
        }
    }

    public override IDictionary<string, System.Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, System.Action<INotification>> {
            {"alliance_comment_list", UpdateCommentList },
            {"REFRESH_ALLIANCE_BLACK_LIST",RefreshCommentList },
            {"UPDATE_TRANSLATION_MSG",UpdateTranslation}
        };
    }
}
