/*
 * Holds one rally slot for display: the member, slot strings, a STATUS_ code that is 0 when unset,
 * and the side.
 */
using UnityEngine;
public class AllianceWaryRallyItemVO : GKViewVO
{
	public const int STATUS_JOINED = 1;
	public const int STATUS_UNLOCKED = 2;
	public const int STATUS_LOCKED = 3;
	public const int STATUS_CLOSED = 4;
	public GKServer.RallyMemberVO member;
	public string[] slot;
	public int status = 0;
	public bool isAttack = false;
}
