/*
 * Runs the account-switch flows that SettingsAccountSwitchView raises. Each Switch method wraps
 * its sign-in in an Action. It runs that Action at once when AccountProxy reports the current
 * account bound. Otherwise it runs it only after the user confirms a two-part warning alert. After
 * a successful sign-in the flow asks NetProxy for the other account's info rather than binding it.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using System.Threading;

public class SettingsAccountSwitchViewMediator : GKContentMediator
{
	public new const string NAME = "SettingsAccountSwitchViewMediator";
	
	public SettingsAccountSwitchViewMediator(object viewComponent) : base(NAME, viewComponent)
	{
	}
	
	public override void OnRegister()
	{
		base.OnRegister();
		View.SwitchGoogleHandler	+= SwitchGoogle;
		View.SwitchFacebookHandler	+= SwitchFacebook;
		View.SwitchWechatHandler	+= SwitchWX;
	}
	
	public override void OnRemove()
	{
		base.OnRemove();
		View.SwitchGoogleHandler	-= SwitchGoogle;
		View.SwitchFacebookHandler	-= SwitchFacebook;
		View.SwitchWechatHandler	-= SwitchWX;
	}
	
	protected override void OnCreate(object data)
	{
		// UpdateUI runs immediately, since it reads only supportZH and needs no fetched account
		// info.
		SetTitle(I18n.T("settings.account.switchacount"));
		View.InitUI();
		View.UpdateUI();
	}
	
	
	public new SettingsAccountSwitchView View
	{
		get { return ViewComponent as SettingsAccountSwitchView; }
	}
	
	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, Action<INotification>>();
	}

	private void SwitchGameCenter()
	{

	}

	private void SwitchFacebook()
	{

		var CallFB = new Action(()=>{
			List<string> permissions = new List<string> ();
			permissions.Add ("public_profile");
			permissions.Add ("email");
			GKFB.LogInWithReadPermissions(permissions,(GKFB.FBResult result)=>{
				// Only IsLoggedIn is checked, so errors and cancels end in the failure toast; the
				// Facebook session is logged out once OnGetOtherFBInfo calls back. This flow shows
				// no busy indicator.
				if (GKFB.IsLoggedIn)
				{
					NetProxy.Instance.OnGetOtherFBInfo(() => {
						GKFB.LogOut();
					});
				}
				else
				{
					ToasterProxy.Instance.ShowToaster(I18n.T("toaster.account.login.failed"),"facebook_logo",0.0f);
				}
			});
		});

		if(AccountProxy.Instance.isBinded()){
			CallFB();
		}else{
			// The cancel button runs an empty action, so declining leaves the current account
			// untouched.
			GKAlert.Show(
				I18n.T("alert.notice.switchaccount.step1")+" "+I18n.T("alert.notice.switchaccount.step1_1"),
				I18n.T("common.notice"),
				GKClient.ALERT_LEVEL.NOTICE,
				6,
				I18n.T("common.confirm"),
				()=>{
					CallFB();
				},
				()=>{},
				I18n.T("common.cancel"),
				NGUIText.Alignment.Center
			);
		}
	}
	
	private void SwitchGoogle()
	{
		var CallGC = new Action(()=>{
			ShowDialogIndicator();
			SDKTrackerCallbacks.Instance.delayHIdeDialogIndicator(View);

			// Signs out while Google still reports authenticated, sleeping 32 ms between tries on
			// the calling thread. iTimout climbs from 0 to 17 over 17 sign-outs, about 544 ms of
			// sleep; at the next check 17 > 16 and the action returns without authenticating.
			int iTimout = 0;
			while (AccountProxy.IsGoogleAuthenticated()) 
			{
				if(iTimout > 16)
				{
					return;
				}
				
				GKGoogle.SignOut();
				
				Thread.Sleep(32);
				iTimout++;
			}

			// Reached only once IsGoogleAuthenticated is false, so sign-in starts from a
			// signed-out state.
			AccountProxy.Instance.GoogleAuthenticate((bool result)=>{
				if(result)
				{
					NetProxy.Instance.OnGetOtherGPInfo();
					
				}
				else
				{
					ToasterProxy.Instance.ShowToaster(I18n.T("toaster.account.login.failed"),"google_games_controller",0.0f);
				}
			});
		});


		if(AccountProxy.Instance.isBinded()){
			CallGC();
		}else{
			GKAlert.Show(
				I18n.T("alert.notice.switchaccount.step1")+" "+I18n.T("alert.notice.switchaccount.step1_1"),
				I18n.T("common.notice"),
				GKClient.ALERT_LEVEL.NOTICE,
				6,
				I18n.T("common.confirm"),
				()=>{
					CallGC();
				},
				()=>{},
				I18n.T("common.cancel"),
				NGUIText.Alignment.Center
			);
		}
	}
	
	private void SwitchWX()
	{
		// Same shape as the Google flow but without the sign-out loop.
		var CallGC = new Action(()=>{

			ShowDialogIndicator();
			SDKTrackerCallbacks.Instance.delayHIdeDialogIndicator(View);

			AccountProxy.Instance.WXAuthenticate((bool result)=>{
				if(result)
				{
					NetProxy.Instance.OnGetOtherWXInfo();
					
				}
				else
				{
					ToasterProxy.Instance.ShowToaster(I18n.T("toaster.account.login.failed"),"wechat_logo",0.0f);
				}
			});
		});
		
		
		if(AccountProxy.Instance.isBinded()){
			CallGC();
		}else{
			GKAlert.Show(
				I18n.T("alert.notice.switchaccount.step1")+" "+I18n.T("alert.notice.switchaccount.step1_1"),
				I18n.T("common.notice"),
				GKClient.ALERT_LEVEL.NOTICE,
				6,
				I18n.T("common.confirm"),
				()=>{
					CallGC();
				},
				()=>{},
				I18n.T("common.cancel"),
				NGUIText.Alignment.Center
				);
		}
	}


	private void ShowDialogIndicator()
	{
		// With no view left, the indicator is shown under the same key with no parent or target.
		if(null == View)
		{
			NetIndicatorManager.Instance.ShowCustomIndicator("ACCOUNTSWITCH_INDICATOR",null, null);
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
			NetIndicatorManager.Instance.HIdeCustomIndicator("ACCOUNTSWITCH_INDICATOR",null);
		}
		else
		{
			View.HIdeDialogIndicator();
		}
	}
}
