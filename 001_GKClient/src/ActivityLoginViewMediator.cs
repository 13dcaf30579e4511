/*
 * Connects ActivityLoginView to the proxies. On create it either shows cached chests or requests
 * the list, and it refreshes the view on the chest-list, item-change and purchase notifications.
 * Chest clicks go to the proxy according to chest type, and each reward callback plays the reward
 * effect from that chest's position. Banner clicks open the month card or the castle achievement
 * dialog.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using UnityEngine;

public class ActivityLoginViewMediator : GKContentMediator
{
    public new const string NAME = "ActivityLoginViewMediator";

    public ActivityLoginViewMediator(object viewComponent)
        : base(NAME, viewComponent)
    {

    }

    #region override
    public override void OnRegister()
    {
        base.OnRegister();

        // Handlers are added here and removed in OnRemove before the base cleanup, so the view
        // keeps no callbacks into a removed mediator.
        View.OpenChestHandler += OpenChestHandler;
        View.OpenBannerHandler += OpenBannerHandler;
    }

    public override void OnRemove()
    {
        View.OpenChestHandler -= OpenChestHandler;
        View.OpenBannerHandler -= OpenBannerHandler;

        base.OnRemove();
    }

    protected override void OnCreate(object data)
    {
        SetTitle(I18n.T("dialogs.loginchest.title"));

        if (ActivityLoginProxy.Instance.LoginChests == null)
        {
            // With nothing cached, the view stays empty until the get_login_chest_list
            // notification reaches GetChestList.
            ActivityLoginProxy.Instance.GetLoginChestList(null);
        }
        else
        {
            View.SetData(ActivityLoginProxy.Instance.LoginChests);
        }
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>()
        {
            { "get_login_chest_list", GetChestList },
            { "player_item_change", UpdateItemCount },
            // advertiesment
            { "PURCHASE_COMPLETE", UpdateAdverts },
        };
    }

    private void GetChestList(INotification noti)
    {
        if (ActivityLoginProxy.Instance.LoginChests != null && View != null)
        {
            View.SetData(ActivityLoginProxy.Instance.LoginChests);
        }
    }

    private void UpdateItemCount(INotification noti)
    {
        if (View != null)
        {
            // Only the silver and gold chests are refreshed when items change.
            View.silverChest.UpdateItemCount();
            View.goldChest.UpdateItemCount();
        }
    }

    private void UpdateAdverts(INotification noti)
    {
        if (View != null)
        {
            // Clearing first makes UpdateImageData rebuild the banners, checking again which ones
            // show after a purchase.
            View.ClearImageData();
            View.UpdateImageData();
        }
    }
    #endregion

    #region function
    private void OpenChestHandler(LoginChestVO chest)
    {
        switch ((LoginChestType)chest.chest_type)
        {
            // Bronze goes through LoginChest with its open button passed along, while silver and
            // gold go through OpenChestRewards. Each callback checks View again, since it may
            // arrive after the view is gone.
            case LoginChestType.bronze:
                {
                    ActivityLoginProxy.Instance.LoginChest(View.bronzeChest.btnOpen.gameObject, chest, delegate(GKServer.ApiReceiveRewardsVO rewards)
                    {
                        if (View != null)
                        {
                            OpenRewards(View.bronzeChest, chest, rewards);
                        }
                    });
                }
                break;
            case LoginChestType.silver:
                {
                    ActivityLoginProxy.Instance.OpenChestRewards(chest, delegate(GKServer.ApiReceiveRewardsVO rewards)
                    {
                        if (View != null)
                        {
                            OpenRewards(View.silverChest, chest, rewards);
                        }
                    });
                }
                break;
            case LoginChestType.gold:
                {
                    ActivityLoginProxy.Instance.OpenChestRewards(chest, delegate(GKServer.ApiReceiveRewardsVO rewards)
                    {
                        if (View != null)
                        {
                            OpenRewards(View.goldChest, chest, rewards);
                        }
                    });
                }
                break;
        }
    }

    /// <summary>
    /// Takes a BronzeLoginChest so the silver and gold chests, which derive from it, can be passed
    /// too.
    /// </summary>
    private void OpenRewards(BronzeLoginChest loginChest, LoginChestVO chest, GKServer.ApiReceiveRewardsVO rewards)
    {
        Vector3 srcPos = loginChest.texChest.transform.position;

        // The change data computed from the rewards travels with the notification, along with the
        // chest texture's world position as the effect origin.
        Dictionary<string, int> changeData = GameRewardsProxy.Instance.GetChangeRewards(rewards);
        SendNotification(new OpenRewardsEffectNotication(srcPos, rewards, changeData));

        // For chest_type 1, an extra ActivityProxy call follows the reward effect.
        if (chest.chest_type == 1)
        {
            ActivityProxy.Instance.showHelpshiftRate();
        }
    }

    private void OpenBannerHandler(GKClient.ActivityLoginAdvertVO.ADVERT_TYPE type)
    {
        // Other banner types are ignored.
        if (type == GKClient.ActivityLoginAdvertVO.ADVERT_TYPE.TIMECARD)
        {
            PaymentProxy.Instance.OpenMonthCard();
        }
        else if (type == GKClient.ActivityLoginAdvertVO.ADVERT_TYPE.CASTLE_LEVEL_ACHIEVE)
        {
            GKFrameManager.Instance.Show("castlelevelachievementview_dialog", "castlelevelachievementview_content", null, "popbigwindow");
        }
    }
    #endregion

    /// <summary>
    /// Typed view accessor; it is null when the view component is not an ActivityLoginView, which
    /// the notification handlers check.
    /// </summary>
    public new ActivityLoginView View { get { return ViewComponent as ActivityLoginView; } }
}
