/*
 * Connects the ThroneSelectFlag view to the game by subscribing to its flag-choice callback while
 * registered and forwarding a chosen flag, as its int value, to ThroneBattleProxy.ChooseKingFlag.
 * On creation it sets the window title and draws the current flag. Each "update_server_flag"
 * notification redraws the view through InitView, which also disables Save again.
 */
using System.Collections.Generic;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

public class ThroneSelectFlagViewMediator : GKContentMediator
{
	public new const string NAME = "ThroneSelectFlagViewMediator";

	public ThroneSelectFlag ThroneSelectFlag
	{
		get
		{
			return (this.ViewComponent as ThroneSelectFlag);
		}
	}
	public ThroneSelectFlagViewMediator(object viewComponent) : base(NAME, viewComponent)
	{
	}
	
	
	public override void OnRegister()
	{
		base.OnRegister();
		this.ThroneSelectFlag.OnSwitchLanguageHandler += this.OnSwitchLanguage;
	}

	public override void OnRemove()
	{
		base.OnRemove ();
		// This pairs with the subscription in OnRegister, so a removed mediator leaves no handler
		// on the view's delegate.
		this.ThroneSelectFlag.OnSwitchLanguageHandler -= this.OnSwitchLanguage;
	}

	protected override void OnCreate (object data)
	{
		SetTitle (I18n.T ("common.throneselectflag"));
		ThroneSelectFlag.InitView ();
	}

	void OnSwitchLanguage(FlagConstants flag)
	{
		ThroneBattleProxy.Instance.ChooseKingFlag((int)flag);
	}

	public override IDictionary<string, System.Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, System.Action<SELSAVIO.MVC.INotification>>(){
			{"update_server_flag", UpdateServerFlag},
		};
	}

	void UpdateServerFlag(SELSAVIO.MVC.INotification noti)
	{
		ThroneSelectFlag.InitView();
	}
}
