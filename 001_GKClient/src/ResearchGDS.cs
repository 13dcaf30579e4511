/// <summary>
/// Research definition row with its maximum level; no parsing.
/// </summary>
public class ResearchGDS
{
	public int		ID;
	public int		TYPE;	
	public string	NAME;	
	public int		MAX_LEVEL;
}
