/*
 * Pairs a TabNavigation bar with a SwapPage content area and keeps both at this container's page
 * indices. Adding, removing and opening a page is forwarded to both. A tab click comes back
 * through ToggleSelected into OpenPageAt, and each open raises TabPageOpenHandler. The first page
 * added is opened at once.
 */
using UnityEngine;
using System;

public class TabPanel : GKPageViewContainer {

    public event Action<int> TabPageOpenHandler;

    public TabNavigation tab;
    public SwapPage page;

    public void Awake() {
        // A tab click calls OpenPageAt on this panel, which opens the page in both the tab bar and
        // the content area.
        tab.ToggleSelected += Tab_ToggleSelected;
    }

    public void Tab_ToggleSelected(int index, string id)
    {
        OpenPageAt(index);
    }

    public override void AddPageAt (int index, string id, string title, GameObject content, object data = null) {
        if(title == null) throw new ArgumentException("title");
        if(content == null) throw new ArgumentException("content");
        
        base.AddPageAt(index, id, title, content, null);
        // The tab bar gets only the title, while the content and data go to the page area.
        tab.AddPageAt(index, id, title, null);
        page.AddPageAt(index, id, content, data);

        // Opens page 0 automatically when the first page is added, so the panel is never left
        // empty with no selection.
        if(NumPages == 1) OpenPageAt(0);
    }

    public override void RemovePageAt(int index) {
        base.RemovePageAt(index);

        tab.RemovePageAt(index);
        page.RemovePageAt(index);
    }

    public override void OpenPageAt (int index, object data = null) {
        base.OpenPageAt(index, data);

        tab.OpenPageAt(index, data);
        page.OpenPageAt(index, data);

        if(TabPageOpenHandler != null) TabPageOpenHandler(index);
    }

    public void DrawLayout() {
        tab.DrawLayout();
    }

    public void setTitle(string id, string title)
    {
        var page = GetPageByID(id);
        // id must belong to both the container and the tab bar; an unknown id gives null here or
        // from GetTabById, and the next line then throws.
        page.title = title;

        TabButton button = tab.GetTabById(id);
        button.lblTitle.text = title;
    }
}
