using System;
using System.Collections.Generic;
using SELSAVIO.MVC;

/// <summary>
/// Asks the server for the day's offers when the daily offers open and shows them when they arrive
/// ("purchaseUIInitialzed"); a purchase asks again.
/// </summary>
public class DailyIAPViewMediator : GKContentMediator {
    public const string NAME = "DailyIAPViewMediator";

    public DailyIAPViewMediator(object view) : base(DailyIAPViewMediator.NAME, view) {
    }

    protected override void OnCreate(object data) {
        SetTitle(string.Empty);
        DailyIAPView.timeRefreshIapList();
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests() {
        return new Dictionary<string, Action<INotification>> {
            { "purchaseUIInitialzed", InitIapList },
            { "PURCHASE_COMPLETE", UpdateIapList }
        };
    }

    private void InitIapList(INotification noti) {
        if (DailyIAPView != null) {
            DailyIAPView.initData();
        }
    }

    private void UpdateIapList(INotification noti) {
        if (DailyIAPView != null) {
            DailyIAPView.Invoke("timeRefreshIapList", .1f);
        }
    }

    private DailyIAPView DailyIAPView {
        get { return m_viewComponent as DailyIAPView; }
    }
}
