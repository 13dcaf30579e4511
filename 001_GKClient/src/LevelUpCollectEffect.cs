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
}
