/*
 * Mediator that connects DragonChest's click to PaymentProxy.OpenDragonGift and refreshes the
 * chest on "update_dragon_gift", which DragonBuildingMediator sends after an egg is opened.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DragonChestMediator : SELSAVIO.MVC.Mediator {
    public const string NAME = "DragonChestMediator";

    public DragonChestMediator(object viewComponent) : base(NAME, viewComponent)
	{
	}

	public override void OnRegister ()
	{
		base.OnRegister ();
        
        View.ClickHandler += ClickHandler;
	}

	public override void OnRemove ()
	{
        // Removes the handler added in OnRegister before the base cleanup runs.
        View.ClickHandler -= ClickHandler;
		base.OnRemove ();
	}

	public override IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests ()
	{
		return new Dictionary<string, Action<SELSAVIO.MVC.INotification>> () {
			{"update_dragon_gift", UpdateDragonGift},
		};
	}

    //　开宝箱
    private void UpdateDragonGift(SELSAVIO.MVC.INotification noti)
    {
        // View is an "as" cast, so it is null when the view component is missing or not a
        // DragonChest.
        if (View == null)
            return;

        // Refreshes with the proxy's default gift; the gift carried by the notification is not
        // read.
        View.Show(DragonProxy.Instance.getDefaultDragonGift());
    }

    private void ClickHandler(DragonGiftVO gift)
	{
        PaymentProxy.Instance.OpenDragonGift(gift);
	}

	public DragonChest View
	{
		get { return ViewComponent as DragonChest; }
	}
}
