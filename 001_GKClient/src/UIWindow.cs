using UnityEngine;

/// <summary>
/// The component on a window's root that the WindowSubPanels of its content belong to
/// (GKWindow.UpdateWindowDepth hands it to each of them).
/// </summary>
public class UIWindow : MonoBehaviour
{
}
