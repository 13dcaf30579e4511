using System;
using SELSAVIO.MVC;
using UnityEngine;

/// <summary>
/// Asks the city camera to move to a position in the given time, shifted like a slot when isoffset
/// is set; callback runs when the move ends.
/// </summary>
public class MovePosNotification : Notification
{
	public const string MOVE_POS = "MOVE_POS";

	public Vector3 pos;
	public float time;
	public bool isoffset;
	public Action callback;

	public MovePosNotification(Vector3 pos, float time, bool isoffset, Action callback = null) : base(MOVE_POS)
	{
		this.pos = pos;
		this.time = time;
		this.isoffset = isoffset;
		this.callback = callback;
	}
}
