/// <summary>
/// Plain data row for one wishing tree level's XP threshold, free count and wish amounts.
/// </summary>
public class WishingTreeGDS
{
	public int		LEVEL;
	public int		XP_REQUIRED;
	public int		FREE;
	public int		WISH_FOOD;
	public int		WISH_WOOD;
	public int		WISH_STONE;
	public int		WISH_ORE;
	public int		WISH_SILVER;
}
