/*
 * Mediator for the wheel screen: on creation it sets the window title, fetches the wheel info and
 * passes it to the view if the view still exists. It keeps the view's chip balance in step with
 * update_chip_balance notifications.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.MVC;

using GKClient;
using GKServer;

public class WheelGameMediator : GKContentMediator {
    public new const string NAME = "WheelGameMediator";

	public WheelGameMediator(System.Object viewComponent) : base(NAME, viewComponent) {
    }

    public override void OnRegister() {
        base.OnRegister();
    }

    public override void OnRemove() {
        base.OnRemove();
    }

    protected override void OnCreate(System.Object data) {
        SetTitle(SELSAVIO.I18N.I18n.T("wheelgame.name"));
        NetProxy.Instance.getWheelGameInfo((receive) => {
            if (View != null) View.initData(receive);
        });
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests() {
        return new Dictionary<string, Action<INotification>> {
            { "update_chip_balance", updateChipBalance }
        };
    }

    private void updateChipBalance(INotification not) {
        if (View == null) { 
            return; 
        }
        // The notification must be a ChipBalanceNotification, or the cast throws. The balance goes
        // to both the label and infoVO, since onClickSpin checks the cost against infoVO.
        ChipBalanceNotification cbn = (ChipBalanceNotification)not;
        View.setChipBalance(cbn.chip_balance);
        View.infoVO.chip_balance = cbn.chip_balance;
    }

    public WheelGame View{
        get{
            return ViewComponent as WheelGame;
        }
    }
}
