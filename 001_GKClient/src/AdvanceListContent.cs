using UnityEngine;

/// <summary>
/// The child of an AdvanceList scroll view that holds its rows; AdvanceList makes one
/// ("ScrollViewContent") when its object has none.
/// </summary>
public class AdvanceListContent : MonoBehaviour
{
}
