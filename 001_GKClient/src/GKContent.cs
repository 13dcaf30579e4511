using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One page of a GKWindow (or, as the window's own content holder, the parent the pages are
/// loaded into). The window shows it with its data (OnCreate, or OnBack when stepping back to it),
/// hides it when another page shows, and keeps in it the ids of the pages left to reach it, which
/// back steps through.
/// </summary>
public class GKContent : GKUI
{
    public GKWindow window;

    public event System.Action<object> OnCreate;
    public event System.Action<object> OnBack;

    private readonly Stack<string> history = new Stack<string>();

    /// <summary>
    /// The data the page was last shown with.
    /// </summary>
    public object Data
    {
        get;
        private set;
    }

    public virtual void Awake()
    {
    }

    public virtual void Show(object data, bool isBack)
    {
        Data = data;
        gameObject.SetActive(true);
        if (isBack)
        {
            if (OnBack != null)
            {
                OnBack(data);
            }
        }
        else if (OnCreate != null)
        {
            OnCreate(data);
        }
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    public virtual void AfterResizeWindow()
    {
    }

    /// <summary>
    /// Records the page left to reach this one.
    /// </summary>
    public void Push(string contentId)
    {
        history.Push(contentId);
    }

    /// <summary>
    /// The page to go back to, or null when there is none.
    /// </summary>
    public string Pop()
    {
        return history.Count > 0 ? history.Pop() : null;
    }

    public int Count()
    {
        return history.Count;
    }

    /// <summary>
    /// Sizes the holder to the page and the window's background and head around it.
    /// </summary>
    public void SetSize(int width, int height)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.width = width;
            widget.height = height;
        }
        GKWindow owner = window != null ? window : GetComponentInParent<GKWindow>();
        if (owner != null)
        {
            owner.AdjustSize(width, height);
        }
    }
}
