using UnityEngine;

/// <summary>
/// The "troops trained" popup over a building: the troop's icon and "name x count", rising and
/// fading by its tweens, then removed.
/// </summary>
public class TroopCollectAnimation : MonoBehaviour
{
	public UITexture troopTex;
	public UILabel troopCount;

	void Start()
	{
		// The caller sets the tweens' delays after instantiating; the popup lasts until the
		// longest of them ends.
		float life = 0;
		foreach (UITweener tween in GetComponentsInChildren<UITweener>())
			life = Mathf.Max(life, tween.delay + tween.duration);
		Destroy(gameObject, life);
	}
}
