/// <summary>
/// Plain data row for one rune level's name, set, buff and power.
/// </summary>
public class RuneGDS
{
	public	int		RUNE_ID	;
	public	int		LEVEL	;
	public	string	NAME	;
	public	string	RUNE_SET	;
	public	string	BUFF	;
	public	int		RUNE_POWER;
}
