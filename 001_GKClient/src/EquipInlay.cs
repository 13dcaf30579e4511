using UnityEngine;

/// <summary>
/// The gem sockets drawn along the bottom of an equipment icon: per socket its frame (hole), the
/// gem's icon and a lock. EquipProxy.setEquipInlay sizes it to the icon and fills it from holes and
/// gems; width is the strip's unscaled width.
/// </summary>
public class EquipInlay : MonoBehaviour
{
	public UIGrid grid;
	public UISprite[] hole;
	public UITexture[] icon;
	public GameObject[] locks;
	public int width;

	/// <summary>
	/// The socket kinds and gem ids last shown.
	/// </summary>
	public int[] holes;
	public int[] gems;
}
