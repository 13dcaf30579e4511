/// <summary>
/// Holds one level achievement row; ParseReward converts REWARD into jagged int rows on every call.
/// </summary>
public class LevelAchievementGDS
{
	public int		ID;
	public int		C_LEVEL;
	public int		LOCATION;
	public int		MISSION_TYPE;
	public int		TYPE_TARGET;
	public int		COUNT;
	public string	REWARD;

	public void ParseReward(out int[][] arr)
	{
		arr = JsonUtil.ToObject<int[][]>(Utils.ParseCSVArray(REWARD));
	}
}
