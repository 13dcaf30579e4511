using System;
using UnityEngine;

/// <summary>
/// The resource bar of the chrome: food, wood, stone, ore, silver and power. Stone and ore show
/// only once the city displays them (UpdateRes). The collect effects fly to the icons here.
/// </summary>
public class GKResource : MonoBehaviour
{
	public UILabel lblFood;
	public UILabel lblWood;
	public UILabel lblStone;
	public UILabel lblOre;
	public UILabel lblSliver;
	public UILabel lblPower;
	public UIToggle toggleFood;
	public UIToggle toggleWood;
	public UISprite storeico;
	public UISprite oreico;
	public UISprite imgSword;
	public GameObject stoneGroup;
	public GameObject oreGroup;
	/// <summary>
	/// Played when power is collected.
	/// </summary>
	public TweenColor[] collectPowerEffects;

	/// <summary>
	/// Raised with the resource's item type when its icon is tapped (the chrome opens the quick-get list).
	/// </summary>
	public event Action<ItemTypeConstants> ShowResQuickGetHandler;

	public void SetFood(string value, long diff) { Set(lblFood, value, diff); }
	public void SetWood(string value, long diff) { Set(lblWood, value, diff); }
	public void SetStone(string value, long diff) { Set(lblStone, value, diff); }
	public void SetOre(string value, long diff) { Set(lblOre, value, diff); }
	public void SetSliver(string value, long diff) { Set(lblSliver, value, diff); }
	public void SetPower(string value, long diff) { Set(lblPower, value, diff); }

	/// <summary>
	/// Shows stone and ore once the city has unlocked them.
	/// </summary>
	public void UpdateRes()
	{
		if (stoneGroup != null)
			stoneGroup.SetActive(CityProxy.Instance.IsResDisplay(ResourceConstants.STONE));
		if (oreGroup != null)
			oreGroup.SetActive(CityProxy.Instance.IsResDisplay(ResourceConstants.ORE));
	}

	/// <summary>
	/// A tap on a resource icon; its OnClick passes the item type (100 wood, 101 food, 102 stone, 103 ore).
	/// </summary>
	public void OnClickResource(ItemTypeConstants itemType)
	{
		if (ShowResQuickGetHandler != null)
			ShowResQuickGetHandler(itemType);
	}

	/// <summary>
	/// Turns the selected resource off again once the quick-get list closes.
	/// </summary>
	public void ClearResourceSelectStatus()
	{
		if (toggleFood != null)
			toggleFood.value = false;
		if (toggleWood != null)
			toggleWood.value = false;
	}

	/// <summary>
	/// Lifts the bar's panel above the quick-get list (Chrome.setFlagRenderQueue) and lowers it again.
	/// </summary>
	public void setPanelDepth(int depth)
	{
		GetComponent<UIPanel>().depth = depth;
	}

	public void subPanelDepth(int offset)
	{
		GetComponent<UIPanel>().depth -= offset;
	}

	/// <summary>
	/// value is the formatted amount; diff the change since the last update.
	/// </summary>
	private static void Set(UILabel label, string value, long diff)
	{
		label.text = value;
	}
}
