using GKClient;
using SELSAVIO.MVC;

/// <summary>
/// Carries the changed equipment; a null equip means the whole equipment list changed.
/// </summary>
public class EquipNotication : Notification
{
	public const string PLAYER_EQUIP_CHANGE = "player_equip_change";

	public EquipVO equip;

	public EquipNotication(string notiName, EquipVO equip) : base(notiName)
	{
		this.equip = equip;
	}
}
