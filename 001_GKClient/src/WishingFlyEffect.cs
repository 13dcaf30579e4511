using UnityEngine;

/// <summary>
/// After a wish at the wishing tree, icons of the wished resource fly from the tree's effect
/// points to the resource bar: one from each active point, times the wish's reward rate.
/// </summary>
public class WishingFlyEffect : FlyEffect
{
	public void collectionWish(GameObject[] arrEffect, ResourceConstants type, int rewardRate)
	{
		GKResource resource = MainGame.Instance.chrome.resource;
		UILabel counter;
		string spriteName;
		switch (type)
		{
			case ResourceConstants.FOOD: counter = resource.lblFood; spriteName = "ico_food"; break;
			case ResourceConstants.WOOD: counter = resource.lblWood; spriteName = "ico_wood"; break;
			case ResourceConstants.STONE: counter = resource.lblStone; spriteName = "ico_stone"; break;
			case ResourceConstants.ORE: counter = resource.lblOre; spriteName = "ico_ore"; break;
			default: return;
		}
		Vector3 desPos = counter.transform.parent.Find("ico").position;
		int count = Mathf.Max(rewardRate, 1);
		int index = 0;
		foreach (GameObject point in arrEffect)
		{
			if (point == null || !point.activeInHierarchy)
				continue;
			Vector3 resPos = point.transform.position;
			float duration = getDuration(resPos, desPos);
			for (int i = 0; i < count; i++, index++)
				collectResTween(resPos, desPos, duration, spriteName, null, 10, index, true, false, true, index * duration * 0.128f);
		}
	}
}
