using UnityEngine;

/// <summary>
/// The foot of a GKWindow (GKWindow.food).
/// </summary>
public class GKFoot : MonoBehaviour
{
}
