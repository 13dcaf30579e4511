using UnityEngine;

/// <summary>
/// When the player gains experience or power, an icon flies from the middle of the screen to the
/// avatar (experience) or the power counter.
/// </summary>
public class ScreenCenterFlyEffect : MonoBehaviour
{
	public void expPowerFly(long diffExp, long diffPower)
	{
		Vector3 center = transform.position;
		if (diffExp > 0)
			MainGame.Instance.chrome.collectionEffect.collectionExpPower("ico_xp", center);
		if (diffPower > 0)
			MainGame.Instance.chrome.collectionEffect.collectionExpPower("ico_power", center);
	}
}
