using System;
using UnityEngine;

/// <summary>
/// The chrome's corner switch between the city and the world map, with the buttons beside it:
/// in the city the helper and the small game, on the map the world list and the coordinates
/// search. btnCity, shown in the city, goes to the map; btnMap, shown on the map, goes back to the
/// city; tip on it warns that the city is under attack.
/// </summary>
public class GKSwitch : MonoBehaviour
{
    public UIButton btnCity;
    public UIButton btnMap;
    public UIButton btnWorldList;
    public UIButton btnGpsList;
    public UIButton btnHelper;
    public UIButton btnSmallGame;
    public UILabel lblWorldList;
    public UILabel lblGpsList;
    public UISprite tip;
    /// <summary>
    /// The light around the helper button when the helper has just opened.
    /// </summary>
    public GameObject helperEffect;
    /// <summary>
    /// The mark on the helper button while helpers are free to send.
    /// </summary>
    public GameObject helperTip;

    public event Action<SceneState> SwitchSceneHandler;

    private void Awake()
    {
        UIEventListener.Get(btnCity.gameObject).onClick = go => Switch(SceneState.MAP);
        UIEventListener.Get(btnMap.gameObject).onClick = go => Switch(SceneState.CITY);
        UIEventListener.Get(btnWorldList.gameObject).onClick = go => Switch(SceneState.WORLD);
        UIEventListener.Get(btnGpsList.gameObject).onClick = go => GKFrameManager.Instance.Show(WindowID.GPS_BOARD_VIEW_DIALOG, "gps_board_view_content", null, "popwindow");
        UIEventListener.Get(btnHelper.gameObject).onClick = go => GKFrameManager.Instance.Show(WindowID.HELPER_DIALOG, "help_content", null, "popwindow");
        UIEventListener.Get(btnSmallGame.gameObject).onClick = go => GKFrameManager.Instance.Show(WindowID.SMALL_GAME_BOARD_DIALOG, "small_game_board_content", null, "popbigwindow");
    }

    private void Switch(SceneState state)
    {
        if (SwitchSceneHandler != null)
        {
            SwitchSceneHandler(state);
        }
    }

    private static bool InCity
    {
        get { return MainGame.state == SceneState.CITY; }
    }

    /// <summary>
    /// The helper button shows in the city once the castle reaches the helper's opening level.
    /// </summary>
    public void CheckHelper()
    {
        bool open = InCity && CityProxy.Instance != null
            && CityProxy.Instance.City.getCastleBuilding().level >= HelperProxy.GetOpenLevel();
        btnHelper.gameObject.SetActive(open);
        if (!open)
        {
            ShowHideHelperEffect(false);
        }
    }

    public void ShowHideHelperEffect(bool show)
    {
        if (helperEffect != null)
        {
            helperEffect.SetActive(show);
        }
    }

    /// <summary>
    /// Marks the helper button while helpers are free.
    /// </summary>
    public void ShowHelper()
    {
        if (helperTip != null)
        {
            helperTip.SetActive(btnHelper.gameObject.activeSelf && HelperProxy.Instance != null
                && HelperProxy.Instance.GetAvaliableCount() > 0);
        }
    }

    public void HideHelper()
    {
        if (helperTip != null)
        {
            helperTip.SetActive(false);
        }
        ShowHideHelperEffect(false);
    }

    /// <summary>
    /// The small game button shows in the city while the cave monster can be attacked for free or
    /// its reward claimed.
    /// </summary>
    public void CheckSmallGame()
    {
        SmallGameProxy game = SmallGameProxy.Instance;
        bool show = InCity && game != null && game.CaveInfo.api != null && (game.isFree() || game.isCanClaim());
        btnSmallGame.gameObject.SetActive(show);
    }

    /// <summary>
    /// Shows the warning on the way back to the city while the city is under attack.
    /// </summary>
    public void CheckTipState()
    {
        bool warning = CityProxy.Instance != null && CityProxy.Instance.City.filteredStates != null
            && CityProxy.Instance.City.filteredStates.Contains((int)CityStatesConstants.WARNING);
        tip.gameObject.SetActive(warning);
    }
}
