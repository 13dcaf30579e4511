using System;
using UnityEngine;

/// <summary>
/// One troop type in a two-column troop list (the barbarian camp's troops): icon, name and count.
/// The left half shows the divider between the columns.
/// </summary>
public class EmbassyVIewLittleItem : MonoBehaviour
{
	public UITexture icoTroop;
	public UILabel lblName;
	public UILabel lblCount;
	public GameObject divider;

	public void setData(string troopTypeId, int count, bool isLeft)
	{
		int typeId = Convert.ToInt32(troopTypeId);
		icoTroop.mainTexture = CityProxy.Instance.loadTroopIcoTexture(typeId);
		lblName.text = TroopProxy.Instance.GetTroopVOById(typeId).name;
		lblCount.text = count.FormatWithComma();
		if (divider != null)
			divider.SetActive(isLeft);
	}
}
