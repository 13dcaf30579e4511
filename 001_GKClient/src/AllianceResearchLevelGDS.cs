/// <summary>
/// One level of an alliance research (GDS_alliance_research_level): research time, what a
/// donation costs and gives, and the level's effects. The text columns hold arrays.
/// </summary>
public class AllianceResearchLevelGDS
{
	public	int		ID	;
	public	int		TYPE	;
	public	int		LEVEL	;
	public	int		RESEARCH_TIME	;
	public	string	DONATION_RESOURCE	;
	public	int		DONATION_GOLD	;
	public	int		SCHEDULE_UPPER_LIMIT	;
	public	int		SCHEDULE_RESOURCE	;
	public	int		SCHEDULE_GOLD	;
	public	string	REWARD_RESOURCE	;
	public	string	REWARD_GOLD	;
	public	string	EFFECTS	;

	/// <summary>
	/// Effect rows {effect code, value}.
	/// </summary>
	public void ParseEffects(out float[][] arr)
	{
		arr = ParseFloats(EFFECTS);
	}

	/// <summary>
	/// Resource donation rows {resource id, amount}.
	/// </summary>
	public void ParseDonationResource(out int[][] arr)
	{
		arr = ParseInts(DONATION_RESOURCE);
	}

	/// <summary>
	/// Reward rows of a resource donation.
	/// </summary>
	public void ParseRewardResource(out int[][] arr)
	{
		arr = ParseInts(REWARD_RESOURCE);
	}

	/// <summary>
	/// Reward rows of a gold donation.
	/// </summary>
	public void ParseRewardGold(out int[][] arr)
	{
		arr = ParseInts(REWARD_GOLD);
	}

	private static int[][] ParseInts(string text)
	{
		if (string.IsNullOrEmpty(text) || text[0] != '[')
			return new int[0][];
		return JsonUtil.ToObject<int[][]>(Utils.ParseCSVArray(text));
	}

	private static float[][] ParseFloats(string text)
	{
		if (string.IsNullOrEmpty(text) || text[0] != '[')
			return new float[0][];
		return JsonUtil.ToObject<float[][]>(Utils.ParseCSVArray(text));
	}
}
