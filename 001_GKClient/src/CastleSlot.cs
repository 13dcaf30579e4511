using UnityEngine;

/// <summary>
/// The castle on a world map city tile: BaseSlot's level art (ShowLevel, UpdateColor), which
/// HideLevel hides while the castle shows a skin instead.
/// </summary>
public class CastleSlot : BaseSlot
{
	public void HideLevel()
	{
		foreach (SpriteRenderer renderer in GetComponentsInChildren<SpriteRenderer>(true))
			renderer.gameObject.SetActive(false);
	}
}
