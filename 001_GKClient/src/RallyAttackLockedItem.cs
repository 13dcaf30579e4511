/*
 * Holds two checkbox toggles with their label texts, a rally war item and an unlock-response
 * callback.
 */
using GKServer;
using System;

public class RallyAttackLockedItem
{
	public string checkbox1Label;
	public string checkbox2Label;
	public UIToggle checkbox1;
	public UIToggle checkbox2;
	public AllianceWarItemVO rallyVO;
	public Action<WarRallUnlockSlotResponseVO> callback;
}
