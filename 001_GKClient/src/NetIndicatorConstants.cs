/// <summary>
/// String keys under which NetIndicatorManager stores indicators, each equal to its own name.
/// NetIndicator compares FULL_SCREEN literally to toggle its own object, and getMutexName maps
/// certain command numbers to FULL_SCREEN and ALLIANCE_STORE_HISTORY.
/// </summary>
public class NetIndicatorConstants
{
	public const string ALLIANCE_STORE_HISTORY = "ALLIANCE_STORE_HISTORY";
	public const string FULL_SCREEN = "FULL_SCREEN";
	public const string IAPVIEW_INDICATOR = "IAPVIEW_INDICATOR";
	public const string IAPRANDOMVIEW_INDICATOR = "IAPRANDOMVIEW_INDICATOR";
	public const string WEEKMONTHCARD_INDICATOR = "WEEKMONTHCARD_INDICATOR";
	public const string SMALLGAME_INDICATOR = "SMALLGAME_INDICATOR";
	public const string ACCOUNTBIND_INDICATOR = "ACCOUNTBIND_INDICATOR";
	public const string ACCOUNTSWITCH_INDICATOR = "ACCOUNTSWITCH_INDICATOR";
	public const string FIND_GPSLIST_INDICATOR = "FIND_GPSLIST_INDICATOR";
	public const string MAPTOWER_INDICATOR = "MAPTOWER_INDICATOR";
	public const string ALLIANCE_WAR_HISTORY = "ALLIANCE_WAR_HISTORY";
	public const string DAILYIAP_INDICATOR = "DAILYIAP_INDICATOR";
	public const string GLOWTHFUND_INDICATOR = "GLOWTHFUND_INDICATOR";
	public const string DRAGON_INDICATOR = "DRAGON_INDICATOR";
	public NetIndicatorConstants ()
	{
	}
}
