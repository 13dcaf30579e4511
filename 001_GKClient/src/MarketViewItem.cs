using System;
using UnityEngine;

/// <summary>
/// One resource row of the resource help (market) page: a slider over the player's stock of that
/// resource and the amount chosen. The page's getCapacityFunc clamps the amount to what the
/// caravan can still carry.
/// </summary>
public class MarketViewItem : MonoBehaviour
{
	/// <summary>
	/// The resource (a ResourceConstants value, 1 to 4).
	/// </summary>
	public int type;
	public UISlider slider;
	public UILabel lblCount;

	/// <summary>
	/// (type, wanted amount) -> the amount allowed.
	/// </summary>
	public Func<int, long, long> getCapacityFunc;

	private bool updating;

	long Stock
	{
		get
		{
			switch ((ResourceConstants)type)
			{
				case ResourceConstants.FOOD: return PlayerProxy.Instance.Food;
				case ResourceConstants.WOOD: return PlayerProxy.Instance.Wood;
				case ResourceConstants.STONE: return PlayerProxy.Instance.Stone;
				case ResourceConstants.ORE: return PlayerProxy.Instance.Ore;
			}
			return 0;
		}
	}

	/// <summary>
	/// The slider's change handler.
	/// </summary>
	public void OnSliderChange()
	{
		if (updating)
			return;
		long stock = Stock;
		long count = (long)(slider.value * stock);
		if (getCapacityFunc != null)
			count = getCapacityFunc(type, count);
		lblCount.text = count.FormatWithComma();
		updating = true;
		slider.value = stock > 0 ? (float)count / stock : 0;
		updating = false;
	}

	public void Clear()
	{
		updating = true;
		slider.value = 0;
		updating = false;
		lblCount.text = "0";
	}
}
