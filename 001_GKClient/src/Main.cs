/*
 * MainGame is the main-scene controller, reached through the static Instance set in Awake. Awake
 * hides the city, map, chrome and both monitors. The Start coroutine waits for Settings.InitDone,
 * removes the start-up object and raises LoadMainSceneComplete, which MainGameMediator handles to
 * show the chrome and, once FTE is complete, call ShowLoginDialog by name. The class also places a
 * hit effect on taps, turns error logs into alerts, restarts or restores the network session on
 * resume, and chains the login-time seven-day, card and store dialogs. It also holds numbered
 * MainSceneLoadedCommand methods, each starting one request or view refresh.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.AssetBundles;
using SELSAVIO.I18N;
using SELSAVIO.Net;

using GKView;


/// <summary>
/// MainGameMediator.SwitchView treats CITY as the city circle menu and every other value as the map
/// one.
/// </summary>
public enum SceneState
{
    CITY,
    MAP,
    WORLD
}

[RegisterAttribute(typeof(MainGameMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class MainGame : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so Instance is null before this component wakes and refers to the most
    /// recently woken MainGame afterwards.
    /// </summary>
    private static MainGame _instance;
    public static MainGame Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Thirty, the same as the number of MainSceneLoadedCommand methods below, numbered 0 to 29.
    /// </summary>
    public const int COMMAND_COUNT_MAX = 30;

    public GKFrame frame;
    public Chrome chrome;
    public City city;
    public Map map;
    public WorldList worldList;
    public MenuList currentMenuList;

    public ParticleSystem hitEffect;
    public EasyTouch touch;

    public QuestTutorialMonitor questMonitor;

    public SmallFTEMonitor smallFteMonitor;

    /// <summary>
    /// Static, so the value outlives any one MainGame instance; it starts at CITY.
    /// </summary>
    public static SceneState state = SceneState.CITY;

    public event EventHandler LoadMainSceneComplete;

    public event Action OnRestartGameHandler;

    /// <summary>
    /// MinValue until the first pause, so a resume with no recorded pause always counts as longer
    /// than restart_time and triggers a restart.
    /// </summary>
    private System.DateTime m_pauseTime = System.DateTime.MinValue;

    private void Awake()
    {
        _instance = this;

        // ShowChrome turns the chrome and city back on after loading, and
        // MainSceneLoadedCommand_29 re-enables the monitors.
        city.gameObject.SetActive(false);
        map.gameObject.SetActive(false);
        chrome.gameObject.SetActive(false);
        questMonitor.gameObject.SetActive(false);
        smallFteMonitor.gameObject.SetActive(false);
    }

    void SetTouchCameras()
    {
    }

    void On_SimpleTap(Gesture gesture)
    {
        hitEffect.gameObject.SetActive(true);

        // With the city active, the tap is mapped through the city camera with particle size 2;
        // otherwise it goes through the map camera with size 80. In both cases y is forced to 1.
        if (city.gameObject.activeInHierarchy)
        {
            hitEffect.startSize = 2;
            hitEffect.transform.position = city.cityCamera.GetComponent<Camera>().ScreenToWorldPoint(gesture.position);
            hitEffect.transform.position = new Vector3(hitEffect.transform.position.x, 1, hitEffect.transform.position.z);
        }
        else
        {
            hitEffect.startSize = 80;
            hitEffect.transform.position = map.mapCamera.GetComponent<Camera>().ScreenToWorldPoint(gesture.position);
            hitEffect.transform.position = new Vector3(hitEffect.transform.position.x, 1, hitEffect.transform.position.z);
        }
        hitEffect.Play(true);
    }

    public void OnEnable()
    {
        // The log handler is removed in OnDisable, but the tap handler is removed only in
        // OnDestroy, so taps are still handled while this object is disabled.
        EasyTouch.On_SimpleTap += On_SimpleTap;
        // This callback runs on the main thread, so it may show UI.
        Application.logMessageReceived += HandleLogCallback;
    }

    public void OnDisable()
    {
        Application.logMessageReceived -= HandleLogCallback;
    }

    public void OnDestroy()
    {
        EasyTouch.On_SimpleTap -= On_SimpleTap;
    }

    private void HandleLogCallback(string condition, string stackTrace, LogType type)
    {
        switch (type)
        {
            case LogType.Error:
            case LogType.Exception:
                // Dev builds show the raw stack trace, and other builds show a localized generic
                // message. The trace is echoed as a warning, which falls to the default case and
                // so does not raise this alert again.
                if(GKVersion.IsDev)
                {
                    GKAlert.Show(stackTrace, "Fatal Error", GKClient.ALERT_LEVEL.ERROR, alignment: NGUIText.Alignment.Center);
                    Debug.LogWarning(stackTrace);
                }
                else
                {
                    GKAlert.Show(I18n.T("alert.client.fatalerror"), alignment: NGUIText.Alignment.Center);
                }
                break;
            default:
                break;
        }
    }

	private IEnumerator Start()
	{
		// Polls once per frame until Settings has finished initialising.
		while (!Settings.InitDone)
		{
			yield return null;
		}

        GKScreen.Instance.initBlurCameras();

        Destroy(StartUp.instance.gameObject);

		Settings.Instance.timeWatch = null;

		// Only handlers added before this point are called; MainGameMediator adds one in
		// OnRegister and removes it on its first call.
		if (LoadMainSceneComplete != null) LoadMainSceneComplete(this, EventArgs.Empty);

		VersionManager.Instance.BackgroundLoad();
	}

	public void ShowChrome()
    {
        chrome.gameObject.SetActive(true);
        city.gameObject.SetActive(true);
        map.gameObject.SetActive(false);
    }

    public void ShowCity()
    {
    }

    public void ShowMap()
    {
    }

    void Update()
    {
        if(AssetBundleProxy.Instance != null)
        { 
            AssetBundleProxy.Instance.UpdateBundle();
        }
    }

    /// <summary>
    /// Minutes the app may stay paused before a resume restarts the game. It is read from the
    /// RESTART_GAME_TIME game config entry and falls back to 10 when GDSManager or that entry is
    /// missing.
    /// </summary>
    private int restart_time
    {
        get
        {
            if (GDSManager.Instance != null)
            {
                if (GDSManager.Instance.gameconfigGDS.ContainsKey(GameConfigGDS.RESTART_GAME_TIME) )
                {
                    return Convert.ToInt32(GDSManager.Instance.gameconfigGDS[GameConfigGDS.RESTART_GAME_TIME]);
                }

                return 10;
            }
            return 10;
        }
    }

    public void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            m_pauseTime = System.DateTime.UtcNow;
            GKNet.Instance.AppRestore(false);
        }
        else
        {
            // Example: with restart_time 10, a pause at 12:00 UTC and a resume at 12:11 gives 11
            // minutes, so OnRestartGameHandler runs and the method returns before AppRestore(true)
            // and the log line.
            if(System.DateTime.UtcNow - m_pauseTime > System.TimeSpan.FromMinutes(restart_time) )
            {
                if (OnRestartGameHandler != null)
                {
                    OnRestartGameHandler();
                }

                return;
            }

            GKNet.Instance.AppRestore(true);
        }
        GKLog.Printf("OnApplicationPause = " + paused);
    }

    public void OpenPaymentDialog()
    {
        // The store opens at once when the IAP list is loaded and non-empty; otherwise it opens
        // after OnIapList fetches the list. Both paths stop the current tutorial task and clear
        // the tutorial view.
        if (PaymentProxy.Instance.iapList != null && PaymentProxy.Instance.iapList.Count > 0)
        {
            Utils.ShowPaymentView(IAPViewTypeConstants.ANY, 0);
            (Facade.Instance.RetrieveProxy("Tutorial") as TutorialProxy).StopCurrentTask();
            TutorialView.Instance.Clear();
        }
        else
        {
            NetProxy.Instance.OnIapList(() =>
            {
                Utils.ShowPaymentView(IAPViewTypeConstants.ANY, 0);
                (Facade.Instance.RetrieveProxy("Tutorial") as TutorialProxy).StopCurrentTask();
                TutorialView.Instance.Clear();
            });
        }
    }

    private void OpenMonthCardDialog()
    {
        PaymentProxy.Instance.OpenMonthCard();
    }

    private void ShowLoginDialog()
    {
        // If every weekly, monthly, quarterly and yearly card has ended (now at or past each end
        // time), the store opens when the month-card window was shown before, else the month-card
        // dialog. If any card is still running, the month-card dialog opens when a claim is
        // available, else the store.
        Action iapCallback = () =>
        {
            var nowTime = Settings.ServerTime;
            if (nowTime >= PaymentProxy.Instance.weekly_card_end_time
                && nowTime >= PaymentProxy.Instance.monthly_card_end_time
                && nowTime >= PaymentProxy.Instance.quarterly_card_end_time
                && nowTime >= PaymentProxy.Instance.yearly_card_end_time)
            {
                if (PaymentProxy.Instance.isShowedMonthCardWindow())
                {
                    OpenPaymentDialog();
                }
                else
                {
                    OpenMonthCardDialog();
                }
            }
            else
            {
                if (PaymentProxy.Instance.isTimeCardClaim())
                {
                    OpenMonthCardDialog();
                }
                else
                {
                    OpenPaymentDialog();
                }
            }

        };

        // The seven-day login dialog comes first. Only when nothing can be claimed are the IAP
        // widgets refreshed and the card or store dialog chosen, with the IAP list fetched first
        // if month-card data is not ready.
        NetProxy.Instance.OnGetCanClaimSevenDay(arg =>
        {
            if (arg.canClaim)
            {
                GKFrameManager.Instance.Show(
                    "sevendays_login_dialog", 
                    "sevendays_login_content", 
                    arg, 
                    "popwindow");

                (Facade.Instance.RetrieveProxy("Tutorial") as TutorialProxy).StopCurrentTask();
                TutorialView.Instance.Clear();
            }
            else
            {
                Instance.MainSceneLoadedCommand_0();
                if (PaymentProxy.Instance.isMonthCardInited)
                {
                    iapCallback();
                }
                else
                {
                    NetProxy.Instance.OnIapList(iapCallback);
                }
            }
        });

    }

    protected void CheckGoogleAchievements()
    {
        Action callback = () =>
        {
            GKGoogle.CheckGoogleAchievements();
        };

        // The achievement check runs as the callback of the seeding call, so it follows it.
        GKGoogle.SeedGoogleAchievements(callback);
    }





    private void MainSceneLoadedCommand_0()
    {
        // With month-card data ready, the right-hand chrome refreshes its IAP offers now;
        // otherwise it sets up timed refreshes.
        if (PaymentProxy.Instance.isMonthCardInited)
        {
            chrome.rightLayout.OnIapChange();
            chrome.rightLayout.OnIapRandomChange();
        }
        else
        {
            chrome.rightLayout.timeRefreshIapList();
            chrome.rightLayout.timeRefreshIapRandomList();
        }
    }

    private void MainSceneLoadedCommand_1()
    {
        if (PlayerProxy.Instance.allianceID > 0)
        {
            AllianceTipProxy.Instance.GetTipList();
        }
    }

    private void MainSceneLoadedCommand_2()
    {
        NetProxy.Instance.InitMessageMaxId();
    }

    public void MainSceneLoadedCommand_3()
    {
        NetProxy.Instance.InitVIPConfig();
    }

    private void MainSceneLoadedCommand_4()
    {
        GKAmazon.SignIn();
        GKGoogle.SignIn();
    }
    
    private void MainSceneLoadedCommand_5()
    {
        Facade.Instance.SendNotification(new DefaultNotication("init_player_status"));
    }

    private void MainSceneLoadedCommand_6()
    {
        MapFogProxy.Instance.InitViewpoints();
    }

    private void MainSceneLoadedCommand_7()
    {
        NetProxy.Instance.GetPlayerEvaGift();
    }

    private void MainSceneLoadedCommand_8()
    {
        ActivityLoginProxy.Instance.GetLoginChestList(null);
    }

    private void MainSceneLoadedCommand_9()
    {
        NetProxy.Instance.GetCrossServerList();
        NetProxy.Instance.OnGetActivityList();
    }

    private void MainSceneLoadedCommand_10()
    {
        int playerId = PlayerProxy.Instance.playerId;
        BlockListProxy.Instance.OnGetBlackList(1, 0, playerId);
    }

    private void MainSceneLoadedCommand_11()
    {
        NetProxy.Instance.OnAssignChatCache(-1);
    }

    private void MainSceneLoadedCommand_12()
    {
        PushNotificationProxy.Instance.initNotificationsSettings();
    }

    public void MainSceneLoadedCommand_13()
    {
        NetProxy.Instance.GetCaveMonsterInfo(0, null, null);
    }

    private void MainSceneLoadedCommand_14()
    {
        Facade.Instance.SendNotification(new DefaultNotication("updateTaskListNotification"));
        // Requests timed task lists 1, 2 and 3 after telling listeners to refresh the task list.
        NetProxy.Instance.GetTimeTaskList(1);
        NetProxy.Instance.GetTimeTaskList(2);
        NetProxy.Instance.GetTimeTaskList(3);
    }

    void MainSceneLoadedCommand_15()
    {
        Facade.Instance.SendNotification(new DefaultNotication("resource_change"));
    }

    private void MainSceneLoadedCommand_16()
    {
        if (PlayerProxy.Instance.allianceID > 0)
        {
            NetProxy.Instance.OnGetHallofwarRallyList(() =>
                {
                    chrome.leftLayout.UpdateAllianceWar();
                });
        }
    }

    private void MainSceneLoadedCommand_17()
    {
        // The equipped-item list is requested only after the equipment list has come back.
        NetProxy.Instance.OnEquipmentList(()=> {
            NetProxy.Instance.OnEquipmentOnList();
        });
    }

    private void MainSceneLoadedCommand_18()
    {
        AllianceResearchProxy.Instance.refreshAllianceResearch();
    }

    private void MainSceneLoadedCommand_19()
    {
        Facade.Instance.SendNotification(new DefaultNotication("update_city_defense"));
    }

    private void MainSceneLoadedCommand_20()
    {
        Facade.Instance.SendNotification(new BuffNotication("buff_item_change", null));
    }

    private void MainSceneLoadedCommand_21()
    {
        chrome.UpdateWorkerBarTable();
    }

    private void MainSceneLoadedCommand_22()
    {
        if (PlayerProxy.Instance.allianceID > 0)
        {
            AllianceTerritoryProxy.Instance.GetAllianceBuildingInfo(new int[] { 1, 3 });
        }
    }

    private void MainSceneLoadedCommand_23()
    {
        NetProxy.Instance.GetPeddlerItems(null, null);
    }

    private void MainSceneLoadedCommand_24()
    {
        MapMerchantProxy.Instance.GetMerchantItemListInCity(false, null, null, null);
    }

    private void MainSceneLoadedCommand_25()
    {
        // The default dragon is shown in the city only after the dragon info has arrived.
        DragonProxy.Instance.GetDragonInfo(() =>
         {
             city.ShowDragon(DragonProxy.Instance.getDefaultDragon());
         });
    }

    private void MainSceneLoadedCommand_26()
    {
        city.DelayAddCollectResourceNotification();
    }

    private void MainSceneLoadedCommand_27()
    {
        GKWancms.setEnterSence(true);
        GKWancms.showFloatView();
    }

    private void MainSceneLoadedCommand_28()
    {
        RuneProxy.Instance.AddEffect();
    }

    private void MainSceneLoadedCommand_29()
    {
        // Re-enables the two monitors that Awake hid.
        questMonitor.gameObject.SetActive(true);
        smallFteMonitor.gameObject.SetActive(true);
    }
}
