using SELSAVIO.MVC;

/// <summary>
/// Carries the city state that the watch tower glow shows.
/// </summary>
public class CityStateNotification : Notification
{
	public const string SHOW_WATCH_TOWER_GLOW = "show_watch_tower_glow";
	public const string HIDE_WATCH_TOWER_GLOW = "hide_watch_tower_glow";

	public CityStatesConstants cityState;

	public CityStateNotification(string notiName, CityStatesConstants cityState) : base(notiName)
	{
		this.cityState = cityState;
	}
}
