/*
 * Drives the main settings content. Awake fills the labels with localized text and the user ID,
 * then rewires the achievement and language entries by build and platform. initData starts a
 * once-per-second refresh of the server-time label, and OnDestroy cancels it. Button clicks are
 * forwarded only as plain events, which SettingsDialogMediator subscribes to, so this view holds
 * no navigation logic.
 */
using System;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using UnityEngine;

[RequireComponent(typeof (__RegisterMediator))]
[ContentID("settings_content")]
[RegisterAttribute(typeof(SettingsDialogMediator))]
public class SettingsDialog : GKContent
{
    public UILabel lblAccount, lblOption, lblSearch, lblBlockUser, lblHowtoPlay, lblLeaderBoard, lblNotifications, lblLanguage, lblAchievement;
    public UISprite language_icon;
    public UILabel lblUserID;
    public UILabel lblServerTime;
    public UILabel lblSupportEmail;
    
    /// <summary>
    /// Format template built once in Awake from the localized prefix and colour tags;
    /// updateServerTime fills {0} on each tick.
    /// </summary>
    private string serverTime;
   
    private void Awake()
    {
        lblAccount.text = I18n.T("settings.ui.account");
        lblOption.text = I18n.T("settings.ui.option");
        lblSearch.text = I18n.T("settings.ui.search");
        lblBlockUser.text = I18n.T("settings.ui.block.user");
        lblHowtoPlay.text = I18n.T("settings.ui.howtoplay");
        lblLeaderBoard.text = I18n.T("settings.ui.leader.board");
        lblNotifications.text = I18n.T("settings.ui.notifications");
        lblUserID.text = I18n.T("common.userid") + ": " + PlayerProxy.Instance.UserId;
        // Bracketed hex codes are NGUI colour tags and [u]...[/u] underlines the address.
        lblSupportEmail.text = "[242217]" + I18n.T("common.support.email") + ": [00519D][u]support@lorrato.com[/u]";
        lblLanguage.text = I18n.T("common.language");
        language_icon.spriteName = LanguageManager.currentLanguage.ToString();
        serverTime = "[242217]" + I18n.T("common.server_time") + ": [00519D]{0}";
        // In the Arabic build the language icon and support email are hidden, and the achievement
        // entry is shown with a fixed, non-localized label.
        if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
        {
            language_icon.gameObject.SetActive(false);
            lblSupportEmail.gameObject.SetActive(false);
            lblAchievement.text = "مركز الألعاب";
            lblAchievement.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            // In other builds the achievement entry starts hidden and only reappears when
            // GKHuawei.isSupportYsdk() is true.
            lblAchievement.transform.parent.gameObject.SetActive(false);
            if(GKHuawei.isSupportYsdk())
            {
                lblAchievement.text = "论坛";
                Transform parent = lblAchievement.transform.parent;
                parent.gameObject.SetActive(true);
                // The sprite is replaced by a 148x148 UITexture that takes over the old depth, so
                // draw order among widgets is unchanged.
                UISprite old = parent.GetComponent<UISprite>();
                int depth = old.depth;
                GameObject.Destroy(old);
                UITexture tex = parent.gameObject.AddComponent<UITexture>();
                tex.width = 148;
                tex.height = 148;
                tex.depth = depth;
                tex.mainTexture = Resources.Load<Texture2D>("Textures/YsdkBbs");

                // The language entry is repurposed the same way: it is relabeled and its sprite is
                // swapped for a texture. Its collider height becomes 142 while the x and z sizes
                // are kept.
                language_icon.gameObject.SetActive(true);
                lblLanguage.text = "霸服特权";
                old = language_icon;
                GameObject go = old.gameObject;
                depth = old.depth;
                GameObject.Destroy(old);
                tex = go.AddComponent<UITexture>();
                tex.width = 148;
                tex.height = 148;
                tex.depth = depth;
                tex.mainTexture = Resources.Load<Texture2D>("Textures/YsdkVip");
                BoxCollider coll = go.GetComponent<BoxCollider>();
                Vector3 size = coll.size;
                size.y = 142;
                coll.size = size;
            }
        }
    }
        

    public void  initData()
    {
        // The IsInvoking check stops a second call from scheduling another repeat, which would
        // double the update rate.
        if(!IsInvoking("updateServerTime"))
        InvokeRepeating("updateServerTime", 0f, 1f);
    }

    /// <summary>
    /// Builds a greeting with the player's name and user ID and passes it, with an empty third
    /// argument, to SendMailCrossPlatform.SendEmail.
    /// </summary>
    public void OnClickSupportEmail()
    {
        int userID = PlayerProxy.Instance.UserId;
        string userName = PlayerProxy.Instance.Name;
        SendMailCrossPlatform.SendEmail("support@lorrato.com", "Hello Support, this is " + userName + " [ID: " + userID + "]", string.Empty);
    }

    /// <summary>
    /// Invoked by name through InvokeRepeating in initData, so renaming this method also requires
    /// changing that string.
    /// </summary>
    protected void updateServerTime()
    {
        lblServerTime.text=string.Format(serverTime , Utils.formatterServerTime());
    }
    
    public void OnDestroy()
    {
        // CancelInvoke with no argument stops every pending invoke on this behaviour, including
        // the server-time repeat.
        CancelInvoke();
    }
    #region Event export!
    /// <summary>
    /// Each event is raised by the matching OnClick method below, and that method does nothing when
    /// no handler is attached.
    /// </summary>
    public event Action OnClickAccountHandler;
    public event Action OnClickOptionsHandler;
    public event Action OnClickSearchHandler;
    public event Action OnClickBlockedUsersHandler;
    public event Action OnClickHowToPlayHandler;
    public event Action OnClickLeaderboardHandler;
    public event Action OnClickNotificationsHandler;
    public event Action OnClickLanguageHandler;
    public event Action OnClickAchievementHandler;

    public void OnClickAccount()
    {
        if (OnClickAccountHandler != null)
            OnClickAccountHandler();
    }
    public void OnClickOptions()
    {
        if(OnClickOptionsHandler!=null)
            OnClickOptionsHandler();
    }
    public void OnClickSearch()
    {
        if(OnClickSearchHandler!=null)
            OnClickSearchHandler();
    }
    public void OnClickBlockedUsers()
    {
        if(OnClickBlockedUsersHandler!=null)
            OnClickBlockedUsersHandler();
    }
    public void OnClickHowToPlay()
    {
        if(OnClickHowToPlayHandler!=null)
            OnClickHowToPlayHandler();
    }
    public void OnClickLeaderboard()
    {
        if(OnClickLeaderboardHandler!=null)
            OnClickLeaderboardHandler();
    }

    public void OnClickNotifications()
    {
        if(OnClickNotificationsHandler!=null)
            OnClickNotificationsHandler();
    }

    public void OnClickLanguage()
    {
        if(OnClickLanguageHandler!=null)
            OnClickLanguageHandler();
    }

    public void OnClickAchievement()
    {
        if (OnClickAchievementHandler != null)
            OnClickAchievementHandler();
    }
    #endregion
}
