/// <summary>
/// Plain data row for one skill level: its prerequisite skills, effect and effect value, and unlock
/// text. Nothing is parsed here.
/// </summary>
public class SkillLevelGDS
{
	public	int		ID	;
	public	int		TYPE	;
	public	string	NAME	;
	public	int		LEVEL	;
	public	int		SKILL_TYPE	;
	public	int		REQ_SKILL1	;
	public	int		REQ_SKILL_LV1	;
	public	int		REQ_SKILL2	;
	public	int		REQ_REQ_SKILL2_LV	;
	public	int		EFFECT_1	;
	public	float	EFFECT_1_VALUE;
	public	string	EFFECTS;
	public	string	UNLOCK	;
}
