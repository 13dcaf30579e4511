using UnityEngine;
using GKClient;

/// <summary>
/// One troop type in a rally or territory troop grid: icon, name and count. A troop id of 0 makes
/// the empty filler cell of a two-column grid.
/// </summary>
public class AllianceWarTroopItem : MonoBehaviour
{
	public UITexture icoTroop;
	public UILabel lblName;
	public UILabel lblCount;

	/// <summary>
	/// Clears the cell once after it is instantiated.
	/// </summary>
	public void initUI()
	{
		initData(0, 0);
	}

	public void initData(int troopId, int count)
	{
		bool empty = troopId == 0;
		icoTroop.gameObject.SetActive(!empty);
		lblName.gameObject.SetActive(!empty);
		lblCount.gameObject.SetActive(!empty);
		if (empty)
			return;
		icoTroop.mainTexture = CityProxy.Instance.loadTroopIcoTexture(troopId);
		lblName.text = TroopProxy.Instance.GetTroopVOById(troopId).name;
		lblCount.text = count.FormatWithComma();
	}
}
