/*
 * Mediates the account settings content. OnRegister subscribes three handlers to the view's bind,
 * new-game and switch-account events, and OnRemove unsubscribes the same three. OnCreate sets the
 * title, initializes the view and requests account info from NetProxy, refreshing the view when
 * the info arrives. The new-game flow disables the new-game button while a confirmation alert is
 * open. The alert callbacks re-enable it, as does a CloseWindowNotication whose ID is "alert".
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.I18N;

public class SettingsAccountViewMediator : GKContentMediator
{
    public const string NAME = "SettingsAccountViewMediator";

    public SettingsAccountViewMediator(object viewComponent)
        : base(NAME, viewComponent)
    {
    }


	public override void OnRegister()
	{
		base.OnRegister();
		this.View.BindAccountHandler+=this.BindAccount;
		this.View.NewGameHandler+=this.NewGame;
		this.View.SwitchAccountHandler+=this.SwitchAccount;
	}

	public override void OnRemove()
	{
		base.OnRemove ();
		this.View.BindAccountHandler-=this.BindAccount;
		this.View.NewGameHandler-=this.NewGame;
		this.View.SwitchAccountHandler-=this.SwitchAccount;
	}

    protected override void OnCreate(object data)
    {
		SetTitle(I18n.T("settings.ui.account"));
		this.View.InitUI();
		// The callback can run after the content has closed, so View is checked before UpdateUI.
		NetProxy.Instance.OnGetAccountInfo(()=>
			{
				if(View!=null)
				 this.View.UpdateUI();
			});
    }

	private void SwitchAccount()
	{
       if(this.View!=null)
		View.window.ShowContent("settings_account_switch");
	}

	private void BindAccount()
	{
        if (this.View != null)
            View.window.ShowContent("settings_account_bind");
	}

	private void NewGame()
	{
		
		        // The button is taken from the parent of lblNewGame and disabled while the alert
		        // is shown; the confirm, cancel and close-window paths each re-enable it.
		        UIButton newGameBtn=this.View.lblNewGame.GetComponentInParent<UIButton>();
				Utils.disabledButton(newGameBtn);
				// A bound account gets a restart notice and button, and confirming starts a new
				// game on the server. An unbound account is offered binding instead, and
				// confirming opens the bind content through BindAccount.
				bool isBind=AccountProxy.Instance.isBinded();
				string notice=I18n.T(isBind?"settings.account.newgame.bind.notice":"settings.account.newgame.unbind.notice");
		         string bottom=I18n.T(isBind?"common.restart":"settings.account.bindaccount");
				
				GKAlert.Show(notice, I18n.T("common.notice"),GKClient.ALERT_LEVEL.NOTICE,6, bottom,

					() => {
							if(isBind)
							{
							NetProxy.Instance.OnStartNewGame(()=>
								{
									if(View!=null)
									Utils.enabledButton(newGameBtn);
								});
							}
							else
							{
							     if(View!=null)
								 Utils.enabledButton(newGameBtn);
							     BindAccount();
							}
					
					},()=> {
                        if (View != null)
                            Utils.enabledButton(newGameBtn);
					},I18n.T("common.cancel"), NGUIText.Alignment.Center);
				
	}

	private void CloseWin(INotification obj)
	{
		var notication=obj as CloseWindowNotication;

		// Only closing the window with ID "alert" re-enables the button; other window IDs are
		// ignored.
		if(notication.ID=="alert")
		{
			Utils.enabledButton(View.lblNewGame.GetComponentInParent<UIButton>());
		}
	}
	
	/// <summary>
	/// List the notification dependencies.
	/// </summary>
	/// <returns>The notification dependencies.</returns>
	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, Action<INotification>>()
		{
			{"CloseWindowNotication",CloseWin}
		};
	}

    public SettingsAccountView View { get { return ViewComponent as SettingsAccountView; } }
}
