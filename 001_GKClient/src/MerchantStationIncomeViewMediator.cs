/*
 * Opens the merchant station income window. The income title is set, and the data, cast directly
 * to MapCellVO, is passed to the view's setData. A non-null object of another type makes the cast
 * throw. No notifications are handled.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKClient;

public class MerchantStationIncomeViewMediator : GKContentMediator
{
    public new const string NAME = "MerchantStationIncomeViewMediator";

    public MerchantStationIncomeView MerchantStationIncomeView
    {
        get { return ViewComponent as MerchantStationIncomeView; }
    }

    public MerchantStationIncomeViewMediator(object viewComponent) : base(NAME, viewComponent)
    {
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    protected override void OnCreate(object data)
    {
        SetTitle(I18n.T("common.merchant.station.income"));
        // setData also starts the view's once-per-second refresh.
        MerchantStationIncomeView.setData((MapCellVO)data);
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        // An empty map means this mediator reacts to no notifications.
        var list = new Dictionary<string, Action<INotification>>();

        return list;
    }
}
