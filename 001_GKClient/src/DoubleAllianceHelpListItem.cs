/// <summary>
/// A row of the alliance help list holding two requests side by side; the list fills left and
/// right and hides the right half on an odd last row.
/// </summary>
public class DoubleAllianceHelpListItem : ViewListItem
{
	public static string TypeName = "DoubleAllianceHelpListItem";

	public AllianceHelpListItem left;
	public AllianceHelpListItem right;

	public override string Type
	{
		get { return TypeName; }
	}
}
