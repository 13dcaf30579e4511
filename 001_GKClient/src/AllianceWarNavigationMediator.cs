/*
 * Mediator for the alliance war panel: it sets the title, chooses the starting tab and loads war
 * history when the history page opens. It subscribes to the view's SelectTabHandler on register
 * and removes that subscription on remove. OnCreate also applies the window paper that the view
 * restores in OnDisable.
 */
using UnityEngine;
using System.Collections;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using System.Collections.Generic;
using System;

public class AllianceWarNavigationMediator : GKContentMediator
{
    public const string NAME = "AllianceWarNavigationMediator";

    public AllianceWarNavigationMediator(object viewComponent)
        : base(AllianceWarNavigationMediator.NAME, viewComponent)
    {
    }

    public override void OnRegister()
    {
        base.OnRegister();
        this.AllianceWarNavigation.SelectTabHandler += this.OpenPageHandler;
    }

    public override void OnRemove()
    {
        base.OnRemove();
        this.AllianceWarNavigation.SelectTabHandler -= this.OpenPageHandler;
    }

    protected override void OnCreate(object data)
    {
        base.SetTitle(I18n.T("common.alliancebattles"));
        // A type already on the view from an earlier open wins; otherwise data must be the boxed
        // int tab number, e.g. 3 for history.
        var type = this.AllianceWarNavigation.type == 0 ? (int)data : this.AllianceWarNavigation.type;

        this.AllianceWarNavigation.initData(type);
        Utils.setHNavigationWindowPaper(AllianceWarNavigation.window);
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>();
    }

    private void OpenPageHandler(int index)
    {
        // Index 2 is the third page added by the view, the history tab.
        if (index == 2)
        {
            this.History.empty.gameObject.SetActive(false);
            NetIndicatorManager.Instance.ShowIndicator("ALLIANCE_WAR_HISTORY", new NetIndicatorVO()
            {
                trigger = this.History.listView.gameObject,
                POS = INDICATOR_POS.LIST,
                Mask = true
            });            
            // Requests history starting from id 0; the callback checks that the view still exists
            // before filling it, and hides the loading indicator in either case.
            AllianceProxy.Instance.GetWarHistoryList(0, (long minId, List<AlianceWarHistoryItemVO> list) => {
                if (AllianceWarNavigation != null)
                {
                    this.History.UpdateData(list, minId);                
                }
                NetIndicatorManager.Instance.HideIndicator("ALLIANCE_WAR_HISTORY");
            });
        }
    }

    public AllianceWarHistory History
    {
        get
        {
            return this.AllianceWarNavigation.History;
        }
    }

    public AllianceWarNavigation AllianceWarNavigation
    {
        get { return this.ViewComponent as AllianceWarNavigation; }
    }
}
