/*
 * Holds one alliance war history row, including preformatted attacker and defender text.
 */
using UnityEngine;
public class AlianceWarHistoryItemVO : GKViewVO
{
	public long his_id;
	public int war_type;
	public string attacker;
	public string defender;
	public int time;
}
