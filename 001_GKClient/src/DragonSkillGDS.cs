/// <summary>
/// Dragon skill row (GDS_dragon_skill): one star of a dragon type's skill, the skill stones it
/// needs and its effect, both held as text rows.
/// </summary>
public class DragonSkillGDS
{
	public	int		ID	;
	public	int		DRAGON_TYPE	;
	public	int		DRAGON_SKILL_ID	;
	public	int		DRAGON_SKILL_STAR	;
	public	string	NEED_SKILL_STONE	;
	public	string	SKILL_EFFECT	;

	/// <summary>
	/// Item rows {item id, count}; none gives an empty array.
	/// </summary>
	public void ParseNeedSkillStone(out int[][] arr)
	{
		arr = Utils.ParseCSVInts(NEED_SKILL_STONE);
	}

	/// <summary>
	/// Effect rows {effect code, value}; none gives an empty array.
	/// </summary>
	public void ParseSkillEffect(out int[][] arr)
	{
		arr = Utils.ParseCSVInts(SKILL_EFFECT);
	}
}
