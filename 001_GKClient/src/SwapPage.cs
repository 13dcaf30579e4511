using UnityEngine;

/// <summary>
/// The page area of a TabPanel: shows the open page's content and hides the others. A content that
/// is a GKContent is shown with the data given on opening, or else with the data it was added with.
/// </summary>
public class SwapPage : GKPageViewContainer
{
    public void AddPageAt(int index, string id, GameObject content, object data)
    {
        AddPageAt(index, id, null, content, data);
    }

    public override void AddPageAt(int index, string id, string title, GameObject content, object data)
    {
        base.AddPageAt(index, id, title, content, data);
        // A page made apart from the panel goes into the page area.
        if (content != null && content.transform.parent == null)
        {
            content.transform.parent = transform;
        }
        if (content != null && index != CurrentPageIndex && !IsOpenContent(content))
        {
            content.SetActive(false);
        }
    }

    public override void OpenPageAt(int index, object data)
    {
        base.OpenPageAt(index, data);
        Page open = pages[index];
        // Several tabs may share one content object: it is hidden only when no open page uses it.
        foreach (Page page in pages)
        {
            if (page.content != null && page.content != open.content)
            {
                page.content.SetActive(false);
            }
        }
        if (open.content != null)
        {
            open.content.SetActive(true);
            GKContent content = open.content.GetComponent<GKContent>();
            if (content != null)
            {
                content.Show(data ?? open.data, false);
            }
        }
    }

    public override void RemovePageAt(int index)
    {
        GameObject content = pages[index].content;
        base.RemovePageAt(index);
        if (content != null && !IsOpenContent(content))
        {
            content.SetActive(false);
        }
    }

    /// <summary>
    /// Hides every page, so the next OpenPageAt shows its page afresh.
    /// </summary>
    public void Reset()
    {
        foreach (Page page in pages)
        {
            if (page.content != null)
            {
                page.content.SetActive(false);
            }
        }
        base.OpenPageAt(-1, null);
    }

    private bool IsOpenContent(GameObject content)
    {
        int current = CurrentPageIndex;
        return current >= 0 && current < pages.Count && pages[current].content == content;
    }
}
