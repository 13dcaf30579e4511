using SELSAVIO.MVC;

/// <summary>
/// Carries an alliance's new description under its own class name.
/// </summary>
public class AllianceDescNotification : Notification
{
	public const string NAME = "AllianceDescNotification";

	public long alliance_id;
	public string desc;

	public AllianceDescNotification(long alliance_id, string desc) : base(NAME)
	{
		this.alliance_id = alliance_id;
		this.desc = desc;
	}
}
