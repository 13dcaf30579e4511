/*
 * Shows the account summary: avatar, player name and server, castle level and bound state. It
 * raises events for the bind, switch and new-game buttons. Awake reads PlayerProxy and CityProxy
 * directly, so both must already hold the player and city when the view wakes.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;

[RequireComponent(typeof(__RegisterMediator))]
[RegisterAttribute(typeof(SettingsAccountViewMediator))]
[ContentIDAttribute ("settings_account")]
public class SettingsAccountView : GKContent
{
	public UILabel lblSwitchAccount;
	public UILabel lblBindAccount;
	public UILabel lblNewGame;
	public UILabel lblTips;
	public UITexture avatar;
	public UILabel lblPlayerName;
	public UILabel lblCastleLevel;
	public UILabel lblState;

	
	public event Action BindAccountHandler;
	public event Action SwitchAccountHandler;
	public event Action NewGameHandler;

	void Awake(){
		string GC_Name = I18n.T("common.googleplus");
		Dictionary<string,object> dic = new Dictionary<string, object>();
		dic.Add("Account_name",GC_Name);
		lblTips.text = I18n.T("settings.account.tips.variable",dic);

		// Fills the "name" and "svr_id" placeholders from PlayerProxy.Instance.Name and
		// GKGameVO.kid.
		lblPlayerName.text 	= I18n.T ("setting.account.playerinfo", new Dictionary<string, object> {{"name", PlayerProxy.Instance.Name}, {"svr_id", GKGameVO.kid}});
		lblCastleLevel.text	= I18n.T ("setting.account.castleinfo", new Dictionary<string, object> {{"level", CityProxy.Instance.City.getCastleBuilding().level}});
	}

	public void InitUI()
	{
		// The avatar arrives asynchronously; the texture is assigned only when loadIconTexture
		// calls back.
		PlayerProxy.Instance.loadIconTexture(PlayerProxy.Instance.Avatar, (Texture2D obj) => {
			avatar.mainTexture = obj;
		});
		lblSwitchAccount.text = I18n.T("settings.account.switchacount");
		lblBindAccount.text = I18n.T("settings.account.bindaccount");
		lblNewGame.text = I18n.T("settings.account.newgame");
	}

	public void UpdateUI()
	{
		bool isBind = AccountProxy.Instance.isBinded();
		// The color tag is appended after the text on the Arabic build and put before it
		// otherwise; bound and unbound each use their own tag.
		if(SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
		{
			lblState.text = isBind ? 
				(I18n.T("settings.account.bind.success") + "[2A5E2F]")
					:(I18n.T("settings.account.unbind") + "[9D1E0C]");
		}
		else
		{
			lblState.text = isBind ? 
				("[2A5E2F]"+I18n.T("settings.account.bind.success"))
					:("[9D1E0C]"+I18n.T("settings.account.unbind"));
		}
	}

	public void OnClickBindAccount()
	{
		if(null != BindAccountHandler)
			BindAccountHandler();
	}

	public void OnClickNewGame()
	{
		if(null != NewGameHandler)
		{
			NewGameHandler();
		}
	}
	

	public void OnClickSwitchAccount()
	{
		if(null != SwitchAccountHandler)
			SwitchAccountHandler();

	}

}
