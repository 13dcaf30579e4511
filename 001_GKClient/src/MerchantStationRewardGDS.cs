/// <summary>
/// Holds one merchant station reward row. Its two methods parse the fixed and random reward columns
/// into jagged int rows on each call.
/// </summary>
public class MerchantStationRewardGDS
{
	public int		ID;
	public int		REWARD_TIME;
	public string	FIX_REWARD;
	public string	RANDOM_REWARD;
	
	public void ParseFixReward(out int[][] arr)
	{
		arr = JsonUtil.ToObject<int[][]>(Utils.ParseCSVArray(FIX_REWARD));
	}
	
	public void ParseRandomReward(out int[][] arr)
	{
		arr = JsonUtil.ToObject<int[][]>(Utils.ParseCSVArray(RANDOM_REWARD));
	}
}
