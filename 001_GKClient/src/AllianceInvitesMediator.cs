/*
 * Connects the AllianceInvites view to AllianceProxy and NetProxy. OnRegister subscribes to the
 * view's search, invite and info events. A search shows an indicator, asks SearchPlayer for the
 * name and page, alerts when page 1 finds nothing, and hands the results to SetData. A successful
 * invite marks the matching player as invited and reloads the list. An info request asks NetProxy
 * for that player's data.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using GKClient;
using GKServer;
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.I18N;

public class AllianceInvitesMediator : GKContentMediator
{
    public new const string NAME = "AllianceInvitesMediator";

    private AllianceInvites AllianceInvites
    {
        get
        {
            return ViewComponent as AllianceInvites;
        }
    }

    public AllianceInvitesMediator(object viewComponent) : base(NAME, viewComponent)
    { }

    public override void OnRegister()
    {
        base.OnRegister();

        AllianceInvites.OnSearchHandler += OnSearchHandler;
        AllianceInvites.OnInvitePlayerHandler += OnInvitePlayerHandler;
        AllianceInvites.OnCheckPlayerInfoHandler += OnCheckPlayerInfoHandler;
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    protected override void OnCreate(object data)
    {
        base.OnCreate(data);
        SetTitle(I18n.T("dialogs.allianceinvites.title"));
    }

    private void OnInvitePlayerHandler(int playerId)
    {
        AllianceProxy.Instance.InvitesPlayer(playerId, delegate
        {
            if (AllianceInvites != null)
            {
                // Looks the player up in the view's current list. If a newer search has replaced
                // the list and the player is gone, nothing changes.
                PlayerVO player = AllianceInvites.playerList.Find((PlayerVO p) => { return p.id == playerId; });
                if (player != null)
                {
                    player.haveInvite = true;
                    AllianceInvites.listView.ReloadData();
                }
            }
        });
    }

    private void OnCheckPlayerInfoHandler(int playerId)
    {
        NetProxy.Instance.OnGetOtherPlayerInfo(playerId);
    }

    private void OnSearchHandler(string playerName, int currentpage)
    {
        NetIndicatorVO indicatorvo = new NetIndicatorVO();
        indicatorvo.POS = INDICATOR_POS.LIST;
        indicatorvo.Mask = true;
        indicatorvo.trigger = AllianceInvites.listView.gameObject;
        NetIndicatorManager.Instance.ShowIndicator(13103, indicatorvo);
        AllianceProxy.Instance.SearchPlayer(playerName, currentpage, delegate (List<PlayerVO> players, int count)
        {
            if (AllianceInvites != null)
            {
                // Only an empty first page shows the alert. SetData is still called, so the empty
                // marker appears.
                if (currentpage == 1 && count == 0)
                {
                    GKAlert.Show(I18n.T("alert.notice.search.nothing"), I18n.T("common.notice"),
                        ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
                }
                
                AllianceInvites.SetData(players, count);
            }
        });
    }

    /// <summary>
    /// Adds no notifications beyond the base ones.
    /// </summary>
    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return base.ListNotificationInterests();
    }
}
