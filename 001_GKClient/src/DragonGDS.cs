/// <summary>
/// Dragon level row (GDS_dragon): per dragon type and level, the stage, the experience to the next
/// level, closeness values, free feeds, leadership, the skill the level unlocks and the level's
/// effects (rows of {effect code, value} held as text).
/// </summary>
public class DragonGDS
{
	public	int		ID	;
	public	int		DRAGON_TYPE	;
	public	int		DRAGON_LEVEL	;
	public	int		DRAGON_STAGE	;
	public	int		DRAGON_EXP	;
	public	int		CLOSE_VALUE	;
	public	int		TOUCH_ADD_CLOSE	;
	public	int		DIALOG_ADD_CLOSE	;
	public	int		FOOD_FEED_TIMES	;
	public	int		LEADERSHIP	;
	public	int		LEVEL_UNLOCK_SKILL	;
	public	string	EFFECTS	;

	public void ParseEffects(out float[][] arr)
	{
		if (string.IsNullOrEmpty(EFFECTS) || EFFECTS[0] != '[')
			arr = null;
		else
			arr = JsonUtil.ToObject<float[][]>(Utils.ParseCSVArray(EFFECTS));
	}
}
