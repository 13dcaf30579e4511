using UnityEngine;

/// <summary>
/// Keeps a panel inside a window's content above the window's own panel: its depth is the
/// window's depth plus the depth the panel was made with.
/// </summary>
[RequireComponent(typeof(UIPanel))]
public class WindowSubPanel : MonoBehaviour
{
    public UIWindow window;

    private UIPanel panel;
    private int offset;

    public void Call(UIWindow window)
    {
        this.window = window;
        if (panel == null)
        {
            panel = GetComponent<UIPanel>();
            offset = panel.depth;
        }
    }

    public void OnUpdate(int depth)
    {
        if (panel == null)
        {
            Call(window);
        }
        panel.depth = depth + offset;
    }
}
