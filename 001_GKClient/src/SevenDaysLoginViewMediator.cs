/*
 * Mediator for the seven-day login view. OnCreate shows passed data directly, or requests the list
 * through NetProxy behind a masking indicator, with the result arriving as UPDATE_SEVEN_DAY_LIST.
 * A claim sends the view's day to NetProxy. On reply it plays the reward effect and updates the
 * view locally through Claimed instead of fetching again.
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
/// Seven Days Login View Mediator
/// </summary>
public class SevenDaysLoginViewMediator : GKContentMediator 
{
    public new const string NAME = "SevenDaysLoginViewMediator";

	/// <summary>
	/// Constructor
	/// </summary>
	public SevenDaysLoginViewMediator(object viewComponent)
		: base(NAME, viewComponent)
	{
	}

    /// <summary>
    /// Called when the mediator is regsitered to the SELSAVIO system.
    /// </summary>
    public override void OnRegister()
    {
        base.OnRegister();

        View.OnClaimHandler += OnClaim;
    }

    /// <summary>
    /// Called when the mediator is removed from the SELSAVIO system.
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
        View.OnClaimHandler -= OnClaim;
    }

    protected override void OnCreate(object data)
    {
        SetTitle(I18n.T("dialog.sevendaylogin.title"));
        if (data != null)
        {
            // Any non-null data is treated as a SevenDaysViewVO.
            View.UpdateData(data as GKView.SevenDaysViewVO);
        }
        else
        {
            // The masking indicator covers the dialog and blocks btnClaim until the list arrives.
            NetIndicatorVO indicatorVO = new NetIndicatorVO
            {
                Mask = true,
                trigger = View.gameObject,
                POS = INDICATOR_POS.DIALOG,
                mutexArray = new GameObject[] { View.btnClaim.gameObject }
            };
            NetProxy.Instance.OnGetSevenDaysList(indicatorVO);
        }
    }

    private void OnClaim(int Day)
    {
        NetProxy.Instance.OnClaimSevenDaysItem(Day, rewards => {
            // Skips the reply when the mediator or its view has gone before the server answered.
            if (this == null || null == View)
            {
                return;
            }

            Dictionary<string, int> changerewards = GameRewardsProxy.Instance.GetChangeRewards(rewards);
            SendNotification(new OpenRewardsEffectNotication(View.GetFlyPos(), rewards, changerewards));

            // Marks today claimed in the stored VO and redraws, without a new fetch.
            View.Claimed();
        }, new NetIndicatorVO() { trigger = View.btnClaim.gameObject, POS = INDICATOR_POS.BUTTON });
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>()
		{
            {"UPDATE_SEVEN_DAY_LIST",Update7Days}
        };
    }

    private void Update7Days(INotification noti)
    {
        // Expects the notification to be a SevenDaysNotification.
        SevenDaysNotification notification = noti as SevenDaysNotification;
        View.UpdateData(notification.sevenVO);
    }

	/// <summary>
	/// Gets the view component as SevenDaysLoginView
	/// </summary>
	public SevenDaysLoginView View { get { return ViewComponent as SevenDaysLoginView; } }
}
