/// <summary>
/// Holds one item row; ParseValueReward turns VALUE into jagged int rows only when it begins with
/// '['.
/// </summary>
public class ItemGDS
{
	public int		ID;
	public int		TYPE;
	public string	VALUE;
	public string	NAME;
	public string	ORG_PRICE;
	public string	STORE_PRICE;
	public string	ALLIANCE_PRICE;
	public int		UNLOCK_LEVEL;
	public int		USEABLE;
	public int		MULTIPLE_USE;
	public string	LINK_FROM;
	public int		LINK_NUM;
	public int		HIDE_PACK;
	public string	ICON_NAME;
	public string	ICON_BG;
	
	public void ParseValueReward(out int[][] arr)
	{
		// A null, empty or non-bracketed VALUE gives null rather than an empty array, so callers
		// must check for null.
		if (!string.IsNullOrEmpty(VALUE) && VALUE[0] == '[')
		{
			arr = JsonUtil.ToObject<int[][]>(Utils.ParseCSVArray(VALUE));
        }
		else
		{
			arr = null;
		}
	}
}
