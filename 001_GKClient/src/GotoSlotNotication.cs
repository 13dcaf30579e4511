using SELSAVIO.MVC;

/// <summary>
/// Asks the city to go to a slot and open its menu; a negative slot id is ignored.
/// </summary>
public class GotoSlotNotication : Notification
{
	public const string GOTO_SLOT = "goto_slot";

	public int slot;

	public GotoSlotNotication(int slot) : base(GOTO_SLOT)
	{
		this.slot = slot;
	}
}
