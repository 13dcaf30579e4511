/*
 * Mediates between the travel dialog and the dragon proxy. It subscribes to the view's
 * ClickHandler while registered and turns each click into one of three requests: claim a pending
 * reward, start travel, or finish travel after a confirmation alert. During each request btnSet is
 * disabled, and the callbacks re-enable it. An "update_dragon_status" notification refreshes the
 * view with the dragon it carries.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using UnityEngine;
using System;
using SELSAVIO.MVC;

public class DragonTravalConfirmMediator : GKContentMediator
{
    public new const string NAME = "DragonTravalConfirmMediator";

    public DragonTravalConfirmMediator(object viewComponent)
        : base(NAME, viewComponent)
    {
    }

    public override void OnRegister()
    {
        DragonTravalConfirm.ClickHandler += ClickHandler;
        base.OnRegister();
    }

    public override void OnRemove()
    {
        DragonTravalConfirm.ClickHandler -= ClickHandler;
        base.OnRemove();
    }

    private void ClickHandler(DragonVO dragon)
    {
        // An idle dragon with a pending reward claims it, and any other idle dragon starts travel;
        // a travelling dragon gets a confirmation alert before finishing.
        if (dragon.IsIdle)
        {
            if (dragon.TravalRewardStatus == DragonTravalRewardStatus.PENDING)
            {
                Utils.disabledButton(DragonTravalConfirm.btnSet);
                DragonProxy.Instance.ClaimTravalReward(dragon,
                    rewards =>
                    {
                        // The callbacks run later, so each one checks that the view still exists
                        // before touching it.
                        if (DragonTravalConfirm != null)
                        {
                            // On a successful claim, the reward effect starts from the list
                            // position, and then the window closes.
                            var addValues = GameRewardsProxy.Instance.GetChangeRewards(rewards);
                            this.SendNotification(new OpenRewardsEffectNotication(DragonTravalConfirm.GetFlyPos(),
                                rewards, addValues));
                            DragonTravalConfirm.window.CloseWindow();
                            Utils.enabledButton(DragonTravalConfirm.btnSet);
                        }
                    }, 
                    () =>
                    {
                        if (DragonTravalConfirm != null)
                        {
                            Utils.enabledButton(DragonTravalConfirm.btnSet);
                        }
                    }
                    );
            }
            else
            {
                Utils.disabledButton(DragonTravalConfirm.btnSet);
                DragonProxy.Instance.Traval(dragon, () =>
                {
                    if (DragonTravalConfirm != null)
                    {
                        Utils.enabledButton(DragonTravalConfirm.btnSet);
                    }
                }, ()=>
                {
                    if (DragonTravalConfirm != null)
                    {
                        Utils.enabledButton(DragonTravalConfirm.btnSet);
                    }
                });
            }
        }
        else
        {
            GKAlert.Show(I18n.T("confirm.notice.dragontraval.cancel"), I18n.T("common.notice"),
                GKClient.ALERT_LEVEL.NOTICE, 6, I18n.T("common.ok"), () =>
                {
                    // The button is disabled only after the player confirms; the cancel action
                    // does nothing.
                    Utils.disabledButton(DragonTravalConfirm.btnSet);
                    DragonProxy.Instance.FinishTraval(dragon, () =>
                    {
                        if (DragonTravalConfirm != null)
                        {
                            Utils.enabledButton(DragonTravalConfirm.btnSet);
                        }
                    }, ()=>
                    {
                        if (DragonTravalConfirm != null)
                        {
                            Utils.enabledButton(DragonTravalConfirm.btnSet);
                        }
                    });
                }, () =>
                {
                }, I18n.T("common.cancel"), NGUIText.Alignment.Center);
        }
    }


    protected override void OnCreate(object data)
    {
        SetTitle(SELSAVIO.I18N.I18n.T("common.travaldragon"));
        // The creation data must be a DragonVO, or the cast throws.
        DragonTravalConfirm.SetData((DragonVO)data);
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>
        {
            { "update_dragon_status", UpdateData}
        };
    }

    private void UpdateData(INotification noti)
    {
        // Any notification under this name must be a DragonUpgradeNotication, or the cast throws.
        var n = (DragonUpgradeNotication) noti;

        DragonTravalConfirm.SetData(n.dragon);
    }

    public DragonTravalConfirm DragonTravalConfirm
    {
        get { return ViewComponent as DragonTravalConfirm; }
    }

}
