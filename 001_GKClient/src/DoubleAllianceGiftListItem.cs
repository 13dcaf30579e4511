/// <summary>
/// A row of the alliance gift list holding two gifts side by side; the list fills left and right
/// and hides the right half on an odd last row.
/// </summary>
public class DoubleAllianceGiftListItem : ViewListItem
{
	public static string TypeName = "DoubleAllianceGiftListItem";

	public AllianceGiftListItem left;
	public AllianceGiftListItem right;

	public override string Type
	{
		get { return TypeName; }
	}
}
