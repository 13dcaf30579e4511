/*
 * Connects RankView to RankProxy and NetProxy. On register it subscribes to the view's three
 * events and starts the proxy countdown; on remove it undoes both. A rank request either goes to
 * the server, when RankProxy allows it, or is served from the proxy's cached list. Notifications
 * push new lists, refresh times and full refreshes back into the view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

public class RankViewMediator : GKContentMediator
{

    public new const string NAME = "RankViewMediator";

    public RankView RankView
    {
        get { return ViewComponent as RankView; }
    }

    /// <summary>
    /// Last rank type requested. It starts at 0, and no tab code is 0.
    /// </summary>
    int CurrentType;

    public RankViewMediator(object viewComponent)
        : base(NAME, viewComponent)
    {

    }

    public override void OnRegister()
    {
        base.OnRegister();
        RankView.OnGetRankList += HandleOnGetRankList;
        RankView.OnGetUserInfo += HandleOnGetUserInfo;
        RankView.OnGetAllianceInfo += HandleOnGetAllianceInfo;

        RankProxy.Instance.StartCountDown();
    }

    public override void OnRemove()
    {
        base.OnRemove();
        RankView.OnGetRankList -= HandleOnGetRankList;
        RankView.OnGetUserInfo -= HandleOnGetUserInfo;
        RankView.OnGetAllianceInfo -= HandleOnGetAllianceInfo;

        RankProxy.Instance.EndCountDown();
    }

    protected override void OnCreate(object data)
    {
        SetTitle(I18n.T("settings.ui.leader.board"));
        RankView.InitData();
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>() {
			{"update_rank_list",UpdateRankList},
			{"update_rank_time",UpdaterRankTime},
			{"refresh_entire_time",EntireRefresh}
		};
    }

    /// <summary>
    /// CurrentType is set before the server or cache branch. A second request for the same type is
    /// therefore ignored, even when the cache returned nothing.
    /// </summary>
    private void HandleOnGetRankList(int Type, GameObject obj)
    {
        if (CurrentType == Type)
        {
            return;
        }
        CurrentType = Type;

        if (RankProxy.Instance.CanRequestServer(Type))
        {
            NetProxy.Instance.OnGetRankList(Type, new NetIndicatorVO { trigger = obj, POS = INDICATOR_POS.LIST, Mask = true });

        }
        else
        {
            RankStruct rs = RankProxy.Instance.getRankListByType(Type);
            if (rs != null)
            {
                RankView.UpdateRankList(rs.myRank, rs.rankList);
            }
        }
    }

    private void HandleOnGetUserInfo(int obj)
    {
        NetProxy.Instance.OnGetOtherPlayerInfo(obj, null);
    }

    /// <summary>
    /// Opens the alliance dialog with the clicked id and a "from" value of 0.
    /// </summary>
    private void HandleOnGetAllianceInfo(long allianceID)
    {
        Dictionary<string, object> paras = new Dictionary<string, object>();
        paras["id"] = allianceID;
        paras["from"] = 0;
		GKFrameManager.Instance.Show("alliance_dialog", "alliance_dialog", paras, "popbigwindow");
    }

    /// <summary>
    /// Reloads whatever list RankProxy holds for the type named in the notification.
    /// </summary>
    private void UpdateRankList(INotification noti)
    {
        RankNotification rankNotification = noti as RankNotification;
        RankStruct rs = RankProxy.Instance.getRankListByType(rankNotification.m_Type);
        RankView.UpdateRankList(rs.myRank, rs.rankList);
    }

    /// <summary>
    /// Re-requests the current type with no indicator and without asking CanRequestServer.
    /// </summary>
    private void EntireRefresh(INotification noti)
    {
        NetProxy.Instance.OnGetRankList(CurrentType);
    }

    private void UpdaterRankTime(INotification noti)
    {
        RankNotification rankNotification = noti as RankNotification;
        RankView.UpdateTime(rankNotification.time);
    }
}
