/*
 * Search window holding two tabs, one for players and one for alliances. Each tab is built from a
 * content prefab that shares this view's window and has its depth updated to match. Opening a tab
 * resets the window title, and disabling the view restores the navigation paper set by
 * SettingsSearchMediator.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

[ContentID("settings_search_content")]
[Register(typeof(SettingsSearchMediator))]
public class SettingsSearchView : GKContent
{
    public TabPanel tabPage;

    protected override void Start()
    {
        base.Start();
        tabPage.TabPageOpenHandler += (obj) =>
        {
            window.head.lblTitle.text = I18n.T("settings.search");
        };

        CreateTab("settings_search_player_content", I18n.T("common.lord"));
        CreateTab("settings_search_alliance_content", I18n.T("common.alliance"));
        tabPage.tab.setColorButtonColor(0);

    }

    private void CreateTab(string contentID, string title)
    {
        // The loaded prefab must carry a GKContent component. Its window is assigned before the
        // page is added and before depth is updated.
        string path = PrefabManager.Instance.GetContentPath(contentID);
        var prefab = Resources.Load<GameObject>(path);
        var go = Instantiate(prefab) as GameObject;
        var content = go.GetComponent<GKContent>();

        content.window = window;
        tabPage.AddPage(contentID, title, go);
        GKWindow.UpdateWindowDepth(go, window);
    }

    public void OnDisable()
    {
        Utils.resumeHNavigationWindowPaper(window);
    }
}
