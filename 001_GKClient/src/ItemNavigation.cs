/*
 * Builds a two-tab item screen. The mediator's OnCreate calls initData, which instantiates a
 * player item list and a store navigation from prefabs and adds them as tab pages "0" and "1". It
 * also hooks the tab bar's selection event to this class in place of the panel's own handler. Tab
 * clicks and jumpStoreTargetPoint both open pages through tabPage.OpenPageAt, and the jump passes
 * its argument on to the store page. OnDestroy unhooks the handler and destroys both instantiated
 * views.
 */
using UnityEngine;
using System;
using SELSAVIO;
using SELSAVIO.MVC;
using System.Collections.Generic;
using SELSAVIO.I18N;
using GKClient;

[RequireComponent(typeof(__RegisterMediator))]
[SELSAVIO.MVC.Register(typeof(ItemNavigationMediator))]
[ContentID("item_navigation")]
public class ItemNavigation : GKContent
{
    public TabPanel tabPage;
    public StoreNavigation storeNavigationPrefab;
    public PlayerItemListView playerItemListViewPrefab;
    /// <summary>
    /// Index of the page last opened by a tab click. initData resets it to -1 so the first click is
    /// never filtered out.
    /// </summary>
    int currentIndex;
    StoreNavigation storNavigation;
    PlayerItemListView playerItemListView;

    public void initData()
    {
        tabPage.tab.isOverlay = false;
        tabPage.tab.isScale = false;
        tabPage.tab.isCenter = true;
        tabPage.tab.isColor = true;
        tabPage.tab.colorType = 2;
        tabPage.tab.Width = GetComponent<ReportLayout>().width;
        playerItemListView = Instantiate(playerItemListViewPrefab);
        if (playerItemListView != null)
        {
            playerItemListView.window = window;
            tabPage.AddPage("0", I18n.T("player.item.title"), playerItemListView.gameObject);
            playerItemListView.gameObject.transform.Reset();
        }

        storNavigation = Instantiate(storeNavigationPrefab);
        if (storNavigation != null)
        {
            storNavigation.window = window;
            tabPage.AddPage("1", I18n.T("store.item.title"), storNavigation.gameObject);
            storNavigation.gameObject.transform.Reset();
            // The store page starts hidden, leaving the player item list as the visible first
            // page.
            storNavigation.gameObject.SetActive(false);
        }
        tabPage.tab.setButtonToggleGroup(1);
        tabPage.tab.setColorButtonColor(0);
        tabPage.DrawLayout();

        // Swaps the panel's own toggle handler for Tab_ToggleSelected, which ignores repeated
        // clicks on the tab that is already open.
        tabPage.tab.ToggleSelected -= tabPage.Tab_ToggleSelected;
        tabPage.tab.ToggleSelected += Tab_ToggleSelected;
        currentIndex = -1;


    }

    public void Tab_ToggleSelected(int index, string id)
    {
        // Clicking the tab that is already open does nothing; both tab ids then open their page
        // with no argument.
        if (currentIndex == index)
        {
            return;
        }
        currentIndex = index;

        if (id == "0")
        {
            tabPage.OpenPageAt(index, null);
        }
        else
        {
            tabPage.OpenPageAt(index, null);
        }
    }

    /// <summary>
    /// 打开道具面板跳转到商店指定的栏目
    /// </summary>
    public void jumpStoreTargetPoint(object tatget_index)
    {
        // Opens page index 1, which is the store tab added second in initData, and hands the
        // target on to that page.
        tabPage.OpenPageAt(1, tatget_index);
    }

    public void OnDestroy()
    {
        // Relies on initData having created both views; if either is null, reading its gameObject
        // throws.
        tabPage.tab.ToggleSelected -= Tab_ToggleSelected;
        Destroy(playerItemListView.gameObject);
        Destroy(storNavigation.gameObject);
    }
}

public class ItemNavigationMediator : GKContentMediator
{
    public const string NAME = "ItemNavigationMediator";

    public ItemNavigationMediator(object viewComponent)
        : base(NAME, viewComponent)
    {
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    protected override void OnCreate(object data)
    {
        // initData must run first because the store page only exists once initData has added it. A
        // null data keeps the default first tab.
        ItemNavigation.initData();
        if (data != null)
            ItemNavigation.jumpStoreTargetPoint(data);
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>();
    }

    public ItemNavigation ItemNavigation
    {
        get
        {
            return ViewComponent as ItemNavigation;
        }
    }
}
