using UnityEngine;

/// <summary>
/// The castle drawn on the world map: BaseSlot's level art (ShowLevel, UpdateColor), hidden as a
/// whole while the castle wears a skin instead (HideLevel).
/// </summary>
public class CastleSlot : BaseSlot
{
    public void HideLevel()
    {
        foreach (SpriteRenderer renderer in GetComponentsInChildren<SpriteRenderer>(true))
        {
            renderer.gameObject.SetActive(false);
        }
    }
}
