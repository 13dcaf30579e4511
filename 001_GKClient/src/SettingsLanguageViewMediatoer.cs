/*
 * Hosts the language view. It sets the title and initializes the view on creation. It also turns
 * the view's switch-language callback into a "restart_game" notification sent through the MVC
 * framework, and it listens to no notifications itself.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.I18N;

public class SettingsLanguageViewMediatoer : GKContentMediator
{

    public const string NAME = "SettingsLanguageViewMediatoer";

    public SettingsLanguageViewMediatoer(object viewComponent) : base(NAME, viewComponent)
	{
	}


	public override void OnRegister()
	{
		base.OnRegister();
		// Subscribed here and removed in OnRemove, so the view's switch only sends the
		// notification while this mediator is registered.
		this.SettingsLanguageView.OnSwitchLanguageHandler+=this.OnSwitchLanguage;
	}
	 
	public override void OnRemove()
	{
		base.OnRemove();
		this.SettingsLanguageView.OnSwitchLanguageHandler-=this.OnSwitchLanguage;
	}
	/// <summary>
	/// Raises the create event.
	/// </summary>
	/// <param name="data">Data.</param>
    protected override void OnCreate(object data)
    {
		this.SetTitle (I18n.T ("common.language"));
		this.SettingsLanguageView.InitView();
    }

	void OnSwitchLanguage ()
	{
		this.SendNotification(new DefaultNotication("restart_game"));
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, Action<INotification>>();
	}

    public SettingsLanguageView SettingsLanguageView { get { return ViewComponent as SettingsLanguageView; } }
}
