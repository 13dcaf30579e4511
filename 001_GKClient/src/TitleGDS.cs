/// <summary>
/// Plain data row for one title's name, icon, buff and class.
/// </summary>
public class TitleGDS
{
	public	int		ID	;
	public	string	NAME	;
	public	string	ICON_NAME	;
	public	int		BUFF	;
	public int      CLASS   ;
}
