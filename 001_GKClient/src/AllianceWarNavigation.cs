/*
 * Hosts the alliance war tab panel, which has three pages: rallies the player started, rallies
 * against the alliance and the war history. The first two pages share one AllianceWarView instance
 * whose type is switched on tab change, while the history page has its own AllianceWarHistory.
 * type is the 1-based tab number the mediator passes to initData, which builds the pages once and
 * opens the matching tab. SelectTabHandler lets the mediator react when a page opens.
 */
using UnityEngine;
using System;
using SELSAVIO.I18N;

[ContentIDAttribute("alliance_war_navigation_content")]
[SELSAVIO.MVC.Register(typeof(AllianceWarNavigationMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class AllianceWarNavigation : GKContent
{
    /// <summary>
    /// Set by the mediator and called from TabPageOpenHandler with the stored currentIndex.
    /// </summary>
    public System.Action<int> SelectTabHandler;
    public TabPanel tabPage;
    public AllianceWarView viewPrefab;
    public AllianceWarHistory historyPrefab;
    public UIHelpContent helpContent;
    public UIButton btnHelp;

    /// <summary>
    /// 1-based tab number, kept equal to currentIndex + 1; zero until initData or a tab change sets
    /// it.
    /// </summary>
    public int type { get; set; }

    private int currentIndex;

    private AllianceWarView allianceWarView;
    private AllianceWarHistory historyView;

    public void Awake()
    {
        tabPage.TabPageOpenHandler += TabPageOpenHandler;
    }

    public void TabPageOpenHandler(int index)
    {
        if (this.SelectTabHandler != null)
        {
            this.SelectTabHandler(this.currentIndex); 
        }
    }

    public void initData(int type)
    {
        this.type = type;
        // Views and tabs are built only on the first call; later calls just switch to the tab for
        // the new type.
        if (allianceWarView == null)
        {
            allianceWarView = GameObject.Instantiate<AllianceWarView>(this.viewPrefab);
            historyView = GameObject.Instantiate<AllianceWarHistory>(this.historyPrefab);

            this.allianceWarView.window = base.window;
            this.historyView.window = base.window;

            this.allianceWarView.type = (int)AllianceWarView.WarView.MyRallyList;
            this.historyView.type = (int)AllianceWarView.WarView.RallyHistory;

            this.tabPage.AddPage(((int)AllianceWarView.WarView.MyRallyList).ToString(), I18n.T("common.war_rally"), this.allianceWarView.gameObject);
            // This tab reuses the same view object as the first; Tab_ToggleSelected changes that
            // view's type to tell the two lists apart.
            this.tabPage.AddPage(((int)AllianceWarView.WarView.AllianceRallyList).ToString(), I18n.T("common.war.defense"), this.allianceWarView.gameObject);
            this.tabPage.AddPage(((int)AllianceWarView.WarView.RallyHistory).ToString(), I18n.T("common.history"), this.historyView.gameObject);

            this.allianceWarView.gameObject.transform.Reset();
            // The tab panel's own toggle handler is swapped for this class's, so the page object
            // and its type are chosen here.
            this.tabPage.tab.ToggleSelected -= this.tabPage.Tab_ToggleSelected;
            this.tabPage.tab.ToggleSelected += Tab_ToggleSelected;

            //***************help init***************
            InitHelpContent();
            TabButton tb = tabPage.tab.GetTabById(((int)AllianceWarView.WarView.RallyHistory).ToString());
            tb.SetFlag(0);
        }

        // type is 1-based, so type 1 opens the first tab and type 3 opens the history tab at index
        // 2.
        var index = this.type - 1;
        this.tabPage.tab.setColorButtonColor(index);
        this.tabPage.DrawLayout();
        this.tabPage.OpenPageAt(index, null);
        this.currentIndex = index;
    }

    public void Tab_ToggleSelected(int index, string id)
    {
        // Selecting the tab that is already open does nothing.
        if (currentIndex == index)
            return;
        this.currentIndex = index;
        this.type = index + 1;

        // Tab ids are the WarView values given to AddPage, so they map back to the view type to
        // show.
        var key = Convert.ToInt32(id);
        if (key == (int)AllianceWarView.WarView.RallyHistory)
        {
            historyView.type = key;
            this.tabPage.OpenPageAt(index, this.historyView.gameObject);
        }
        else
        {
            allianceWarView.type = key;
            this.tabPage.OpenPageAt(index, this.allianceWarView.gameObject);
        }
    }

    public void OnDestroy()
    {
        this.tabPage.tab.ToggleSelected -= Tab_ToggleSelected;
    }

    public void updateAllianceWarPoints()
    {
        TabButton myRallyTab = tabPage.tab.GetTabById(((int)AllianceWarView.WarView.MyRallyList).ToString());
        // Tab badges show how many attack and defend rallies the proxy's last rally list response
        // holds.
        myRallyTab.SetFlag(AllianceProxy.Instance.RallyListResponse.rally_attack.Count);

        TabButton allianceRallyTab = tabPage.tab.GetTabById(((int)AllianceWarView.WarView.AllianceRallyList).ToString());
        allianceRallyTab.SetFlag(AllianceProxy.Instance.RallyListResponse.rally_defend.Count);
    }

    //*********************help panel******************

    public void OnClickHelp()
    {
        btnHelp.gameObject.SetActive(false);
        helpContent.Show();
    }

    public void InitHelpContent()
    {
        // Replaces the prefab reference with a live instance parented to this panel. It starts
        // hidden, and its close callback hides it and brings back the help button that OnClickHelp
        // hid.
        helpContent = GameObject.Instantiate(helpContent);
        helpContent.transform.parent = this.transform;
        helpContent.transform.Reset();
        helpContent.transform.localPosition = new Vector3(300f, -190f, 0f);
        helpContent.Hide();
        helpContent.SetAttr(I18n.T("common.alliancebattles"), I18n.T("building.hallofwar.tips"), ()=>{
            btnHelp.gameObject.SetActive(true);
            helpContent.Hide();
        }, false, null);
    }

    public void OnDisable()
    {
        // Undoes the window paper change the mediator applies in OnCreate.
        Utils.resumeHNavigationWindowPaper(window);
    }

    //*******************history *********************
    public AllianceWarHistory History
    {
        // Null until initData has built the pages.
        get{
            return historyView;
        }
    }
}
