/*
 * A window that hosts content pages loaded by id, records navigation between them and closes
 * itself on a mask press. ShowContent accepts only the content ids listed for this window in
 * WindowMapping.windows. It creates each page once under content and keeps it in contents for
 * reuse. Moving forward pushes the previous page id onto the new page, and BackWindow pops it to
 * return without pushing again. The owning frame is told when the window becomes current, and new
 * pages' sub-panels receive the window's panel depth.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SELSAVIO;

[Style("popwindow")]
public class GKWindow : GKUI
{
    public const int CHROME_HEAD_HEIGHT = 25;
    public UIPanel panel;
    public string id;
    public string styleId;
    public GKFrame frame;
    public GKBG bg;
    public GKHead head;
    public GKContent content;
    public GKFoot food;
    /// <summary>
    /// Local y that resize applies on screens with little room above a 750:1334 view.
    /// </summary>
    public float offset;

    /// <summary>
    /// Guards Show, so a window already shown ignores later calls even with a different contentId;
    /// ShowContent switches pages instead.
    /// </summary>
    private bool isShow = false;
    private Dictionary<string, GKContent> contents = new Dictionary<string, GKContent>();
    private string currentContentId;

	public virtual void Show(string contentId, object data)
    {
        if(isShow)
        {
            return;
        }

        ShowContent(contentId, data);

        gameObject.SetActive(true);
        isShow = true;
        // Marks only this window as current in the frame, so mask presses and back presses go to
        // it.
        frame.UpdateCurrentWindow(id);
    }

    public void resize()
    {
        // viewHeight is the height a 750:1334 view takes at this screen width; for a 750x1334
        // screen the gap topMargin is 0, so the offset is applied.
        float viewHeight = Screen.width * 1334 * 1.0f / 750f;
        float topMargin = (Screen.height - viewHeight) * 0.5f;
        // On a 1080x2340 screen, viewHeight is about 1921 and topMargin about 210, which is above
        // 25, so the position is left unchanged.
        if (topMargin <= CHROME_HEAD_HEIGHT)
        {
            transform.localPosition = new Vector3(0, offset, 0);
        }
    }

    public void windowdepthupdate()
    {
        if (frame == null)
        {
            return;
        }

        // Only pop windows refresh the chrome depth; every style raises the depth event and
        // recomputes the mask.
        if (styleId == "popwindow")
        {
            frame.UpdateChrome();
        }
        frame.UpdateWindowDepth();
        frame.ShowMask();
    }

    public bool isCurrentWindow
    {
        get;
        set;
    }

    public virtual void Hide()
    {
        isShow = false;
    }

    public void SetSize(int width, int height)
    {
        content.SetSize(width, height);
    }
    public void AdjustSize(int width, int height)
    {
        if (bg != null)
        {
            bg.SetSize(width, height);
        }
        if (head != null)
        {
            head.SetSize(width, height);
        }
    }

	public virtual void ShowContent(string contentId, object data = null)
    {
        ShowContent(contentId, data, false);
    }

    private void ShowContent(string contentId, object data, bool isBack)
    {
        // A window not registered in the mapping only logs a warning. A registered window does
        // nothing for content ids outside its list.
        if (WindowMapping.windows.ContainsKey(this.id))
        {
            List<string> cids = WindowMapping.windows[this.id];
            int index = cids.FindIndex(
            (id) =>        //表达式满足将被返回，搜索的 返回 true， 同List<T>.RemoveAll()
            {
                return id == contentId;
            });

            if (index >= 0)
            {
                foreach (KeyValuePair<string, GKContent> kvp in contents)
                {
                    if (kvp.Key != contentId)
                    {
                        kvp.Value.Hide();
                    }
                }

                if (head != null)
                {
                    // The first page in the mapping, or the first page ever loaded, gets no back
                    // button.
                    if (index == 0 || contents.Count == 0)
                    {
                        head.HideBackButton();
                    }
                    else
                    {
                        head.ShowBackButton();
                    }
                }

                if (contents.ContainsKey(contentId))
                {
                    contents[contentId].Show(data, isBack);
                }
                else
                {
                    string path = PrefabManager.Instance.GetContentPath(contentId);
                    // New pages are instantiated under content, and a prefab without a GKContent
                    // is not recorded in contents.
                    GKContent gk = content.Add(path) as GKContent;
                    if (gk != null)
                    {
                        gk.window = this;
                        gk.Show(data, isBack);
                        contents.Add(contentId, gk);
                        // The new page's panels take the window's depth through UpdateWindowDepth.
                        GKWindow.UpdateWindowDepth(gk.gameObject, this);
                    }
                }

                if (!isBack)
                {
                    // Going forward records the page being left on the new page. Back navigation
                    // passes isBack and records nothing, so returning does not grow the history.
                    if (currentContentId != null && currentContentId != contentId)
                    {
                        contents[contentId].Push(currentContentId);
                    }
                }
                currentContentId = contentId;
            }
        }
        else
        {
            Debug.LogWarning("contentId not registered in WindowMapping.windows");
        }
    }

    public static void UpdateWindowDepth(GameObject subContent, GKWindow window)
    {
        // Passing true includes inactive children, so hidden sub-panels also get the depth.
        UIPanel[] panels = subContent.GetComponentsInChildren<UIPanel>(true);
        foreach (UIPanel panel in panels)
        {
            WindowSubPanel sub = getWindowSubPanel(panel.gameObject);
            // Each panel gets a WindowSubPanel, added if missing, which is linked to this window's
            // UIWindow and given its panel depth.
            sub.Call(window.GetComponent<UIWindow>());
            sub.OnUpdate(window.panel.depth);
        }
    }

    public System.Action OnCustomCloseHandler;
    public System.Action OnCustomBackHandler;

    public void OnBack()
    {
        if (OnCustomBackHandler != null)
        {
            OnCustomBackHandler();
        }
        else
        {
            BackWindow();
        }
    }

    public void BackWindow()
    {
        // Pop returns the id pushed when this page was opened; null or empty means there is no
        // earlier page and nothing changes. The earlier page is shown again with its stored Data.
        string previd = contents[currentContentId].Pop();
        if (!string.IsNullOrEmpty(previd))
        {
            ShowContent(previd, contents[previd].Data, true);
        }
    }

    public virtual int ContentCount
    {
        get
        {
            // 1 tells GKFrame.OnBack that the current page has no history, so the window closes; 2
            // means a back step is possible.
            if (contents[currentContentId].Count() == 0)
            {
                return 1;
            }
            return 2;
        }
    }

    public virtual void OnClose()
    {
        if (OnCustomCloseHandler != null)
        {
            OnCustomCloseHandler();
        }
        else
        {
            CloseWindow();
        }
    }

    public void CloseWindow()
    {
        // Hide resets isShow, so a later Show on this object runs again.
        GKFrameManager.Instance.Hide(id);
        Hide();
    }

    private void Update()
    {
        if (!isCurrentWindow)
        {
            return;
        }

        // Pressing the screen mask closes the current shown window unless
        // ChangeMaskClickEvent(false) was called. isCurrentWindow is cleared first so one press
        // closes the window only once.
        if (frame != null && UICamera.IsPressed(frame.screen.mask.gameObject) && isShow && maskevent)
        {
            isCurrentWindow = false;
            OnClose();
        }
    }

    //是否点击mask有window的关闭动作
    bool maskevent = true;
    //true:可以关闭  false 无关闭动作
    public void ChangeMaskClickEvent(bool isOpen)
    {
        maskevent = isOpen;
    }

    /// <summary>
    /// GKFrame.OpenWindow calls this with the style id; it is empty here for subclasses to fill.
    /// </summary>
    public virtual void ChangeSkin(string style)
    {
    }

    private static WindowSubPanel getWindowSubPanel(GameObject obj)
    {
        WindowSubPanel p = obj.GetComponent<WindowSubPanel>();
        if (p == null)
        {
            p = obj.AddComponent<WindowSubPanel>();
        }

        return p;
    }

    public GKContent getCurrentContent()
    {
        return contents[currentContentId];
    }

    public string CurrentContentId
    {
        get
        {
            return currentContentId;
        }
    }

    protected void RaiseOnTransitionComplete()
    {
        // Calls GKFrame's private GKWindowTransitionComplete on an ancestor, which raises
        // OnGKWindowTransitionComplete for the mediator.
        this.SendMessageUpwards("GKWindowTransitionComplete");
    }
}
