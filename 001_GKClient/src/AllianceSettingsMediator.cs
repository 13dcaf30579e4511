/*
 * Relays the settings panel's events to AllianceProxy: OnRegister subscribes to the five view
 * events and OnRemove unsubscribes them, and OnCreate sets the title and loads the AllianceVO
 * passed as data into the view. Each handler compares the new value with the alliance's stored one
 * and calls the proxy only when it differs.
 */
using GKClient;
using System.Collections.Generic;
using System;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
public class AllianceSettingsMediator : GKContentMediator
{
	public const string NAME = "AllianceSettingsMediator";
	
	public AllianceSettingsMediator (object viewComponent) : base(NAME, viewComponent)
	{
	}
	
	public override void OnRegister ()
	{
		base.OnRegister ();
		AllianceSettings.OnChangeNameHandler += OnChangeNameHandler;
		AllianceSettings.OnChangeTagHandler += OnChangeTagHandler;
		AllianceSettings.OnChangeBadgeHandler += OnChangeBadgeHandler;
		AllianceSettings.OnChangeLanguageHandler += OnChangeLanguageHandler;
		AllianceSettings.OnRecruitmentHandler += OnRecruitmentHandler;
	}
	
	public override void OnRemove ()
	{
		base.OnRemove ();
		AllianceSettings.OnChangeNameHandler -= OnChangeNameHandler;
		AllianceSettings.OnChangeTagHandler -= OnChangeTagHandler;
		AllianceSettings.OnChangeBadgeHandler -= OnChangeBadgeHandler;
		AllianceSettings.OnChangeLanguageHandler -= OnChangeLanguageHandler;
		AllianceSettings.OnRecruitmentHandler -= OnRecruitmentHandler;
	}
	
	protected override void OnCreate (object data)
	{
		base.OnCreate (data);
		SetTitle (I18n.T("dialogs.alliancesettings.title"));
		AllianceSettings.SetData (data as AllianceVO);
	}
	
	private void OnChangeNameHandler(string name)
	{
		// The name is also withheld while the player is silenced, matching the check that enables
		// the view's save button.
		if (AllianceProxy.Instance.alliance.Name != name && !PlayerProxy.Instance.CheckIsSilence())
		{
			AllianceProxy.Instance.ChangeAllianceName(name);
		}
	}
	
	private void OnChangeTagHandler(string tag)
	{
		if (AllianceProxy.Instance.alliance.tag != tag)
		{
			AllianceProxy.Instance.ChangeAllianceTag(tag);
		}
	}
	
	private void OnChangeBadgeHandler(string badge)
	{
		// The encoded badge string is decoded into an AllianceBadgeVO for the comparison, but the
		// string itself is what goes to the proxy.
		if (AllianceProxy.Instance.alliance.badge != new AllianceBadgeVO(badge))
		{
			AllianceProxy.Instance.ChangeAllianceBadge(badge);
		}
	}
	
	private void OnChangeLanguageHandler(string lan)
	{
		if (AllianceProxy.Instance.alliance.Language != lan)
		{
			AllianceProxy.Instance.ChangeAllianceLanguage(lan);
		}
	}
	
	private void OnRecruitmentHandler(int needCheck)
	{
		// 0 means recruitment off and any other value on; the raw int is passed on unchanged.
		bool recruitment = (needCheck == 0) ? false : true;
		if (AllianceProxy.Instance.alliance.recruitment != recruitment)
		{
			AllianceProxy.Instance.ChangeAllianceRecruitment(needCheck);
		}
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return base.ListNotificationInterests();
	}

	AllianceSettings AllianceSettings
	{
		get
		{
			return ViewComponent as AllianceSettings;
		}
	}
}
