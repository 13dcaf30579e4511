using System;
using SELSAVIO.MVC;

/// <summary>
/// Asks the city camera to move to a slot in the given time (2 s by default, as the tutorial's
/// slot moves take); callback runs when the move ends.
/// </summary>
public class MoveSlotNotication : Notification
{
	public const string MOVE_SLOT = "MOVE_SLOT";

	public int slot;
	public float time;
	public Action callback;

	public MoveSlotNotication(int slot, float time = 2f, Action callback = null) : base(MOVE_SLOT)
	{
		this.slot = slot;
		this.time = time;
		this.callback = callback;
	}
}
