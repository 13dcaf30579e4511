/// <summary>
/// Monster constants.
/// </summary>
public class MonsterConstants
{	
	//type
	public const int COMMON_MONSTER = 1;
	/// <summary>
	/// Type codes start at 1.
	/// </summary>
	public const int TOWER_MONSTER = 2;
	public const int MERCHANT = 3;
	public const int MERCHANT_STATION = 4;
}
