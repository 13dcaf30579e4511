using SELSAVIO.MVC;

/// <summary>
/// The wheel game's new chip balance.
/// </summary>
public class ChipBalanceNotification : Notification
{
    public int chip_balance;

    public ChipBalanceNotification(string name, int chip_balance) : base(name)
    {
        this.chip_balance = chip_balance;
    }
}
