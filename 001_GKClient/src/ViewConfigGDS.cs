/// <summary>
/// Plain data row for one view configuration entry with its owner, view, ending and strength
/// values.
/// </summary>
public class ViewConfigGDS
{
	public int		ID;
	public string	TYPE;
	public int		LEVEL;
	public string	NAME;
	public int		OWNER_TYPE;
	public string	OWNER_ID;
	public int		VIEW;
	public int		ENDING;
	public int		STRENGTH;
}
