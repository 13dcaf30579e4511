/*
 * Tabbed throne dialog with three panes: info, king list and help. Each OnSelect method shows only
 * its own pane and then calls the matching handler, which ThroneInfoMediator subscribes in
 * OnCreate. The handlers are invoked without null checks, so they must be assigned before any tab
 * is selected.
 */
using UnityEngine;
using System;
using SELSAVIO;
using SELSAVIO.I18N;
using GKServer;

[ContentID("throne_info_content")]
[SELSAVIO.MVC.Register(typeof(ThroneInfoMediator))]
public class ThroneInfo : GKContent 
{
    /// <summary>
    /// Filled by the mediator to load the data for each pane when its tab is selected.
    /// </summary>
    public Action OnClickThroneHandler;
    public Action OnClickTowerHandler;
    public Action OnClickKingsHandler;
    public Action OnClickThroneHelpHandler;

    public UIToggle tabThroneInfo;
    public UILabel lblThroneInfo;
    public UIToggle tabKingList;
    public UILabel lblKingList;
    public UIToggle tabThroneHelp;
    public UILabel lblThroneHelp;


    public ThroneInfoContent info;
    public KingListContent kings;
    public ThroneHelpContent help;

    public void Awake()
    {
        lblThroneInfo.text = I18n.T("dialogs.throneinfo.title");
        lblKingList.text = I18n.T("dialogs.throne.tab.kinglist");
        lblThroneHelp.text = I18n.T("common.help");
    }

    public void OnSelectThroneInfo()
    {
        info.gameObject.SetActive(true);
        kings.gameObject.SetActive(false);
        help.gameObject.SetActive(false);
        OnClickThroneHandler();
    }

    public void OnSelectKingList()
    {
        info.gameObject.SetActive(false);
        kings.gameObject.SetActive(true);
        help.gameObject.SetActive(false);
        OnClickKingsHandler();
    }
    public void OnSelectThroneHelp()
    {
        info.gameObject.SetActive(false);
        kings.gameObject.SetActive(false);
        help.gameObject.SetActive(true);
        OnClickThroneHelpHandler();
    }
}
