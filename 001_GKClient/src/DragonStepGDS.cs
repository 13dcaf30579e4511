/// <summary>
/// Dragon stage step row (GDS_dragon_stage): per dragon type, stage and step, the time and item
/// that advancing costs, leadership, the talent it unlocks and its effects. COST_ITEM and EFFECTS
/// hold arrays as text.
/// </summary>
public class DragonStepGDS
{
	public	int		ID	;
	public	int		DRAGON_TYPE	;
	public	int		STAGE	;
	public	int		STEP	;
	public	int		COST_TIME	;
	public	string	COST_ITEM	;
	public	int		LEADERSHIP	;
	public	int		UNLOCK_TALENT	;
	public	string	EFFECTS	;

	/// <summary>
	/// Item rows {item id, count}; no cost gives null.
	/// </summary>
	public void ParseCostItem(out int[][] arr)
	{
		if (string.IsNullOrEmpty(COST_ITEM) || COST_ITEM[0] != '[')
			arr = null;
		else
			arr = JsonUtil.ToObject<int[][]>(Utils.ParseCSVArray(COST_ITEM));
	}

	/// <summary>
	/// Effect rows {effect code, value}; none gives null.
	/// </summary>
	public void ParseEffects(out float[][] arr)
	{
		if (string.IsNullOrEmpty(EFFECTS) || EFFECTS[0] != '[')
			arr = null;
		else
			arr = JsonUtil.ToObject<float[][]>(Utils.ParseCSVArray(EFFECTS));
	}
}
