/*
 * Shows the account-switching screen and turns Google, Facebook and WeChat button clicks into
 * events for SettingsAccountSwitchViewMediator. Unlike the bind screen it shows no bind state:
 * UpdateUI only sets button labels and shows WeChat when AccountProxy.supportZH() is true. Its
 * busy indicator uses its own key, separate from the bind screen's.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;

[RequireComponent(typeof(__RegisterMediator))]
[RegisterAttribute(typeof(SettingsAccountSwitchViewMediator))]
[ContentIDAttribute ("settings_account_switch")]
public class SettingsAccountSwitchView : GKContent
{
	
	public UILabel lblGameCenter;
	public UILabel lblGoogle;
	public UILabel lblFacebook;
	public UILabel lblWechat;
	public UILabel lblTips;
	public GameObject indicator;
	/// <summary>
	/// As an auto-property this is not filled from the Inspector like its neighbours; Awake takes
	/// it from lblGoogle's parent, which must carry a UIButton.
	/// </summary>
	public UIButton btnGoogle { get; set; }
	public UIButton btnWechat;
	
	public event Action SwitchGameCenterHandler;
	public event Action SwitchFacebookHandler;
	public event Action SwitchGoogleHandler;
	public event Action SwitchWechatHandler;


	void Awake(){

		// Must run before the "gc" sprite lookup below, which goes through btnGoogle.
		btnGoogle = lblGoogle.transform.parent.GetComponent<UIButton>();


		UISprite playerIcon = btnGoogle.transform.Find("gc").GetComponent<UISprite>();
		string GC_Name = I18n.T("common.googleplus");
		playerIcon.spriteName = "google_games_controller";
		playerIcon.width = 55;
		playerIcon.height = 40;
		
		Dictionary<string,object> dic = new Dictionary<string, object>();
		dic.Add("Account_name",GC_Name);
		lblTips.text = I18n.T("settings.account.switch.tips.variable",dic);
	}
	
	public void InitUI()
	{
		// Hides the whole Game Center row through the label's parent.
		lblGameCenter.transform.parent.gameObject.SetActive(false);
		
		InitIndiacator();
	}
	
	public void UpdateUI()
	{
		lblGoogle.text = I18n.T("settings.account.switch.google");
		lblFacebook.text = I18n.T("settings.account.switch.facebook");
		if(AccountProxy.supportZH())
		{
			btnWechat.gameObject.SetActive(true);
			lblWechat.text = "微信账号";
		}
		else
		{
			btnWechat.gameObject.SetActive(false);
		}
	}


	public void OnClickGameCenter()
	{
		
	}

	public void OnClickGoogle()
	{
		if(null != SwitchGoogleHandler)
			SwitchGoogleHandler();
	}

	public void OnClickFacebook()
	{
		if(null != SwitchFacebookHandler)
			SwitchFacebookHandler();
	}

	public void OnClickWechat()
	{
		if(null != SwitchWechatHandler)
			SwitchWechatHandler();
	}


	private void InitIndiacator()
	{
		// Only an Indicator found on this object or its active children, and only if active, is
		// switched off.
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
		if (null != this)
		{
			parent = this.gameObject;
			target = indicator;
		}
		// ACCOUNTSWITCH_INDICATOR must match the key used in HIdeDialogIndicator and in the
		// mediator's fallbacks.
		NetIndicatorManager.Instance.ShowCustomIndicator ("ACCOUNTSWITCH_INDICATOR",parent, target);
	}
	
	public void HIdeDialogIndicator()
	{
		GameObject parent = null;
		if (null != this)
			parent = this.gameObject;
		NetIndicatorManager.Instance.HIdeCustomIndicator ("ACCOUNTSWITCH_INDICATOR",parent);
	}
}
