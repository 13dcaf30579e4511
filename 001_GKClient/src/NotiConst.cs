/// <summary>
/// Names of notifications, as sent.
/// </summary>
public class NotiConst
{
	public const string PLAYER_STATUS_CHANGE = "player_status_change";
}
