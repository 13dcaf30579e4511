/*
 * Keeps the frame's open windows and their stacking order, creating window prefabs by style and
 * destroying them on close. windowLib finds a window by id, and windowList keeps the ids in the
 * order they were opened. When a close or a quick add refreshes the current window, the last entry
 * in windowList becomes current. After each open or close, the frame recomputes the screen mask
 * depth from the windows' panel depths and places the top chrome panels above or below the windows
 * in UpdateChrome. It also raises events that GKFrameMediator turns into notifications, and OnBack
 * reports how a back press was handled as a code.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[SELSAVIO.MVC.Register(typeof(GKFrameMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class GKFrame : GKUI
{
    public GKScreen screen;
    public UIPanel top;
    public UIPanel topright;
    /// <summary>
    /// Both collections change together in the shown code, so each id in windowList has an entry
    /// here. Quick windows are added to both, but the frame neither creates nor destroys them.
    /// </summary>
    private Dictionary<string, GKWindow> windowLib = new Dictionary<string, GKWindow>();
    private List<string> windowList = new List<string>();

    public event System.Action updateWindowDepthHandler;

    public event System.Action<string> onCloseWindowHandler;

    private void Awake()
    {
        //阿拉伯语版本x轴翻转
        if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
        {
            // Mirrors the whole frame on the x axis; GKScreen applies the same flip to itself.
            this.transform.localScale = new Vector3(-1, 1, 1);
        }
    }

    public override GKUI Add(string prefabPath)
    {
        return base.Add(prefabPath);
    }

    public override void Remove(GKUI gk)
    {
        base.Remove(gk);
    }

    public GKWindow OpenWindow(string id, string styleId = "popwindow")
    {
        GKWindow win = null;
        // An id that is already open is returned as it is and keeps its first style. The styleId
        // argument is ignored and no new prefab is created.
        if (this.HasWindow(id))
        {
            win = windowLib[id];
        }
        else
        {
            string path = PrefabManager.Instance.GetStylePath(styleId);
            // The prefab at the style's path is instantiated as a child of this frame, and it must
            // have a GKWindow on its root.
            win = this.Add(path) as GKWindow;
            win.resize();
            win.ChangeSkin(styleId);
            win.id = id;
            win.styleId = styleId;
            // This back reference lets the window mark itself current in Show, refresh chrome and
            // mask depth, and reach the screen mask for click-to-close.
            win.frame = this;
            windowLib[id] = win;
            // Opening does not change the current window here; GKWindow.Show does that when the
            // caller shows the window.
            windowList.Add(id);
        }

        return win;
    }

    /// <summary>
    /// 打开不走mediator的windows
    /// </summary>
    /// <param name="window"></param>
    public void AddQuickWindow(GKWindow window)
    {
        // A duplicate id is ignored, so the first registered window stays and the current window
        // is not refreshed.
        if (this.HasWindow(window.id))
        {
            return;
        }
        windowLib[window.id] = window;
        windowList.Add(window.id);
        // The just-added id is last in windowList, so it becomes the current window at once.
        this.InvokeUpdateCurrentWindow();
    }

    /// <summary>
    /// 关闭不走mediator的windows
    /// </summary>
    public void RemoveQuickWindow(string id)
    {
        // Unlike CloseWindow, this neither hides nor destroys the window object and raises no
        // close event; only the bookkeeping, mask and chrome are refreshed.
        if (this.HasWindow(id))
        {
            windowLib.Remove(id);
            int index = windowList.FindIndex(
            (winid) =>        //表达式满足将被返回，搜索的 返回 true， 同List<T>.RemoveAll()
            {
                return winid == id;
            });
            if (index >= 0)
            {
                windowList.RemoveAt(index);
            }

            //freamskin hide mask后不再show
            if (windowList.Count == 0)
            {
                screen.HideMask();
            }
            else
            {
                ShowMask();
                // After 0.1 s, marks the new last id as current. Invoke finds the method by this
                // name string, so renaming InvokeUpdateCurrentWindow stops the call.
                this.Invoke("InvokeUpdateCurrentWindow", 0.1f);
            }

            this.UpdateChrome();
        }
    }

    public void CloseWindow(string id)
    {
        if (this.HasWindow(id))
        {
            GKWindow win = windowLib[id];

            win.Hide();
            // GKUI.Remove destroys the window's GameObject. The entries are dropped next, so the
            // same id can later be opened again as a fresh prefab.
            this.Remove(win);
            windowLib.Remove(id);

            int index = windowList.FindIndex(
            (winid) =>        //表达式满足将被返回，搜索的 返回 true， 同List<T>.RemoveAll()
            {
                return winid == id;
            });
            if (index >= 0)
            {
                windowList.RemoveAt(index);
            }

            //freamskin hide mask后不再show
            if (windowList.Count == 0)
            {
                // With no window left, the mask and blur panel are hidden; otherwise ShowMask
                // recomputes the mask depths from the windows still registered.
                screen.HideMask();
            }
            else
            {
                ShowMask();
                this.Invoke("InvokeUpdateCurrentWindow", 0.1f);
            }

            this.UpdateChrome();
            // GKFrameMediator subscribes here in OnRegister and answers by sending a
            // CloseWindowNotication with this id.
            onCloseWindowHandler(id);
        }
    }

    public void InvokeUpdateCurrentWindow()
    {
        if (windowList.Count == 0)
        {
            return;
        }

        // The most recently added id is taken as current, and UpdateCurrentWindow clears the flag
        // on every other window.
        string id = windowList[windowList.Count - 1];
        UpdateCurrentWindow(id);
    }

    public void UpdateCurrentWindow(string id)
    {
        foreach (KeyValuePair<string, GKWindow> kvp in windowLib)
        {
            // When id is registered, exactly one window ends up current; an unknown id leaves
            // every window non-current. Only the current window reacts to mask presses and to
            // OnBack.
            kvp.Value.isCurrentWindow = kvp.Key == id;
        }
    }

    /// <summary>
    /// 检查windowList
    /// 如果windowList存在window则使用window的depth设置top的depth
    /// 如果最上层window的styleid不是popwindow，则top的depth设为30
    /// 如果windowList不存在window则top的depth设为30
    /// </summary>
    public void UpdateChrome()
    {
        if (windowList.Count > 0)
        {
            //第一个window的放在topicon、toolbar的下方
            if (windowLib[windowList[0]].panel != null)//fix dev的bug：ftecomplete提示点击flag代码
            {
                // Chrome sits one step below the oldest window's panel so that window draws above
                // it; a first panel at depth 40 gives chrome depth 39. A newest window that is not
                // a popwindow overrides this with 30 just below.
                top.depth = windowLib[windowList[0]].panel.depth - 1;
                topright.depth = windowLib[windowList[0]].panel.depth - 1;
            }


            //最上层的window优先设置depth
            if (windowLib[windowList[windowList.Count - 1]].styleId != "popwindow")
            {
                // chrome UI layer always on top. Fix bottom mask issue.
                top.depth = 30;
                topright.depth = 30;
            }
        }
        else
        {
            // With no windows, the chrome returns to the fixed depth 30, the same value a
            // non-popwindow top window forces.
            top.depth = 30;
            topright.depth = 30;
        }
    }

    public bool HasWindow(string id)
    {
        return windowLib.ContainsKey(id);
    }

    /// <summary>
    /// use screen.mask UI depth to cover
    /// </summary>
    public void ShowMask()//有黑色遮罩的，例如popwindow
    {
        if (windowList.Count == 0)
        {
            return;
        }

        string topWindowID = String.Empty;
        int maskDepthTop = 0;

        int maskDepthBottom = int.MaxValue;

        // Scans every registered window, quick ones included, for the highest and lowest panel
        // depth. The highest also names the window kept above the mask.
        foreach (KeyValuePair<string, GKWindow> opw in windowLib)
        {
            string key = opw.Key;
            GKWindow window = opw.Value;

            int depth = window.panel.depth;
            if (depth > maskDepthTop)
            {
                maskDepthTop = depth;
                topWindowID = key;
            }

            if (depth < maskDepthBottom)
            {
                maskDepthBottom = depth;
            }
        }

        // Make Pop UI has mask in right depth.
        maskDepthTop -= 2;
        // Both bounds drop by 2 so the mask and blur panel draw just below their windows. Depths
        // 20 and 50 give a bottom of 18 and a top of 48.
        maskDepthBottom -= 2;

        // A single window, or several windows at one depth, gives equal bounds. Depth 40 yields a
        // top of 38 and a bottom of 37, so the blur panel stays under the mask.
        if (maskDepthBottom == maskDepthTop)
            maskDepthBottom = maskDepthTop - 1;

        // If it's a quick_window that make mask too,just make mask dept is little lower than quick_window
        if (windowList.Count == 1 && (topWindowID == "quick_window" || topWindowID == "top_window" || topWindowID == "res_quickget_window" || topWindowID == "player_levelup_window"))
        {
            // A lone window with one of these ids gets no mask, and its z is reset so it is not
            // kept clear of the blur.
            screen.HideMask();
            screen.hideClear(windowLib[topWindowID].transform);
        }
        else
        {
            // Otherwise the top window is moved to the clear z, and the mask is shown with the
            // computed depths and that window's style.
            screen.showClear(windowLib[topWindowID].transform);
            screen.ShowMask(maskDepthTop, maskDepthBottom, windowLib[topWindowID].styleId);
        }
    }

    public bool HaveOpenWindows
    {
        get
        {
            return windowLib != null && windowLib.Count > 0;
        }
    }

    public void CloseAllWindow()
    {
    }

    public int OnBack()
    {
        //0:无窗口 1:nocontent关闭 2:发送内容关闭通知 3:其他情况 关闭gamescene退出游戏,发送退出通知
        int result = 0;
        // Before FTEComplete, every back press reports 3, which GKFrameMediator answers by running
        // the notification's action.
        if (!PlayerProxy.Instance.FTEComplete)
        {
            result = 3;
        }
        else
        {
            GKContent outer = null;
            foreach (KeyValuePair<string, GKWindow> kvp in windowLib)
            {
                // Only the current window handles the press, and the loop stops at the first
                // current window found.
                if (kvp.Value.isCurrentWindow)
                {
                    // ContentCount 1 means the current page has no earlier page to go back to, so
                    // the window itself closes unless one of the cases below handles the press
                    // first.
                    if (kvp.Value.ContentCount == 1)
                    {
                        //message
                        if (kvp.Key == "messagedialog")
                        {
                            MessageList messageList = kvp.Value.content.GetComponentInChildren<MessageList>();
                            outer = messageList;
                            // A message list that shows its own back button handles the press
                            // itself, and the window stays open.
                            if (messageList != null && messageList.btnBack.gameObject.activeSelf == true)
                            {
                                messageList.OnBack();
                                result = 2;
                                break;
                            }
                        }

                        //playerInfoView
                        if (kvp.Key == "playerinfoview_dialog")
                        {
                            PlayerInfoView playerInfoView = kvp.Value.content.GetComponentInChildren<PlayerInfoView>();
                            outer = playerInfoView;
                            // An open avatar picker is closed first, leaving the profile window
                            // open.
                            if (playerInfoView != null && playerInfoView.changeAvatarView.gameObject.activeSelf == true)
                            {
                                playerInfoView.clickChangePlayerAvatarClose();
                                result = 2;
                                break;
                            }
                        }

                        //TutorialSpeechBoxQuickWindow
                        if (kvp.Key == "quick_window" && kvp.Value.content.GetComponentInChildren<TutorialSpeechBoxQuickWindow>() != null)
                        {
                            // A tutorial speech box inside quick_window is not closed, and 3
                            // passes the press on. A messagedialog or playerinfoview whose inner
                            // view did not handle the press closes like any other window.
                            result = 3;
                        }
                        else
                        {
                            kvp.Value.OnClose();
                            result = 1;
                        }

                    }
                    else
                    {
                        // When the page has history, the window steps back one content page or
                        // runs its custom back handler.
                        kvp.Value.OnBack();
                        result = 2;
                    }
                    break;
                }
            }

            // No current window was found, so the press is passed on as 3.
            if (result == 0)
            {
                result = 3;
            }
        }
        return result;
    }

    public void UpdateWindowDepth()
    {
        if (updateWindowDepthHandler != null)
        {
            // GKFrameMediator turns this into update_window_depth_Notification;
            // GKWindow.windowdepthupdate is the caller.
            updateWindowDepthHandler();
        }
    }

    public event EventHandler OnGKWindowTransitionComplete;

    /// <summary>
    /// Reached through SendMessageUpwards from GKWindow.RaiseOnTransitionComplete, which works
    /// because GKUI.Add parents each window under this frame.
    /// </summary>
    private void GKWindowTransitionComplete()
    {
        if (OnGKWindowTransitionComplete != null)
        {
            OnGKWindowTransitionComplete(this, EventArgs.Empty);
        }
    }


    public GKWindow getOpenWindow(string id)
    {
        if (this.HasWindow(id))
        {
            return windowLib[id];
        }
        else
        {
            return null;
        }
    }

    public bool isDepthBigerWindow(int depth)
    {
        // Returns true when depth is at least every registered panel depth, and also when no
        // window is open. With panels at 30 and 40, depth 40 gives true and 39 gives false.
        bool retval = true;
        foreach (KeyValuePair<string, GKWindow> keyValue in windowLib)
        {
            if (depth < keyValue.Value.panel.depth)
            {
                retval = false;
                break;
            }
        }
        return retval;
    }
}
