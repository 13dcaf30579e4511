using SELSAVIO.MVC;

/// <summary>
/// A notification that carries only its name.
/// </summary>
public class DefaultNotication : Notification
{
	public DefaultNotication(string name) : base(name)
	{
	}
}
