
/// <summary>
/// Data row holding a filter entry's ID and its STR_CONTENT text.
/// </summary>
public class WordFilterGDS : GKClientVO
{
	public int		ID;
	public string	STR_CONTENT;
}
