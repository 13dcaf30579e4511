/*
 * Builds the vertical tab bar of the caravan dialog for one goods type. initData clears the old
 * pages and adds one page for each tab of the current merchant that has goods. Every page shows
 * the same MapMarketItemListView instance, which is created once and owned here. Switching tabs
 * only changes which tab that view shows and reopens it.
 */
using SELSAVIO.MVC;
using System;
using UnityEngine;
using I18N = SELSAVIO.I18N.I18n;

[Register(typeof(MapMarketNavigationMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class MapMarketNavigation : GKContent
{
    /// <summary>
    /// Goods type whose tabs are listed; it is copied onto the list view before the view loads.
    /// </summary>
    public int type = -1;
    public TabPanel tabPage;
    public MapMarketItemListView mapMarketItemViewPrefab;
    int currentIndex;
    public UILabel labelHotsale;
    MapMarketItemListView mapMarketItems;

    public void initData()
    {
        while(tabPage.NumPages > 0)
        {
            tabPage.RemovePageAt(tabPage.NumPages-1);
        }
        if (tabPage.NumPages == 0)
        {

            tabPage.tab.isHorizontal = false;
            tabPage.tab.isOverlay = true;
            tabPage.tab.setTabButtonHeight(78);
            tabPage.tab.setTabButtonWidth(190);

            bool isHotsale = false;
            if (mapMarketItems == null)
            {
                mapMarketItems = Instantiate<MapMarketItemListView>(mapMarketItemViewPrefab);
            }
            if (mapMarketItems != null)
            {
                foreach (var kvp in MapMerchantProxy.Instance.CurrentMerchant.GetItemTabsByType(type))
                {
                    // Negative tab keys and tabs without goods of this type get no page.
                    if (kvp.Key < 0 || MapMerchantProxy.Instance.CurrentMerchant.GetItemsByTypeAndTab(type, kvp.Key).Count == 0) continue;
                    mapMarketItems.type = type;
                    mapMarketItems.tab = kvp.Key;
                    tabPage.AddPage(kvp.Key.ToString(), MapMerchantProxy.Instance.GetTabNames(type, kvp.Key), mapMarketItems.gameObject);
                    isHotsale = false;
                }
                mapMarketItems.gameObject.transform.Reset();
                mapMarketItems.gameObject.SetActive(false);
                mapMarketItems.tab = isHotsale ? 0 : 1;
            }
            tabPage.tab.setButtonToggleGroup(2);
            tabPage.tab.setColorButtonColor(0);
            tabPage.DrawLayout();

            // The tab bar's selection event moves from the panel's own handler to this one, which
            // skips reselecting the open page.
            tabPage.tab.ToggleSelected -= tabPage.Tab_ToggleSelected;
            tabPage.tab.ToggleSelected += Tab_ToggleSelected;
            GKWindow.UpdateWindowDepth(this.gameObject, this.window);
            // -1 matches no page, so the forced selection below is not skipped.
            currentIndex = -1;
            // The list opens on the first tab (the tab bar ignores a click on its open tab).
            if (mapMarketItems != null && tabPage.NumPages > 0)
            {
                Tab_ToggleSelected(0, mapMarketItems.tab.ToString());
            }
            if(labelHotsale!= null)
            {
                labelHotsale.text = I18N.T("common.hot_sale");
                labelHotsale.gameObject.SetActive(isHotsale);
            }
                
        }
    }

    public void Tab_ToggleSelected(int index, string id)
    {
        if (currentIndex == index)
            return;
        currentIndex = index;
        // Convert.ToInt32 throws if id is not a whole number; page ids here are tab keys.
        mapMarketItems.tab = Convert.ToInt32(id);
        tabPage.OpenPageAt(index, mapMarketItems.gameObject);
    }

    public void jumpStoreTargetPoint(object tatget_index)
    {
        // The argument must be a boxed int, and it is used both as the page index and as the tab
        // id.
        Tab_ToggleSelected((int)tatget_index, Convert.ToString((int)tatget_index));
    }

    public void OnDestroy()
    {
        tabPage.tab.ToggleSelected -= Tab_ToggleSelected;
        if (mapMarketItems != null)
        {
            // The list view was created by initData, so this view destroys it along with itself.
            Destroy(mapMarketItems.gameObject);
        }
    }

    public void OnDisable()
    {
        Utils.resumeVNavigationWindowPaper(window);
    }
}
