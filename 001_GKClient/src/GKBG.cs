using UnityEngine;

/// <summary>
/// The background of a GKWindow, sized to the window.
/// </summary>
public class GKBG : MonoBehaviour
{
    public UISprite bg;

    public void SetSize(int width, int height)
    {
        if (bg != null)
        {
            bg.width = width;
            bg.height = height;
        }
    }
}
