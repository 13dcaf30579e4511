using GKClient;
using SELSAVIO.MVC;

/// <summary>
/// Asks the map to focus a march line. Sent from the worker bar with the march's worker; the map
/// finds the line by the worker when marchLine is null.
/// </summary>
public class ClickMarchLineNotication : Notification
{
	public const string CLICK_MARCHLINE = "click_marchline_notification";

	public MarchLine marchLine;
	public Worker worker;

	public ClickMarchLineNotication(Worker worker) : base(CLICK_MARCHLINE)
	{
		this.worker = worker;
	}
}
