using UnityEngine;

/// <summary>
/// Flies the rewards of a level-up, one icon per item, from the level-up window to the chrome's
/// item button.
/// </summary>
public class LevelUpCollectEffect : FlyEffect
{
	public void collectionItems(PlayerLevelupItem item)
	{
		Vector3 resPos = item.ico.transform.position;
		Vector3 desPos = MainGame.Instance.chrome.lblItem.transform.position;
		collectResTween(resPos, desPos, getDuration(resPos, desPos), null, item.ico.mainTexture, 10, 0, false);
	}

	/// <summary>
	/// Icons fly from a gain to the chrome's item button, one per item counted, at most MAX_ICONS
	/// and at least one (a count of -1 means unknown).
	/// </summary>
	public const int MAX_ICONS = 5;

	public void collectionItems(Vector3 from, Texture texture, int count)
	{
		collectionItems(from, MainGame.Instance.chrome.lblItem.transform.position, null, texture, count, 0);
	}

	public void collectionItems(Vector3 from, Vector3 to, string spriteName, int count)
	{
		collectionItems(from, to, spriteName, null, count, 0);
	}

	/// <summary>
	/// orthographicSize is the size of the camera that from belongs to (see collectResTween).
	/// </summary>
	public void collectionItems(Vector3 from, Vector3 to, Texture texture, int count, float orthographicSize)
	{
		collectionItems(from, to, null, texture, count, orthographicSize);
	}

	private void collectionItems(Vector3 from, Vector3 to, string spriteName, Texture texture, int count, float orthographicSize)
	{
		int icons = Mathf.Clamp(count, 1, MAX_ICONS);
		for (int i = 0; i < icons; i++)
		{
			collectResTween(from, to, getDuration(from, to), spriteName, texture, orthographicSize, i, icons > 1);
		}
	}

	/// <summary>
	/// A new equipment's icon flies to the item button, tinted in its quality's colour.
	/// </summary>
	public void collectionEquipment(UITexture icon, int quality)
	{
		Vector3 resPos = icon.transform.position;
		Vector3 desPos = MainGame.Instance.chrome.lblItem.transform.position;
		FlyIcon fly = collectResTween(resPos, desPos, getDuration(resPos, desPos), null, icon.mainTexture, 0, 0, false);
		fly.texture.color = Utils.getQualityColor(quality);
	}
}
