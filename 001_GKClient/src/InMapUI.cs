using UnityEngine;

/// <summary>
/// The world map's in-scene UI: the circle menu shown over a tapped tile.
/// </summary>
public class InMapUI : MonoBehaviour
{
	public MenuList circleMenu;
}
