using SELSAVIO.MVC;

/// <summary>
/// A dragon's or a dragon gift's change; gold is what a stage upgrade costs.
/// </summary>
public class DragonUpgradeNotication : Notification
{
    public DragonVO dragon;
    public DragonGiftVO gift;
    public int gold;

    public DragonUpgradeNotication(string name) : base(name)
    {
    }

    public DragonUpgradeNotication(DragonVO dragon, string name) : base(name)
    {
        this.dragon = dragon;
    }

    public DragonUpgradeNotication(DragonGiftVO gift, string name) : base(name)
    {
        this.gift = gift;
    }

    public DragonUpgradeNotication(DragonVO dragon, int gold, string name) : base(name)
    {
        this.dragon = dragon;
        this.gold = gold;
    }
}
