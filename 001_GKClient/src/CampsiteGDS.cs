/// <summary>
/// Barbarian camp row (GDS_campsite): level, the action points an attack costs, the defending
/// troops and the common rewards (arrays held as text). CLASS above 0 marks an alliance camp.
/// </summary>
public class CampsiteGDS
{
	public	int		ID	;
	public	int		LEVEL	;
	public	int		ACTION	;
	public	string	TROOPS_SET	;
	public	string	COMMON_REWARDS_CLIENT	;
	public	int		CLASS	;

	public int ActionCost
	{
		get { return ACTION; }
	}

	public bool isAllianceCampsite()
	{
		return CLASS > 0;
	}

	/// <summary>
	/// Troop rows {troop type id, count}.
	/// </summary>
	public int[][] ParseTroops()
	{
		return Utils.ParseCSVInts(TROOPS_SET);
	}

	/// <summary>
	/// Reward rows [reward type, id, count].
	/// </summary>
	public int[][] ParseCommonRewards()
	{
		return Utils.ParseCSVInts(COMMON_REWARDS_CLIENT);
	}
}
