/*
 * Drives the donation ranking content. OnCreate sets the title and requests the day list, and tab
 * clicks request the list for the chosen type. The UPDATE_DONATE_RANK_LIST notification then
 * delivers the entries to AllianceDonateRank.UpdateRankList.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKClient;
using GKServer;

public class AllianceDonateRankMediator : GKContentMediator
{
    public new const string NAME = "AllianceDonateRankMediator";


    public AllianceDonateRankMediator(object viewComponent) : base(NAME, viewComponent)
    {
    }

    private AllianceDonateRank AllianceDonateRank
    {
        get { return ViewComponent as AllianceDonateRank; }
    }

    public override void OnRegister()
    {
        base.OnRegister();
        AllianceDonateRank.OnBtnClick += OnTabClick;
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    protected override void OnCreate(object data)
    {
        base.OnCreate(data);
        SetTitle(I18n.T("dialogs.alliancedonation.title"));

        NetProxy.Instance.RequestAllianceDonateRankList((int)RankListType.Day);
    }

    /// <summary>
    /// Returns a new dictionary holding only this key and does not start from the base class's
    /// interests, unlike AllianceDialogMediator.
    /// </summary>
    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>()
        {
            {"UPDATE_DONATE_RANK_LIST", UpdateList},
        };
    }

    private void UpdateList(INotification noti)
    {
        var notication = noti as AllianceDonateRankNotication;
        AllianceDonateRank.UpdateRankList(notication.arrs);
    }

    private void OnTabClick(int type)
    {
        NetProxy.Instance.RequestAllianceDonateRankList(type);
    }
}
