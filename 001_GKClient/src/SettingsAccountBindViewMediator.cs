/*
 * Carries out the binding and unbinding that SettingsAccountBindView's click events ask for. Each
 * Bind method checks AccountProxy first. An unbound provider runs its sign-in flow and then a
 * NetProxy bind request. A bound one asks for confirmation and sends OnUnbindAccount with that
 * provider's id field and stored id. Every success shows a toast and, if the view still exists,
 * calls UpdateUI. The busy indicator goes through the view, or straight to NetIndicatorManager
 * when the view is gone.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;

public class SettingsAccountBindViewMediator : GKContentMediator
{
	public new const string NAME = "SettingsAccountBindViewMediator";
	
	public SettingsAccountBindViewMediator(object viewComponent) : base(NAME, viewComponent)
	{
	}
	
	/// <summary>
	/// The same method groups must be removed in OnRemove, or the view would keep calling a removed
	/// mediator.
	/// </summary>
	public override void OnRegister()
	{
		base.OnRegister();
		View.BindGoogleHandler += BindGoogle;
		View.BindFacebookHandler += BindFacebook;
		View.BindWechatHandler += BindWX;
	}
	
	public override void OnRemove()
	{
		base.OnRemove();
		View.BindGoogleHandler -= BindGoogle;
		View.BindFacebookHandler -= BindFacebook;
		View.BindWechatHandler -= BindWX;
	}
	
	protected override void OnCreate(object data)
	{
		// InitUI runs at once, but UpdateUI waits for OnGetAccountInfo so bind states come from
		// fetched account info; the view may be destroyed by then, hence the null check.
		SetTitle(I18n.T("settings.account.bindaccount"));
		View.InitUI();
		NetProxy.Instance.OnGetAccountInfo(()=>{
			if(null != View)
				View.UpdateUI();
		});

	}
	
	
	public new SettingsAccountBindView View
	{
		get { return ViewComponent as SettingsAccountBindView; }
	}
	
	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, Action<INotification>>();
	}
	


	private void SwitchAccount()
	{
		if(null != View)
			View.window.ShowContent("settings_account_switch");
	}

	private void BindGameCenter()
	{


	}



	private void BindFacebook()
	{
		if( AccountProxy.isBindFB() == false)
		{
			ShowDialogIndicator();
			List<string> permissions = new List<string> ();
			permissions.Add ("public_profile");
			permissions.Add ("email");
			// The callback hides the indicator first, then gives up silently on a null result, an
			// error, a cancel or an empty raw result.
			GKFB.LogInWithReadPermissions(permissions,(GKFB.FBResult result)=>{
				HIdeDialogIndicator();
				if(result == null)
					return;
				if(!string.IsNullOrEmpty(result.Error))
					return;
				if(result.Cancelled)
					return;
				if(!string.IsNullOrEmpty(result.RawResult))
				{
					if (GKFB.IsLoggedIn)
					{
						AccountProxy.Instance.getFBInfo((Dictionary<string, object> receive) =>{
							// The Facebook session is logged out once its profile data is in
							// receive, before the bind request is sent.
							GKFB.LogOut();
							NetProxy.Instance.OnBindFacebook(receive,()=>{
								ToasterProxy.Instance.ShowToaster (I18n.T ("toaster.account.bind.success"), "facebook_logo", 0.0f);
								if(null != View)
									View.UpdateUI();
							});
						});
					}
					else
					{
						ToasterProxy.Instance.ShowToaster(I18n.T("toaster.account.login.failed"),"facebook_logo",0.0f);
					}
				}
			});
		} else {
			GKAlert.Show(
				I18n.T("alert.notice.settings.unbind"),
				I18n.T("common.notice"),
				GKClient.ALERT_LEVEL.NOTICE,
				6,
				I18n.T("common.confirm"),
				()=>{
					// The button is disabled while the unbind is pending and re-enabled in the
					// success callback; the failure callback passed is null.
					Utils.disabledButton(View.btnFacebook);
					NetProxy.Instance.OnUnbindAccount("fb_id",AccountProxy.FacebookID,()=>{
						ToasterProxy.Instance.ShowToaster (I18n.T ("toaster.account.unbind.success"), "facebook_logo", 0.0f);
						if(null != View)
							Utils.enabledButton(View.btnFacebook);
						if(null != View)
							View.UpdateUI();
					}, null);
				},
				()=>{},
				I18n.T("common.cancel"),
				NGUIText.Alignment.Center
				);
		}
	}
	
	private void BindGoogle()
	{
		if(AccountProxy.isBindGP() == false)
		{
			ShowDialogIndicator();
			// Unlike the Facebook flow, the Google callback never hides the indicator itself; the
			// view is handed to SDKTrackerCallbacks.delayHIdeDialogIndicator instead.
			SDKTrackerCallbacks.Instance.delayHIdeDialogIndicator(View);
			AccountProxy.Instance.GoogleAuthenticate((bool result)=>{
				if(result)
				{

					NetProxy.Instance.OnBindGoogle(()=>{
						ToasterProxy.Instance.ShowToaster (I18n.T ("toaster.account.bind.success"), "google_games_controller", 0.0f);
						if(null != View)
							View.UpdateUI();
					
					});
					// Achievement seeding starts right after the bind request, without waiting for
					// its reply; the check runs once seeding calls back.
					GKGoogle.SeedGoogleAchievements(()=>{
						GKGoogle.CheckGoogleAchievements();
					});
				}
				else
				{
					ToasterProxy.Instance.ShowToaster(I18n.T("toaster.account.login.failed"),"google_games_controller",0.0f);
				}
			});
		} else {
			GKAlert.Show(
				I18n.T("alert.notice.settings.unbind"),
				I18n.T("common.notice"),
				GKClient.ALERT_LEVEL.NOTICE,
				6,
				I18n.T("common.confirm"),
				()=>{
					Utils.disabledButton(View.btnGoogle);
					NetProxy.Instance.OnUnbindAccount("gg_id",AccountProxy.GooglePlusID,()=>{
						ToasterProxy.Instance.ShowToaster (I18n.T ("toaster.account.unbind.success"), "google_games_controller", 0.0f);
						if(null != View)
							Utils.enabledButton(View.btnGoogle);
						if(null != View)
							View.UpdateUI();
					}, null);
				},
				()=>{},
				I18n.T("common.cancel"),
				NGUIText.Alignment.Center
			);
		}
	}


	private void BindWX()
	{
		if(AccountProxy.isBindWX() == false)
		{
			ShowDialogIndicator();
			SDKTrackerCallbacks.Instance.delayHIdeDialogIndicator(View);
			AccountProxy.Instance.WXAuthenticate((bool result)=>{
				if(result)
				{
					NetProxy.Instance.OnBindWX(()=>{
						ToasterProxy.Instance.ShowToaster (I18n.T ("toaster.account.bind.success"), "wechat_logo", 0.0f);
						if(null != View)
							View.UpdateUI();
					});
				}
				else
				{
					ToasterProxy.Instance.ShowToaster(I18n.T("toaster.account.login.failed"),"wechat_logo",0.0f);
				}
			});
		} else {
			GKAlert.Show(
				I18n.T("alert.notice.settings.unbind"),
				I18n.T("common.notice"),
				GKClient.ALERT_LEVEL.NOTICE,
				6,
				I18n.T("common.confirm"),
				()=>{
					// The WeChat unbind does not disable the button and passes an empty failure
					// callback.
					NetProxy.Instance.OnUnbindAccount("wx_id",AccountProxy.WechatID,()=>{
						ToasterProxy.Instance.ShowToaster (I18n.T ("toaster.account.unbind.success"), "wechat_logo", 0.0f);
						if(null != View)
							View.UpdateUI();
					},()=>{});

				},
				()=>{},
				I18n.T("common.cancel"),
				NGUIText.Alignment.Center
				);
		}
	}


	private void ShowDialogIndicator()
	{
		// ACCOUNTBIND_INDICATOR must match the key in HIdeDialogIndicator and in the view so each
		// hide finds its show.
		if(null == View)
		{
			NetIndicatorManager.Instance.ShowCustomIndicator("ACCOUNTBIND_INDICATOR",null, null);
		}
		else
		{
			View.ShowDialogIndicator();
		}
	}

	private void HIdeDialogIndicator()
	{
		if(null == View)
		{
			NetIndicatorManager.Instance.HIdeCustomIndicator("ACCOUNTBIND_INDICATOR",null);
		}
		else
		{
			View.HIdeDialogIndicator();
		}
	}
	
}
