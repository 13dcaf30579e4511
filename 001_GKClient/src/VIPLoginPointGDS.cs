/// <summary>
/// Plain data row mapping a CWLOGIN to CWLOGIN_END range to a REWARD value.
/// </summary>
public class VIPLoginPointGDS
{
	public int	CWLOGIN;
	public int	CWLOGIN_END;
	public int	REWARD;
}
