using SELSAVIO.MVC;

/// <summary>
/// Carries dragon news under the name given: the dragon (with the gold spent on a stage upgrade)
/// or the dragon's gift; the name-only form carries nothing.
/// </summary>
public class DragonUpgradeNotication : Notification
{
	public DragonVO dragon;
	public DragonGiftVO gift;
	public int gold;

	public DragonUpgradeNotication(string notiName) : base(notiName)
	{
	}

	public DragonUpgradeNotication(DragonVO dragon, string notiName) : base(notiName)
	{
		this.dragon = dragon;
	}

	public DragonUpgradeNotication(DragonVO dragon, int gold, string notiName) : base(notiName)
	{
		this.dragon = dragon;
		this.gold = gold;
	}

	public DragonUpgradeNotication(DragonGiftVO gift, string notiName) : base(notiName)
	{
		this.gift = gift;
	}
}
