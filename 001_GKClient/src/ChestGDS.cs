/// <summary>
/// Chest row (GDS_chest): the contents of a chest, rows of [reward type, id, count] held as text.
/// </summary>
public class ChestGDS
{
	public	int		CHEST_ID	;
	public	string	ITEM	;

	/// <summary>
	/// An empty chest gives an empty array.
	/// </summary>
	public int[][] ParseItem()
	{
		if (string.IsNullOrEmpty(ITEM) || ITEM[0] != '[')
			return new int[0][];
		return JsonUtil.ToObject<int[][]>(Utils.ParseCSVArray(ITEM));
	}
}
