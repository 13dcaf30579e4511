// Stand-in for the NGUI UI kit's UIRoot: the top of a UI, sized to a fixed design resolution
// (by default the game's, ScreenInfo.DESIGN_WIDHT x DESIGN_HEIGHT).
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualWidth = 1334;
    public int manualHeight = 750;

    /// <summary>The UI's height in pixels of the design.</summary>
    public int activeHeight
    {
        get { return manualHeight; }
    }
}
