/// <summary>
/// Data row linking a named amount to a gold value, with string constants for Wood, Food, Stone,
/// Ore, Silver, Gold and Time.
/// </summary>
public class TimeResGoldGDS : GKClientVO
{
	public const string WOOD	= "Wood";
	public const string FOOD	= "Food";
	public const string STONE	= "Stone";
	public const string ORE 	= "Ore";
	public const string SILVER	= "Silver";
	public const string GOLD	= "Gold";
	public const string TIME	= "Time";

	public int		ID;
	public string	NAME;
	public int		COUNT;
	public float	BEGOLD;
}
