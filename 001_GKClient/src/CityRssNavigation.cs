/*
 * Builds the resource info window's tabs for wood, food, stone and ore, all showing one shared
 * CityRssInfoList whose tab field selects the resource. initData creates the list and the pages
 * and takes tab selection over from the TabPanel. Tab_ToggleSelected then refuses a locked stone
 * or ore tab, and otherwise switches the list's tab and opens the page. OnDestroy removes the
 * handler, and OnDisable restores the window paper that the mediator set.
 */
using UnityEngine;
using System;
using SELSAVIO.I18N;

[RequireComponent(typeof(__RegisterMediator))]
[SELSAVIO.MVC.Register(typeof(CityRssNavigationMediator))]
[ContentID("cityrss_navigation")]
public class CityRssNavigation : GKContent
{
    public TabPanel tabPage;
    public CityRssInfoList cityRssItemListPrefab;

    private int currentIndex;
    private CityRssInfoList cityRssInfo;

    public CityRssNavigation()
        : base()
    {
    }

    public void initData()
    {
        // One instance serves all four pages, so its tab field decides which resource is shown.
        cityRssInfo = UnityEngine.Object.Instantiate(cityRssItemListPrefab);
        if (cityRssInfo != null)
        {
            cityRssInfo.tab = ItemTypeConstants.WOOD;
            tabPage.AddPage(ItemTypeConstants.WOOD.ToString(), "common.wood.name".T(), cityRssInfo.gameObject);
            tabPage.AddPage(ItemTypeConstants.FOOD.ToString(), "common.food.name".T(), cityRssInfo.gameObject);
            tabPage.AddPage(ItemTypeConstants.STONE.ToString(), "common.stone.name".T(), cityRssInfo.gameObject);
            tabPage.AddPage(ItemTypeConstants.ORE.ToString(), "common.ore.name".T(), cityRssInfo.gameObject);

            cityRssInfo.gameObject.transform.Reset();
        }

        tabPage.tab.setColorButtonColor(0);
        tabPage.DrawLayout();

        // The panel's own handler is removed so only Tab_ToggleSelected reacts to toggles and can
        // refuse a locked tab.
        tabPage.tab.ToggleSelected -= tabPage.Tab_ToggleSelected;
        tabPage.tab.ToggleSelected += Tab_ToggleSelected;

        // Index 0 is the wood page, matching the starting tab set above.
        currentIndex = 0;
    }

    public void Tab_ToggleSelected(int index, string id)
    {
        if (currentIndex == index)
        {
            return;
        }
        if (id == ItemTypeConstants.STONE.ToString()
           && !CityProxy.Instance.IsResDisplay(ResourceConstants.STONE))
        {
            ResourceManager.Instance.showUnlockToaster("toaster.unlock.stone", ResourceConstants.STONE);
            // Refusing a locked tab turns its toggle back off and re-selects the current one, so
            // the highlighted tab and the list's tab stay in step.
            tabPage.tab.setButtonToggleValue(index, false);
            tabPage.tab.setButtonToggleValue(currentIndex, true);
            tabPage.tab.currentId = currentIndex;
            return;
        }
        if (id == ItemTypeConstants.ORE.ToString()
           && !CityProxy.Instance.IsResDisplay(ResourceConstants.ORE))
        {
            ResourceManager.Instance.showUnlockToaster("toaster.unlock.ore", ResourceConstants.ORE);
            tabPage.tab.setButtonToggleValue(index, false);
            tabPage.tab.setButtonToggleValue(currentIndex, true);
            tabPage.tab.currentId = currentIndex;
            return;
        }
        currentIndex = index;
        // Page ids are enum names from ToString, so Enum.Parse turns the id back into the resource
        // type.
        cityRssInfo.tab = (ItemTypeConstants)Enum.Parse(typeof(ItemTypeConstants), id);
        tabPage.OpenPageAt(index, cityRssInfo.gameObject);
    }

    public void OnDestroy()
    {
        tabPage.tab.ToggleSelected -= Tab_ToggleSelected;
    }

    public new void OnDisable()
    {
        Utils.resumeHNavigationWindowPaper(window);
    }
}
