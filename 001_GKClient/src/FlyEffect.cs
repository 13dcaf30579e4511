using UnityEngine;

/// <summary>
/// Base of the chrome's collect effects: icons that fly from where something was gained to the
/// counter or button it goes to. Subclasses work out the places and the icons; collectResTween
/// sends one icon.
/// </summary>
public class FlyEffect : MonoBehaviour
{
	/// <summary>
	/// How far above a field building (slot id 100 and up) its icons start, in world units.
	/// </summary>
	public const float FIELD_BUILDING_POS_OFFSET = 1.5f;

	public FlyIcon flyIconPrefab;

	/// <summary>
	/// Flight time for a distance: 0.5 s, plus 0.25 s per world unit, at most 1.5 s.
	/// </summary>
	public static float getDuration(Vector3 resPos, Vector3 desPos)
	{
		return Mathf.Min(0.5f + (desPos - resPos).magnitude * 0.25f, 1.5f);
	}

	/// <summary>
	/// Sends one icon (the sprite spriteName, else texture) from resPos to desPos. The icon's size
	/// follows the camera: orthographicSize 10 is full size. scatter spreads the icons of one batch
	/// round the start by their index; fade fades the icon out on the way; shrink makes it smaller
	/// as it goes; delay waits before the flight.
	/// </summary>
	protected FlyIcon collectResTween(Vector3 resPos, Vector3 desPos, float duration, string spriteName, Texture texture,
	                                  float orthographicSize, int index, bool scatter = true, bool fade = false,
	                                  bool shrink = true, float delay = 0)
	{
		FlyIcon icon = Instantiate(flyIconPrefab);
		icon.transform.parent = transform;
		icon.transform.Reset();
		icon.gameObject.SetActive(true);
		if (scatter)
		{
			// Icons of one batch start round a small circle, a golden angle apart.
			float angle = index * 137.5f / Mathf.Rad2Deg;
			icon.transform.position = resPos;
			Vector3 local = icon.transform.localPosition + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * 30f;
			icon.transform.localPosition = local;
			resPos = icon.transform.position;
		}
		float scale = orthographicSize > 0 ? 10f / orthographicSize : 1f;
		icon.Play(resPos, desPos, duration, spriteName, texture, scale, delay, fade, shrink);
		return icon;
	}
}
