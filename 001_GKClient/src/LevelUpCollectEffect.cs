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
	/// Item icons fly from resPos to the chrome's item button: one per item, 1 to 10.
	/// </summary>
	public void collectionItems(Vector3 resPos, Texture texture, int count)
	{
		collectionItems(resPos, MainGame.Instance.chrome.lblItem.transform.position, texture, count, 10);
	}

	public void collectionItems(Vector3 resPos, Vector3 desPos, string spriteName, int count)
	{
		for (int i = 0; i < Mathf.Clamp(count, 1, 10); i++)
		{
			collectResTween(resPos, desPos, getDuration(resPos, desPos), spriteName, null, 10, i);
		}
	}

	public void collectionItems(Vector3 resPos, Vector3 desPos, Texture texture, int count, float orthographicSize)
	{
		for (int i = 0; i < Mathf.Clamp(count, 1, 10); i++)
		{
			collectResTween(resPos, desPos, getDuration(resPos, desPos), null, texture, orthographicSize, i);
		}
	}

	/// <summary>
	/// A glow of the equipment's icon where it stands, in its quality's colour, fading out.
	/// </summary>
	public void collectionEquipment(UITexture icon, int quality)
	{
		Vector3 pos = icon.transform.position;
		FlyIcon glow = collectResTween(pos, pos, 1.5f, null, icon.mainTexture, 10, 0, false, true, false);
		if (glow.texture != null)
		{
			glow.texture.color = Utils.getQualityColor(quality);
		}
	}
}
