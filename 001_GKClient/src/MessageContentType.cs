/// <summary>
/// Message content type.
/// </summary>
public class MessageContentType
{
	/// <summary>
	/// Values are not contiguous: none here is 9, 10, 11 or 19, so they can't serve as a gap-free
	/// zero-based array index.
	/// </summary>
	public const int SYSTEM = 0;
	public const int GATHERING = 1;
	public const int MONSTER = 2;
	public const int BESCOUT= 3;
	public const int SCOUT = 4;
	public const int RESIDE = 5;
	public const int PRIVATE = 6;
	public const int PVP_REPORT = 7;
	public const int ALLIANCE_REPORT = 8;
	/// <summary>
	/// ALLIANCE_TOALL is 12 here but 7 in MessageCategory, so the two constants of that name are
	/// not interchangeable.
	/// </summary>
	public const int ALLIANCE_TOALL = 12;
	public const int ALLIANCE_RALLY_JOIN_MISSED = 13;
	public const int TRANSPORT = 14;
	public const int RALLY_DISMISSED = 15;
	public const int VIEWTOWER_ATTACKED	= 16;
	public const int VIEWTOWER_DESTROYED= 17;
	public const int SYSTEM_SECRET_GIFT = 18;
	public const int REPORT_TROOPS_RETURN_FOR_THRONE_CAPACITY = 20;
	public const int REPORT_HEALING = 21;
	public const int REPORT_ALLIANCE_BUILDING_UNLOCKED = 22;
	public const int REPORT_ALLIANCE_BUILDING_DESTROYED = 23;
	public const int MERCHANT_STATION_INCOME = 24;
	public const int REPORT_ALLIANCE_APPOINT = 25;
	public const int PVE_REPORT = 26;
}
