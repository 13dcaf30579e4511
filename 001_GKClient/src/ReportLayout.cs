using UnityEngine;

/// <summary>
/// The size a window content is laid out at: a QuickWindow sizes itself to it, tab strips take
/// its width and NetIndicator covers it in a dialog.
/// </summary>
public class ReportLayout : MonoBehaviour
{
    public int width;
    public int height;
}
