using SELSAVIO.MVC;

/// <summary>
/// Carries the slot whose building shows the upgrade effect.
/// </summary>
public class BuildingUpgradeEffectNotication : Notification
{
	public const string NAME = "BuildingUpgradeEffectNotication";

	public Slot Slot;

	public BuildingUpgradeEffectNotication(Slot slot) : base(NAME)
	{
		this.Slot = slot;
	}
}
