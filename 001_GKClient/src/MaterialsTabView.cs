/*
 * Tab container with a combine page and a decompose page. Each page is instantiated once from a
 * template and shares this view's window. initData builds the pages, takes over the tab's
 * selection event and opens the first tab. onTabPage ignores a repeat of the current index, and
 * OnDisable resets that index so the next opening shows the first tab again.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using UnityEngine;
using I18N = SELSAVIO.I18N;

[RequireComponent(typeof(__RegisterMediator))]
[Register(typeof(MaterialsTabViewMediator)), ContentIDAttribute("equip_meterials_tab_content")]
public class MaterialsTabView : GKContent
{
    public MaterialsCombineView combineViewTemp;
    private MaterialsCombineView combineView;

    public MaterialsDecomposeView decomposeViewTemp;
    private MaterialsDecomposeView decomposeView;

    public TabPanel tabPage;

    private object m_data;
    public int currentIndex = -1;
    public void initData(object data)
    {
        m_data = data;
        tabPage.tab.setColorButtonColor(0);

        if (null == combineView)
        {
            combineView = Instantiate(combineViewTemp) as MaterialsCombineView;
            combineView.window = window;
            // Only the combine page receives the data when it is added; the decompose page starts
            // hidden.
            tabPage.AddPageWithData("0", I18N.I18n.T("common.equipment.combine"), combineView.gameObject, m_data);
            combineView.gameObject.transform.Reset();
        }

        if (null == decomposeView)
        {
            decomposeView = Instantiate(decomposeViewTemp) as MaterialsDecomposeView;
            decomposeView.window = window;
            tabPage.AddPage("1", I18N.I18n.T("common.breakitem"), decomposeView.gameObject);
            decomposeView.gameObject.transform.Reset();
            decomposeView.gameObject.SetActive(false);
        }


        // 更新页签状态
        tabPage.tab.ToggleSelected -= tabPage.Tab_ToggleSelected;
        tabPage.tab.ToggleSelected += onTabPage;
        onTabPage(0, "0");
    }
    public void onTabPage(int index, string id)
    {
        if (currentIndex == index)
        {
            return;
        }
        currentIndex = index;
        // Both branches open the page at the index with the same stored data.
        if (id == "0")
        {
            tabPage.OpenPageAt(index, m_data);
        }
        else
        {
            tabPage.OpenPageAt(index, m_data);
        }
    }

    public void JumpToDecomposeTab()
    {
        onTabPage(1, "1");
    }

    public void OnDisable()
    {
        currentIndex = -1;
        tabPage.page.Reset();
        Utils.resumeHNavigationWindowPaper(window);
    }
}
