/// <summary>
/// Plain data row pairing a CHEST_ID with a CHEST_NUM count.
/// </summary>
public class KingChestGDS
{
	public int		CHEST_ID;
	public int		CHEST_NUM;
}
