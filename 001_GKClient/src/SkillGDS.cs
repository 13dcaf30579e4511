/// <summary>
/// Plain data row giving a skill's ID, type, name and maximum level.
/// </summary>
public class SkillGDS
{
	public	int		ID	;
	public	int		TYPE	;
	public	string	NAME	;
	public	int		MAX_LEVEL;
}
