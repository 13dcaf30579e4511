using UnityEngine;

/// <summary>
/// A featured pack in the store: title ribbon, original and current price, gold, bonus text, pack
/// option and countdown, and a grid of reward items filled by the store page. Buy, more and option
/// clicks bubble up with this object, whose name is its index.
/// </summary>
public class IAPAdvanceItem : MonoBehaviour
{
	public UILabel titleLabel;
	public UISprite titleSprite;
	public UIPanel ribbenPanel;
	public UIPanel rewardPanel;
	public UIPanel onlyPanel;
	public UILabel buyLabel;
	public UILabel moreLabel;
	public UILabel priceLabel;
	public UILabel goldLabel;
	public UILabel extraRewardLabel;
	public UILabel optionLabel;
	public UILabel timeLabel;
	public UIGrid rewardGrid;
	public IAPRewardItem[] rewards;

	public void OnBuy()
	{
		SendMessageUpwards("OnClickItemPaymentBuy", gameObject);
	}

	public void OnMore()
	{
		SendMessageUpwards("OnClickItemPaymentMore", gameObject);
	}

	public void OnOption()
	{
		SendMessageUpwards("OnClickItemPaymentOption", gameObject);
	}
}
