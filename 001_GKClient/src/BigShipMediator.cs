/*
 * Forwards two notifications to the BigShip it wraps. Hiding the menu clears the ship's highlight,
 * and a change in claim status schedules a refresh of the glow.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using UnityEngine;

//当前Mediator的作用是为了处理大船弹框这种情况.
//如果使用原来方式会出现打开大船弹窗没问题，但如果是在弹窗状态下，无法打开大船弹窗
public class BigShipMediator : global::SELSAVIO.MVC.Mediator
{
	public new const string NAME = "BigShipMediator";
	
	public BigShipMediator(System.Object viewComponent) :
        base(NAME, viewComponent)
    {

    }
	
	public void hideMenu(INotification noti)
	{
		if (view != null)
		{
			view.hideMenu();
		}
	}

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, Action<INotification>>()
		{
			{"hideMenuListNotification", hideMenu},
			{"update_bigship_claimed_status", updateBigShipClaimedStatus},
		};
	}
	
	public void updateBigShipClaimedStatus(INotification noti)
	{
		if (view != null)
		{
			view.UpdateClaimEffect();
		}
	}
	
	public BigShip view
    {
        // This is null when the view component is not a BigShip, and both handlers check for that
        // before calling it.
        get { return ViewComponent as BigShip; }
    }
}
