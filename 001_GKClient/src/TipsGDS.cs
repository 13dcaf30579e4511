/// <summary>
/// Plain data row pairing a tip ID with its message text.
/// </summary>
public class TipsGDS
{
	public int 		ID	;
	public string	Msg		;
}
