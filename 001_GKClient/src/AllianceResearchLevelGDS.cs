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
		arr = Utils.ParseCSVFloats(EFFECTS);
	}

	/// <summary>
	/// Resource donation rows {resource id, amount}.
	/// </summary>
	public void ParseDonationResource(out int[][] arr)
	{
		arr = Utils.ParseCSVInts(DONATION_RESOURCE);
	}

	/// <summary>
	/// Reward rows of a resource donation.
	/// </summary>
	public void ParseRewardResource(out int[][] arr)
	{
		arr = Utils.ParseCSVInts(REWARD_RESOURCE);
	}

	/// <summary>
	/// Reward rows of a gold donation.
	/// </summary>
	public void ParseRewardGold(out int[][] arr)
	{
		arr = Utils.ParseCSVInts(REWARD_GOLD);
	}
}
