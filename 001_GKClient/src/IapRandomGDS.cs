/// <summary>
/// Holds one random-IAP group row; ParseIDList reads IAP_ID_LIST directly as a flat JSON int array.
/// </summary>
public class IapRandomGDS : GKClientVO
{
	public int 		GROUP_ID;
	public string	IAP_ID_LIST;	
	public int		REFRESH_TIME;
	public int		REFRESH_WEIGHT;

	public void ParseIDList(out int[] arr)
	{
		arr = JsonUtil.ToObject<int[]>(IAP_ID_LIST);
	}
}
