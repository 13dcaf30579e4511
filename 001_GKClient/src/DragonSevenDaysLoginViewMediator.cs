/*
 * Connects the dragon seven-day login view to DragonProxy and PaymentProxy. OnRegister subscribes
 * to the view's buy and claim events, and OnRemove unsubscribes them. OnCreate works out the
 * dragon type from its data, then either shows a gift at once or requests one behind a masking
 * indicator; the "update_dragon_gift" notification then delivers it to the view. The dragonType
 * field is shared state: claims, post-purchase refreshes and the fallback to the default gift all
 * read it or overwrite it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKServer;
using GKClient;


/// <summary>
/// Dragon Seven Days Login View Mediator
/// </summary>
public class DragonSevenDaysLoginViewMediator : GKContentMediator
{
    public new const string NAME = "DragonSevenDaysLoginViewMediator";
    /// <summary>
    /// Set in OnCreate and replaced when the update handler falls back to the default gift; every
    /// later server request uses the current value.
    /// </summary>
    private int dragonType;

    /// <summary>
    /// Constructor
    /// </summary>
    public DragonSevenDaysLoginViewMediator(object viewComponent)
        : base(NAME, viewComponent)
    {
    }

    /// <summary>
    /// Called when the mediator is regsitered to the SELSAVIO system.
    /// </summary>
    public override void OnRegister()
    {
        base.OnRegister();

        View.OnBuyDragonRewardHandler += OnBuyDragonReward;
        View.OnClaimHandler += OnClaim;
    }

    /// <summary>
    /// Called when the mediator is removed from the SELSAVIO system.
    /// </summary>
    public override void OnRemove()
    {
        // Unsubscribing before base.OnRemove stops view events from reaching this mediator once it
        // is gone.
        View.OnBuyDragonRewardHandler -= OnBuyDragonReward;
        View.OnClaimHandler -= OnClaim;
        base.OnRemove();
    }

    protected override void OnCreate(object data)
    {
        SetTitle(I18n.T("dialog.dragonsevendaylogin.title"));
        // Accepts three data shapes. A DragonGiftVO is shown immediately, and a DragonVO only sets
        // the type. Anything else, null included, keeps the current dragonType, which is 0 on a
        // fresh mediator.
        if (data is DragonGiftVO)
        {
            this.dragonType = ((DragonGiftVO)data).dragon.DragonType;
            View.UpdateData((DragonGiftVO)data);
        }
        else
        {
            if (data is DragonVO)
            {
                this.dragonType = ((DragonVO)data).DragonType;
            }
            // A cached gift is used when present; the server is asked only when the lookup returns
            // null.
            DragonGiftVO gift = DragonProxy.Instance.getDragonGiftVOByType(dragonType);
            if (gift != null)
            {
                View.UpdateData(gift);
            }
            else
            {
                // The masking indicator covers the dialog and blocks btnClaim until the reply
                // arrives.
                NetIndicatorVO indicatorVO = new NetIndicatorVO
                {
                    Mask = true,
                    trigger = View.gameObject,
                    POS = INDICATOR_POS.DIALOG,
                    mutexArray = new GameObject[] { View.btnClaim.gameObject }
                };
                NetIndicatorManager.Instance.ShowIndicator(13410, indicatorVO);
                DragonProxy.Instance.GetDragonGift(dragonType);
            }
        }
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>()
		{
            {
                "update_dragon_gift",
                (INotification noti) =>
                {
                    if (View != null)
                    {
                        DragonUpgradeNotication gifts = (DragonUpgradeNotication)noti;
                        // A gift that should not be shown falls back to the default dragon gift,
                        // switching dragonType to it. If neither can be shown, the window is
                        // hidden by its id.
                        if (DragonProxy.Instance.isShowDragonChest(gifts.gift))
                        {
                            View.UpdateData(gifts.gift);
                        }
                        else
                        {
                            DragonGiftVO default_ = DragonProxy.Instance.getDefaultDragonGift();
                            if (DragonProxy.Instance.isShowDragonChest(default_))
                            {
                                dragonType = default_.dragon.DragonType;
                                View.UpdateData(default_);
                            }
                            else
                            {
                                GKFrameManager.Instance.Hide(View.window.id);
                            }
                        }
                    }
                }
            },
            {
                "PURCHASE_COMPLETE",
                (INotification noti) =>
                {
                    if (View != null)
                    {
                        // Any completed purchase re-requests the gift for the current type, so the
                        // view refreshes through update_dragon_gift.
                        DragonProxy.Instance.GetDragonGift(dragonType);
                    }
                }
            }
        };
    }

    private void OnBuyDragonReward(string product_id,int iap_id, IapVO iapVO)
    {
        PaymentProxy.Instance.BuyProductID(product_id,iap_id,iapVO);
    }

    private void OnClaim(int Day)
    {
        NetIndicatorVO indicatorVO = new NetIndicatorVO
        {
            trigger = View.btnClaim.gameObject,
            POS = INDICATOR_POS.BUTTON,
        };

        // The view may have closed before the reply, so it is checked first. The reward fly effect
        // starts at the current day's cell, and the gift is then re-fetched to redraw statuses.
        DragonProxy.Instance.OnClaimDragonSevenDaysItem(Day, dragonType, rewards => {
            if (View != null && View.gameObject != null)
            {
                Dictionary<string, int> changerewards = GameRewardsProxy.Instance.GetChangeRewards(rewards);
                SendNotification(new OpenRewardsEffectNotication(View.GetFlyPos(), rewards, changerewards));
                DragonProxy.Instance.GetDragonGift(dragonType);
            }
        },indicatorVO);
    }

    public DragonSevenDaysLoginView View { get { return ViewComponent as DragonSevenDaysLoginView; } }
}
