/// <summary>
/// Message types of the map tower reports (the two types that MapTowerTemplate shows).
/// </summary>
public class MessageTypeConstants
{
	public const int MAP_TOWER_ATTACKED = (int)Templates.REPORT_TOWER;
	public const int MAP_TOWER_DESTORYED = (int)Templates.REPORT_CAP_TOWER;
}
