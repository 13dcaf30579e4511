using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using GKView;

/// <summary>
/// Connects MainGame events and global notifications to the main scene UI.
/// </summary>
public class MainGameMediator : Mediator
{
    public const string NAME = "MainGameMediator";

    public MainGameMediator(object viewComponent) : base(NAME, viewComponent) { }

    private MainGame MainGame
    {
        get
        {
            return ViewComponent as MainGame;
        }
    }

    public override void OnRegister()
    {
        MainGame.LoadMainSceneComplete += LoadMainSceneComplete;
        MainGame.OnRestartGameHandler += OnRestartGame;

    }

    private void LoadMainSceneComplete(object sender, EventArgs e)
    {

        // Unsubscribes so scene setup runs only once.
        MainGame.LoadMainSceneComplete -= LoadMainSceneComplete;
        
        MainGame.ShowChrome();
        
        // ShowCity and ShowMap have empty bodies, so these calls change nothing.
        MainGame.ShowCity();

        SendNotification(new DefaultNotication("main_scene_loaded"));

        SendNotification(new DefaultNotication("cityCommand"));

        if (PlayerProxy.Instance.FTEComplete)
        {
            MainGame.Invoke("ShowLoginDialog", 1.0f);
        }
    }

    public override void OnRemove()
    {

    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>()
        {
            {"enterworldNotification", ShowWorldList},
            {"exitworldnotification", HideWorldList},
            {"enter_mini_map", ShowMiniMap},
            {"exit_mini_map", HideMiniMap},
            { "switchView", SwitchView},
            { "ShowMenuListNotification", ShowMenuList},
            { "UpdateMenuListTitleNotification", UpdateMenuListTitle},
            { "UpdateMenuListPosNotification", UpdateMenuPos},
            { "hideMenuListNotification", HideMenuList},
            { "SYSTEM_ERROR_MSG", ShowSystemMsg},
        };
    }
    
    private void OnRestartGame()
    {
        SendNotification(new DefaultNotication("restart_game"));
    }

    private void ShowSystemMsg(INotification obj)
    {

        GKSystemNotification note = obj as GKSystemNotification;
        // System errors before initialisation is done are ignored and show no alert.
        if(Settings.InitDone)
        {
            if (GKVersion.IsDev)
            {
                GKAlert.Show(note.err, "Fatal Error", GKClient.ALERT_LEVEL.ERROR, alignment: NGUIText.Alignment.Center);
                Debug.LogError(note.err);
            }
            else
            {
                GKAlert.Show(I18n.T("alert.client.fatalerror"), alignment: NGUIText.Alignment.Center);
            }
        }
    }

    private void ShowMiniMap(INotification obj)
    {
        MainGame.Instance.map.gameObject.SetActive(false);
        MainGame.Instance.worldList.gameObject.SetActive(false);
    }

    private void HideMiniMap(INotification obj)
    {
        MainGame.Instance.map.gameObject.SetActive(true);
        MainGame.Instance.worldList.gameObject.SetActive(false);
    }

    private void ShowWorldList(INotification obj)
    {
        MainGame.Instance.map.gameObject.SetActive(false);
        MainGame.Instance.worldList.gameObject.SetActive(true);
    }

    private void HideWorldList(INotification obj)
    {
        MainGame.Instance.map.gameObject.SetActive(true);
        MainGame.Instance.worldList.gameObject.SetActive(false);
    }

    private void ShowMenuList(INotification obj)
    {
        ShowMenuListNotification note = obj as ShowMenuListNotification;
        MainGame.currentMenuList.ShowMenu(note.itemVO, note.pos, note.obj);
    }

    private void UpdateMenuListTitle(INotification obj)
    {
        
    }

    private void UpdateMenuPos(INotification obj)
    {
        UpdateMenuListPosNotification note = obj as UpdateMenuListPosNotification;
        MainGame.currentMenuList.UpdateMenuListPos(note.pos, note.obj);

        // The notification is returned to the map pool after use, so it must not be held past this
        // call.
        MapProxy.Instance.addToUmlpnPool(note);
    }

    private void HideMenuList(INotification obj)
    {
        MainGame.currentMenuList.HideMenu();
    }

    private void SwitchView(INotification obj)
    {
        if (MainGame.state == SceneState.City)
        {
            // The view and menu are switched only when the menu actually changes, which avoids
            // redoing the work when the state is the same.
            if (MainGame.currentMenuList != MainGame.city.cityUI.circleMenu)
            {
                MainGame.ShowCity();
                MainGame.currentMenuList = MainGame.city.cityUI.circleMenu;
            }
        }
        else
        {
            if (MainGame.currentMenuList != MainGame.map.mapUI.circleMenu)
            {
                MainGame.ShowMap();
                MainGame.currentMenuList = MainGame.map.mapUI.circleMenu;
            }
        }

        // Switching view closes any open world list.
        if (MainGame.worldList.gameObject.activeInHierarchy)
        {
            SendNotification(new WorldNotication("exitworldnotification"));
        }
    }
}
