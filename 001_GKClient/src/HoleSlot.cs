using UnityEngine;

/// <summary>
/// The hole in the city ground where the small game starts. A tap on it flashes it, with the
/// same fade highlight the other city buildings use (FadeInAndOut).
/// </summary>
public class HoleSlot : MonoBehaviour
{
	private FadeInAndOut hitEffect;
	private bool isHitted;

	public void AddHightLight(GameObject hitObj)
	{
		if (hitEffect == null)
			hitEffect = new FadeInAndOut();
		isHitted = true;
		hitEffect.AddHightLight(hitObj, false);
	}

	void LateUpdate()
	{
		if (hitEffect != null && isHitted)
		{
			hitEffect.Update();
			if (hitEffect.finished())
				isHitted = false;
		}
	}
}
