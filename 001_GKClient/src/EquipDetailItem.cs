/// <summary>
/// One bonus row of the equipment detail page: the bonus's name and its value, taken from row
/// index of the page's name/value table. Rows left empty in the table show blank.
/// </summary>
public class EquipDetailItem : ViewListItem
{
	public static string TypeName = "EquipDetailItem";

	public UILabel lblName;
	public UILabel lblValue;

	public override string Type
	{
		get { return TypeName; }
	}

	public void SetData(string[,] buffs, int index)
	{
		lblName.text = buffs[index, 0] ?? string.Empty;
		lblValue.text = buffs[index, 1] ?? string.Empty;
	}
}
