/// <summary>
/// Plain data row pairing a LEVEL with a FOOD amount.
/// </summary>
public class ScoutCostGDS
{
	public int 		LEVEL;
	public int 		FOOD;
}
