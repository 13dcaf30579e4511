/*
 * Connects EvaGiftView to the claim request and to the window's close button. On create it fills
 * the view from the proxy's current gift and routes the window's custom close to the view's
 * animated OnClose. A claim sends the request with the icon's world position and the view's
 * indicator. When the request calls back, it closes the window if the view still exists.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using GKClient;
using SELSAVIO;

public class EvaGiftViewMediator : GKContentMediator
{
	public const string NAME = "EvaGiftViewMediator";

	public EvaGiftView view
	{
		get
		{
			return (base.ViewComponent as EvaGiftView);
		}
	}

	public EvaGiftViewMediator(object viewComponent) : base("EvaGiftViewMediator", viewComponent)
	{
	}

	public override void OnRegister()
	{
		base.OnRegister();
		this.view.CliamItemHandler += new Action(this.OnCliam);
	}

	public override void OnRemove()
	{
		base.OnRemove();
		this.view.CliamItemHandler -= new Action(this.OnCliam);
	}

	protected override void OnCreate(object data)
	{
		this.view.InitUI(EvaGiftProxy.Instance.giftVO);
		// Removing before adding keeps a single OnClose subscription even if OnCreate runs more
		// than once on the same window.
		this.view.window.OnCustomCloseHandler -= new Action(this.view.OnClose);
		this.view.window.OnCustomCloseHandler += new Action(this.view.OnClose);
	}

	private void OnCliam()
	{
		NetProxy.Instance.ClaimPlayerEvaGift(this.view.ico.transform.position, new NetIndicatorVO
		{
			trigger = this.view.indicator,
			POS = INDICATOR_POS.BUTTON
		}, delegate
		{
			// The Unity null comparison also catches a view that was destroyed before the network
			// callback arrived.
			if (null != this.view)
			{
				this.view.window.CloseWindow();
			}
		});
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, Action<INotification>>();
	}
}
