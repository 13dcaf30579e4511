/*
 * Connects the settings dialog's click events to navigation. OnRegister subscribes one private
 * handler per event and OnRemove unsubscribes the same set, so the two lists must stay in step.
 * Most handlers ask the dialog's window to show another content by ID, and the account entry first
 * goes through GKPlatform.Instance.SwitchUser. The leaderboard is gated by castle level from the
 * game config, and the language and achievement entries branch on GKHuawei.isSupportYsdk().
 * OnCreate sets the title and starts the dialog's server-time updates.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.I18N;

public class SettingsDialogMediator : GKContentMediator
{
	/// <summary>
	/// The NAME.
	/// </summary>
	public const string NAME = "SettingsDialogMediator";

    public SettingsDialogMediator(object viewComponent) : base(NAME, viewComponent)
	{
	}


	public override void OnRegister()
	{
		base.OnRegister();
		this.SettingsDialog.OnClickAccountHandler+=this.ClickAccount;
		this.SettingsDialog.OnClickOptionsHandler+=this.ClickOptions;
		this.SettingsDialog.OnClickSearchHandler+=this.ClickSearch;
		this.SettingsDialog.OnClickBlockedUsersHandler+=this.ClickBlockedUsers;
		this.SettingsDialog.OnClickHowToPlayHandler+=this.ClickHowToPlay;
		this.SettingsDialog.OnClickLeaderboardHandler+=this.ClickLeaderboard;
		this.SettingsDialog.OnClickNotificationsHandler+=this.ClickNotifications;
	    this.SettingsDialog.OnClickLanguageHandler+=this.ClickLanguage;
        this.SettingsDialog.OnClickAchievementHandler += this.ClickAchievement;
	}
	 
    public override void OnRemove()
	{
        base.OnRemove();
		this.SettingsDialog.OnClickAccountHandler-=this.ClickAccount;
        this.SettingsDialog.OnClickOptionsHandler -= this.ClickOptions;
        this.SettingsDialog.OnClickSearchHandler -= this.ClickSearch;
        this.SettingsDialog.OnClickBlockedUsersHandler -= this.ClickBlockedUsers;
        this.SettingsDialog.OnClickHowToPlayHandler -= this.ClickHowToPlay;
        this.SettingsDialog.OnClickLeaderboardHandler -= this.ClickLeaderboard;
        this.SettingsDialog.OnClickNotificationsHandler -= this.ClickNotifications;
        this.SettingsDialog.OnClickLanguageHandler -= this.ClickLanguage;
        this.SettingsDialog.OnClickAchievementHandler -= this.ClickAchievement;
	}
	/// <summary>
	/// Raises the create event.
	/// </summary>
	/// <param name="data">Data.</param>
    protected override void OnCreate(object data)
    {
		SetTitle(I18n.T("common.settings")); 
		 
        // initData guards against starting a second repeat, so recreating this content does not
        // speed up the clock label.
        this.SettingsDialog.initData();
    }
	 
	/// <summary>
	/// Clicks the account.
	/// </summary>
	private void ClickAccount()
	{
		// The account content is shown only inside the SwitchUser callback; if that callback is
		// never called, the page never opens.
		GKPlatform.Instance.SwitchUser(()=>{
		this.SettingsDialog.window.ShowContent("settings_account");
	   });
	}

	/// <summary>
	/// Clicks the options.
	/// </summary>
	private void ClickOptions()
	{
		this.SettingsDialog.window.ShowContent("settings_options_content");
	}

	/// <summary>
	/// Clicks the search.
	/// </summary>
	private void ClickSearch()
	{
		this.SettingsDialog.window.ShowContent("settings_search_content");
	}

	/// <summary>
	/// Clicks the blocked users.
	/// </summary>
	private void ClickBlockedUsers()
	{
        this.SettingsDialog.window.ShowContent("settings_blockedPlayers");
	}

	/// <summary>
	/// Clicks the how to play.
	/// </summary>
	private void ClickHowToPlay()
	{
        // Leaves the window's content unchanged and delegates entirely to
        // HelpshiftProxy.Instance.showFAQs.
        HelpshiftProxy.Instance.showFAQs();
	}

	/// <summary>
	/// Clicks the leaderboard.
	/// </summary>
	private void ClickLeaderboard()
	{
		// The gate applies only when the config contains LEADER_BORDER_LIMIT_LEVEL. With a limit
		// of 5 and a level 3 castle, 3 < 5, so the alert shows and the method returns. At level 5
		// the rank content opens.
		if(GDSManager.Instance.gameconfigGDS.ContainsKey(GameConfigGDS.LEADER_BORDER_LIMIT_LEVEL) && CityProxy.Instance.City.getCastleBuilding().level < Convert.ToInt32(GDSManager.Instance.gameconfigGDS[GameConfigGDS.LEADER_BORDER_LIMIT_LEVEL]))
		{
			GKAlert.Show(I18n.T("alert.warning.rank.limitlevel"),string.Empty,GKClient.ALERT_LEVEL.NOTICE,2,string.Empty,null,null,string.Empty,NGUIText.Alignment.Center);
			return;
		}
        this.SettingsDialog.window.ShowContent("settings_rank");
	}

	/// <summary>
	/// Clicks the notifications.
	/// </summary>
	private void ClickNotifications()
	{
		this.SettingsDialog.window.ShowContent("settings_notifications");
	}

	/// <summary>
	/// Clicks the language.
	/// </summary>
	private void ClickLanguage()
	{
        // This uses the same check as the dialog's Awake, which relabels and retextures this entry
        // when it is true, so both places must agree.
        if (GKHuawei.isSupportYsdk())
        {
            GKHuawei.startYsdkVip();
        }
        else
        {
            this.SettingsDialog.window.ShowContent("settings_language");
        }
	}

    private void ClickAchievement()
    {
        // The Arabic build takes the else branch here unless the platform check is also true.
        if(GKHuawei.isSupportYsdk())
        {
            GKHuawei.startYsdkBbs();
        }
        else
        {
            GKGoogle.ShowGoogleAchievements();
        }
    }

	/// <summary>
	/// List the notification dependencies.
	/// </summary>
	/// <returns>The notification dependencies.</returns>
	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		// The empty dictionary means this mediator reacts to no notifications.
		return new Dictionary<string, Action<INotification>>();
	}

    public SettingsDialog SettingsDialog { get { return ViewComponent as SettingsDialog; } }
}
