/*
 * Runs a tabbed payment activity screen with details, log and an optional lord tab. SetData stores
 * the activity data, builds the tabs and opens the first one. Later tab switches come back through
 * OnTabPageHandler into OpenPage, which shows one tab object, hides the other two and passes each
 * the same stored data. isResetScroll carries a single scroll reset from SetData to whichever of
 * the log or lord tabs opens next. CheckMore and CheckAlliance push other contents into the same
 * window.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using GKClient;

[ContentID("activity_payment_content")]
[Register(typeof(ActivityPaymentViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class ActivityPaymentView : GKContent {
    public TabPanel tabPage;
    public ActivityTabEventView Activity_tab_event;
    public ActivityTabLogView Activity_tab_log;
    public ActivityLordView Activity_tab_lord;
    
    /// <summary>
    /// Tab index: 0 is details, 1 is log, and anything higher is lord.
    /// </summary>
    private int currentIndex;
    private GKView.Activity_PaymentDataVO vo;
    /// <summary>
    /// Set when new data arrives, and cleared by the first log or lord open that resets its scroll.
    /// </summary>
    private bool isResetScroll;
	public ActivityPaymentView()
	{
	}
	
	private void Awake() {
        tabPage.tab.setColorButtonColor(0);
        tabPage.TabPageOpenHandler += OnTabPageHandler;
	}
    /// <summary>
    /// ContainsPage guards stop repeat SetData calls from adding a page twice. The lord tab is
    /// added while event_count is above 0 and removed when it is exactly 0. A negative count leaves
    /// the tab as it was.
    /// </summary>
    private void InitTab() {
        if(!tabPage.ContainsPage("tab_event")) {
            tabPage.AddPage("tab_event", SELSAVIO.I18N.I18n.T("common.details"), Activity_tab_event.gameObject);
        }
       
        if (!tabPage.ContainsPage("tab_log")) {
            tabPage.AddPage("tab_log", SELSAVIO.I18N.I18n.T("event.tab.log"), Activity_tab_log.gameObject);
        }
        if (vo.info.event_count > 0) {
                if (!tabPage.ContainsPage("tab_lord"))
                    tabPage.AddPage("tab_lord", SELSAVIO.I18N.I18n.T("dialogs.alliancestore.strongest.lord"), Activity_tab_lord.gameObject);
            } else if(vo.info.event_count == 0) {
                if (tabPage.ContainsPage("tab_lord"))
                    tabPage.RemovePage("tab_lord");
            }
    }
    
    /// <summary>
    /// vo must be non-null, because InitTab reads vo.info straight away.
    /// </summary>
    public void SetData(GKView.Activity_PaymentDataVO vo) {
        this.vo = vo;
        currentIndex = 0;
        InitTab();
        // If the panel holds pages, page 0 is opened through the panel and its handler. Otherwise
        // the details tab is shown directly.
        if(tabPage.NumPages != 0) {
            tabPage.OpenPageAt(currentIndex);
            Activity_tab_event.ResetScrollPos();
            isResetScroll = true;
        } else {
            OpenEvent();
        }
    }
	
    public void OnTabPageHandler(int index) {
        currentIndex = index;
        OpenPage();
    }
    
    public void OpenPage() {
        // Every index other than 0 and 1 goes to the lord tab, so only three tabs are expected.
        if(currentIndex == 0) {
            OpenEvent();
        } else if(currentIndex == 1) {
            OpenLog();
        } else {
            OpenLord();
        }
    }
    
    private void OpenEvent() {
        Activity_tab_event.gameObject.SetActive(true);
        Activity_tab_event.Show(vo);
        
        Activity_tab_log.gameObject.SetActive(false);
        Activity_tab_lord.gameObject.SetActive(false);
    }
    
    private void OpenLog() {
        Activity_tab_event.gameObject.SetActive(false);
        Activity_tab_lord.gameObject.SetActive(false);
        Activity_tab_log.gameObject.SetActive(true);
        Activity_tab_log.Show(vo);
        
        // The scroll is reset only on the first open after SetData. Switching back to this tab
        // later keeps the user's scroll position.
        if(isResetScroll) {
            Activity_tab_log.ResetScrollPos();
            isResetScroll = false;
        }
    }

    private void OpenLord() {
        Activity_tab_event.gameObject.SetActive(false);
        Activity_tab_log.gameObject.SetActive(false);
        Activity_tab_lord.gameObject.SetActive(true);
        Activity_tab_lord.Show(vo);
        if(isResetScroll) {
            Activity_tab_lord.ResetScrollPos();
            isResetScroll = false;
        }
    }
    
    public void CheckMore(object vo) {
        window.ShowContent("activity_payment_reward_content", vo);
    }
    public void CheckAlliance(List<GKView.Activity_PaymentAlliancePointVO> list) {
        window.ShowContent("activity_payment_alliance_content", list);
    }
    /// <summary>
    /// Undoes the horizontal navigation paper that the mediator sets on create and on back.
    /// </summary>
    public void OnDisable() {
        Utils.resumeHNavigationWindowPaper(window);
    }
}
