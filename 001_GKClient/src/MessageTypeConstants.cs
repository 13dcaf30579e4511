/// <summary>
/// Message types of the map tower reports (the two types that MapTowerTemplate shows).
/// </summary>
public class MessageTypeConstants
{
	public const int MAP_TOWER_ATTACKED = MessageContentType.VIEWTOWER_ATTACKED;
	public const int MAP_TOWER_DESTORYED = MessageContentType.VIEWTOWER_DESTROYED;
}
