/*
 * Shows one bonus: its name and, when the value is positive, "+ value" with a percent sign unless
 * isValue is set, so 15 gives "+ 15%".
 */
using UnityEngine;

public class WatchTowerBonusItem : ViewListItem
{
	public static string TypeName = "WatchTowerBonusItem";
	public override string Type
	{
		get { return TypeName; }
	}	

	public UILabel lblContent;
	public UILabel lblValue;

	public void SetData(GKClient.ReportBonus bonus)
	{
		lblContent.text = bonus.BonusName;

		if (bonus.bonusValue > 0)
		{
			lblValue.text = "+ " + bonus.bonusValue + (bonus.isValue ? "" : "%");
		}
		else
		{
			lblValue.text = string.Empty;
		}
	}
}
