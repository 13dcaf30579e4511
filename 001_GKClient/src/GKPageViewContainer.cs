using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An ordered set of pages, each an id, a title, a content object and its data, with one open
/// page. TabNavigation (the tab bar), SwapPage (the page area) and TabPanel (both together) build
/// on it.
/// </summary>
public class GKPageViewContainer : MonoBehaviour
{
    public class Page
    {
        public string id;
        public string title;
        public GameObject content;
        public object data;
    }

    protected List<Page> pages = new List<Page>();
    private int currentPageIndex = -1;

    public int NumPages
    {
        get { return pages.Count; }
    }

    /// <summary>
    /// The open page, or -1 when none is open.
    /// </summary>
    public int CurrentPageIndex
    {
        get { return currentPageIndex; }
    }

    public void AddPage(string id, string title, GameObject content)
    {
        AddPageAt(NumPages, id, title, content, null);
    }

    public void AddPageWithData(string id, string title, GameObject content, object data)
    {
        AddPageAt(NumPages, id, title, content, data);
    }

    public bool ContainsPage(string id)
    {
        return IndexOfPage(id) >= 0;
    }

    public Page GetPageByID(string id)
    {
        int index = IndexOfPage(id);
        return index >= 0 ? pages[index] : null;
    }

    public void RemovePage(string id)
    {
        int index = IndexOfPage(id);
        if (index >= 0)
        {
            RemovePageAt(index);
        }
    }

    private int IndexOfPage(string id)
    {
        return pages.FindIndex(page => page.id == id);
    }

    public virtual void AddPageAt(int index, string id, string title, GameObject content, object data)
    {
        Page page = new Page();
        page.id = id;
        page.title = title;
        page.content = content;
        page.data = data;
        pages.Insert(index, page);
        if (currentPageIndex >= index)
        {
            currentPageIndex++;
        }
    }

    public virtual void OpenPageAt(int index, object data)
    {
        currentPageIndex = index;
    }

    public virtual void RemovePageAt(int index)
    {
        pages.RemoveAt(index);
        if (currentPageIndex == index)
        {
            currentPageIndex = -1;
        }
        else if (currentPageIndex > index)
        {
            currentPageIndex--;
        }
    }
}
