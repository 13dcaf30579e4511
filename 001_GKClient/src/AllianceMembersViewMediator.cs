/*
 * Connects the alliance members view to the server and the proxies. OnCreate reads an object[] of
 * alliance id, view type and an optional AllianceVO, prepares the view, sets the window title and
 * requests the member list. The list reply is passed to the view's initData. OnRegister subscribes
 * to the view's events and OnRemove unsubscribes the same handlers. The update_notice_tip
 * notification and member changes refetch the list, while update_alliance_titles only refreshes
 * titles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using UnityEngine;

public class AllianceMembersViewMediator : GKContentMediator
{
	new public const string NAME = "AllianceMembersViewMediator";
	private long allianceID ;
	private int type;
    private GKClient.AllianceVO allianceVO;
	public AllianceMembersViewMediator(object viewComponent)
        :base(NAME, viewComponent)
    {
        
    }

    public override void OnRegister()
    {
        base.OnRegister();
		AllianceMembersView.OnChangeMemberHandle += OnChangeMemberHandle;
		AllianceMembersView.OnOpenMarketHandle += OnRequestCheckMarket;
        AllianceMembersView.OnOpenReinforceHandle += OnOpenReinforce;
        AllianceMembersView.OnImpeachHandle += OnImpeach;
        AllianceMembersView.OnAppointHandle += OnAppointHandler;
        AllianceMembersView.OnCancelAppointHandle += OnCancelHandler;
    }

    public override void OnRemove()
    {
        base.OnRemove();
		AllianceMembersView.OnChangeMemberHandle -= OnChangeMemberHandle;
		AllianceMembersView.OnOpenMarketHandle -= OnRequestCheckMarket;
        AllianceMembersView.OnOpenReinforceHandle -= OnOpenReinforce;
        AllianceMembersView.OnImpeachHandle -= OnImpeach; 
        AllianceMembersView.OnAppointHandle -= OnAppointHandler;
        AllianceMembersView.OnCancelAppointHandle -= OnCancelHandler;
    }
	
	public AllianceMembersView AllianceMembersView
    {
        get
        {
            return this.ViewComponent as AllianceMembersView;
        }
    }

    protected override void OnCreate(object data)
	{
        object[] args = data as object[];
        allianceID =Convert.ToInt64(args[0]);
        type = Convert.ToInt32(args[1]);
        // args needs at least two entries; a third one, if present, is taken as the AllianceVO,
        // and otherwise it is null.
        if (args.Length == 3)
        {
            this.allianceVO = args[2] as GKClient.AllianceVO;
        }
        else
        {
            this.allianceVO = null;
        }
        AllianceMembersView.clearData();
        // initUI must run before expandTitle because it re-initialises each group for the type, so
        // the support types open with every group expanded.
        AllianceMembersView.initUI(type);

        ////根据command显示需要的面板
        if (type == AllianceMembersView.TYPE_MEMBER)
        {
            SetTitle(I18n.T("alliance.members"));
        }
        if (type == AllianceMembersView.TYPE_RES_SUPPORT)
        {
            SetTitle(I18n.T("common.resourcehelp"));
            AllianceMembersView.expandTitle();
        }
        if (type == AllianceMembersView.TYPE_TROOP_SUPPORT)
        {
            SetTitle(I18n.T("common.reinforce"));
            AllianceMembersView.expandTitle();
        }
        NetProxy.Instance.OnGetAllianceMemberList(allianceID, allianceMemberCallBack);
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        var mapping = new Dictionary<string, Action<INotification>>();
        mapping.Add("update_notice_tip", UpdateNoticeTip);
        mapping.Add("update_alliance_titles", UpdateTitles);
        return mapping;
    }

    public void UpdateTitles(INotification noti)
    {
        AllianceMembersView.UpdateTitle();
    }

	public void UpdateNoticeTip(INotification noti)
	{
		NetProxy.Instance.OnGetAllianceMemberList(allianceID, allianceMemberCallBack);
	}
	
	private void allianceMemberCallBack(GKServer.AllianceMemberResponseVO allianceMemberResponseVO)
    {
        // The reply may arrive after the view has closed and is dropped then; a null list leaves
        // the groups as they were.
        if (AllianceMembersView == null || !AllianceMembersView.gameObject.activeSelf)
        {
			return;
		}
		if (allianceMemberResponseVO.list != null )
		{
            AllianceMembersView.initData(allianceMemberResponseVO.list, allianceID, allianceVO);
		}
	}

	void OnRequestCheckMarket(int playerID, string name)
    {
        AllianceProxy.Instance.OpenMarket(playerID, name, true, delegate(MarketHelpInfo arr)
        {
            // The market content opens on the hosting window only if the view is still active when
            // the data arrives.
            if (AllianceMembersView == null || !AllianceMembersView.gameObject.activeSelf)
            {
                return;
            }
            AllianceMembersView.window.ShowContent("market_content", arr);
        });
    }

    void OnOpenReinforce(int playerID)
    {
        AllianceProxy.Instance.ReinforcePlayer(new GKClient.MapCellVO() { playerId = playerID });
    }

    private void OnAppointHandler(long playerId, int title)
    {
        // Asks for confirmation first; the cancel delegate is empty.
        GKAlert.Show(I18n.T("alert.allianceofficer.appoint"), I18n.T("common.notice"), GKClient.ALERT_LEVEL.NOTICE, GKAlert.YES_NO, I18n.T("common.continue"), delegate
        {
            AllianceProxy.Instance.AppointAllianceTitle(playerId, title);
        }, delegate
        {
        }, I18n.T("common.cancel"));
    }

    private void OnCancelHandler(long playerId)
    {
        GKAlert.Show(I18n.T("alert.allianceofficer.depose"), I18n.T("common.notice"), GKClient.ALERT_LEVEL.NOTICE, GKAlert.YES_NO, I18n.T("common.continue"), delegate
        {
            AllianceProxy.Instance.CancelAllianceTitle(playerId);
        }, delegate
        {
        }, I18n.T("common.cancel"));
    }

    private void OnImpeach()
    {
        // The 1000 gold matches the cost shown in the impeach window. The window closes after the
        // server reply, or at once when gold is lacking.
        if (PlayerProxy.Instance.HasEnoughGold(1000, true))
        {
            NetProxy.Instance.ImpeachLeader(delegate
            {
                this.AllianceMembersView.OnClickMask();
            });
        }
        else
        {
            this.AllianceMembersView.OnClickMask();
        }
    }

    private void OnChangeMemberHandle()
    {
        // Refetches the whole list instead of patching groups; it is triggered after transfer,
        // accept and reject.
        if (AllianceMembersView == null || !AllianceMembersView.gameObject.activeSelf)
        {
			return;
		}
        NetProxy.Instance.OnGetAllianceMemberList(allianceID, allianceMemberCallBack);
    }
    
}
