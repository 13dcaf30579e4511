using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The gold pile picture of a gold pack: one picture per size, and SetGold shows the one for the
/// pack's size level (0 the smallest).
/// </summary>
public class IAPGold : MonoBehaviour
{
	public List<GameObject> golds = new List<GameObject>();

	public void SetGold(int level)
	{
		for (int i = 0; i < golds.Count; i++)
			golds[i].SetActive(i == level);
	}
}
