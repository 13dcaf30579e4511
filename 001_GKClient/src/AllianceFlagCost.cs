/// <summary>
/// Alliance flag cost row (GDS_alliance_flag_cost): the gold and alliance loyalty that the flag of
/// a given number costs.
/// </summary>
public class AllianceFlagCost
{
	public	int		ALLIANCE_FLAG_NUM	;
	public	int		COST_GOLD	;
	public	int		COST_ALLIANCE_LOYALTY	;
}
