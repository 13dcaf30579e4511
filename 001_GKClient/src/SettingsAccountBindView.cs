/*
 * Shows the account-binding screen for Google, Facebook and WeChat and passes its button clicks on
 * as events. Awake fills the fixed texts, and InitUI hides the Game Center row and any active
 * child Indicator. UpdateUI reads AccountProxy to set each provider's bind button, tick and unbind
 * button; SettingsAccountBindViewMediator calls it after account info arrives and after each bind
 * or unbind. The indicator methods use one key, which the mediator's fallbacks also use.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;

[RequireComponent (typeof (__RegisterMediator))]
[RegisterAttribute (typeof (SettingsAccountBindViewMediator))]
[ContentIDAttribute ("settings_account_bind")]
public class SettingsAccountBindView : GKContent
{
	public UILabel lblGameCenter;
	public UILabel lblGoogle;
	public UILabel lblFacebook;
	public UILabel lblWechat;
	
	public UIButton btnGameCenter;
	public UIButton btnGoogle;
	public UIButton btnFacebook;
	public UIButton btnWechat;
	
	public UISprite bindGameCenterTick;
	public UISprite bindGoodleTick;
	public UISprite bindFacebookTick;
	public UISprite bindWechatTick;

	public UILabel lblUnbindGameCenter;
	public UILabel lblUnbindGoogle;
	public UILabel lblUnbindFacebook;
	public UILabel lblUnbindWechat;
	
	public UIButton btnUnbindGameCenter;
	public UIButton btnUnbindGoogle;
	public UIButton btnUnbindFacebook;
	public UIButton btnUnbindWechat;
	
	public GameObject indicator;

	public UILabel lblTips;
	
	
	/// <summary>
	/// The Google, Facebook and WeChat events are raised by the matching OnClick methods; the
	/// mediator subscribes to them in OnRegister.
	/// </summary>
	public event Action BindGameCenterHandler;
	public event Action BindFacebookHandler;
	public event Action BindGoogleHandler;
	public event Action BindWechatHandler;







	void Awake(){





		// Needs a child named "gc" with a UISprite under btnGoogle, or Awake throws; the icon
		// becomes a 55 by 40 Google sprite.
		UISprite playerIcon = btnGoogle.transform.Find("gc").GetComponent<UISprite>();
		string GC_Name = I18n.T("common.googleplus");
		playerIcon.spriteName = "google_games_controller";
		playerIcon.width = 55;
		playerIcon.height = 40;

		// The translated Google name fills "Account_name" in the tips and in all four unbind
		// labels, which therefore read the same.
		Dictionary<string,object> dic = new Dictionary<string, object>();
		dic.Add("Account_name",GC_Name);
		lblTips.text = I18n.T("settings.account.tips.variable",dic);
		lblUnbindGameCenter.text = I18n.T("settings.account.unbind.all",dic);
		lblUnbindGoogle.text = I18n.T("settings.account.unbind.all",dic);
		lblUnbindFacebook.text = I18n.T("settings.account.unbind.all",dic);
		lblUnbindWechat.text = I18n.T("settings.account.unbind.all",dic);
	}

	public void InitUI()
	{
		// Hides the label's parent, so the whole Game Center row disappears, not just its text.
		lblGameCenter.transform.parent.gameObject.SetActive(false);

		InitIndiacator();
	}

	public void UpdateUI()
	{
		lblGoogle.text = I18n.T("settings.account.bind.google");
		// Bound: bind button disabled, tick and unbind button shown; unbound: the reverse.
		// Facebook and WeChat follow the same pattern.
		if(AccountProxy.isBindGP())
		{
			Utils.disabledButton(btnGoogle);
			bindGoodleTick.gameObject.SetActive(true);
			btnUnbindGoogle.gameObject.SetActive(true);
		}
		else
		{
			Utils.enabledButton(btnGoogle);	
			bindGoodleTick.gameObject.SetActive(false);
			btnUnbindGoogle.gameObject.SetActive(false);
		}

		lblFacebook.text = I18n.T("settings.account.bind.facebook");
		if(AccountProxy.isBindFB())
		{
			Utils.disabledButton(btnFacebook);
			bindFacebookTick.gameObject.SetActive(true);
			btnUnbindFacebook.gameObject.SetActive(true);
		}
		else
		{
			Utils.enabledButton(btnFacebook);	
			bindFacebookTick.gameObject.SetActive(false);
			btnUnbindFacebook.gameObject.SetActive(false);
		}
		
		// When supportZH() is false only the WeChat button is hidden; its tick and unbind button
		// keep whatever state they last had.
		if(AccountProxy.supportZH())
		{
			btnWechat.gameObject.SetActive(true);
			lblWechat.text = "绑定微信";
			if(AccountProxy.isBindWX())
			{
				Utils.disabledButton(btnWechat);
				bindWechatTick.gameObject.SetActive(true);
				btnUnbindWechat.gameObject.SetActive(true);
			}
			else
			{
				Utils.enabledButton(btnWechat);	
				bindWechatTick.gameObject.SetActive(false);
				btnUnbindWechat.gameObject.SetActive(false);
			}
		}
		else
		{
			btnWechat.gameObject.SetActive(false);
		}

	}

	public void OnClickGameCenter()
	{

	}

	public void OnClickFacebook()
	{
		if(null != BindFacebookHandler)
			BindFacebookHandler();
	}

	public void OnClickGoogle()
	{
		if(null != BindGoogleHandler)
			BindGoogleHandler();
	}

	public void OnClickWechat()
	{
		if(null != BindWechatHandler)
			BindWechatHandler();
	}



	private void InitIndiacator()
	{
		Indicator indicator = gameObject.GetComponentInChildren<Indicator>();
		if (null != indicator && indicator.gameObject.activeSelf)
		{
			indicator.gameObject.SetActive(false);
		}
	}

	public void ShowDialogIndicator()
	{

		GameObject parent = null;
		GameObject target = null;
		// Unity's overloaded comparison makes this false once the component is destroyed, leaving
		// parent and target null.
		if (null != this)
		{
			parent = this.gameObject;
			target = indicator;
		}
		NetIndicatorManager.Instance.ShowCustomIndicator ("ACCOUNTBIND_INDICATOR",parent, target);
	}
	
	public void HIdeDialogIndicator()
	{
		GameObject parent = null;
		if (null != this)
			parent = this.gameObject;
		NetIndicatorManager.Instance.HIdeCustomIndicator ("ACCOUNTBIND_INDICATOR",parent);
	}
}
