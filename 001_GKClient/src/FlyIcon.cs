using UnityEngine;

/// <summary>
/// One icon of a fly effect: a sprite (or a texture, for items) that flies from where something
/// was collected to the counter it goes to, shrinking on the way, and removes itself on arrival.
/// </summary>
public class FlyIcon : MonoBehaviour
{
	public UISprite sprite;
	public UITexture texture;
	public TweenPosition tweenPositionMain;

	/// <summary>
	/// Flies from resPos to desPos (world positions) in duration seconds after delay, showing the
	/// sprite spriteName or, when spriteName is empty, the texture, at the given scale.
	/// </summary>
	public void Play(Vector3 resPos, Vector3 desPos, float duration, string spriteName, Texture icon, float scale, float delay, bool fade, bool shrink)
	{
		bool useSprite = !string.IsNullOrEmpty(spriteName);
		sprite.gameObject.SetActive(useSprite);
		if (texture != null)
			texture.gameObject.SetActive(!useSprite);
		UIWidget widget = sprite;
		if (useSprite)
		{
			sprite.spriteName = spriteName;
			sprite.MakePixelPerfect();
		}
		else if (texture != null)
		{
			texture.mainTexture = icon;
			widget = texture;
		}

		TweenScale tweenScale = widget.GetComponent<TweenScale>();
		if (tweenScale != null)
		{
			tweenScale.from = Vector3.one * scale;
			tweenScale.to = Vector3.one * scale * (shrink ? 0.6f : 1f);
			tweenScale.duration = duration;
			tweenScale.delay = delay;
			tweenScale.ResetToBeginning();
			tweenScale.PlayForward();
		}
		if (fade)
		{
			TweenAlpha tweenAlpha = widget.GetComponent<TweenAlpha>();
			if (tweenAlpha != null)
			{
				tweenAlpha.from = 1;
				tweenAlpha.to = 0;
				tweenAlpha.duration = duration;
				tweenAlpha.delay = delay;
				tweenAlpha.ResetToBeginning();
				tweenAlpha.PlayForward();
			}
		}

		transform.position = desPos;
		Vector3 to = transform.localPosition;
		transform.position = resPos;
		tweenPositionMain.from = transform.localPosition;
		tweenPositionMain.to = to;
		tweenPositionMain.duration = duration;
		tweenPositionMain.delay = delay;
		tweenPositionMain.onFinished.Clear();
		tweenPositionMain.onFinished.Add(new EventDelegate(this, "OnArrive"));
		tweenPositionMain.ResetToBeginning();
		tweenPositionMain.PlayForward();
	}

	public void OnArrive()
	{
		Destroy(gameObject);
	}
}
