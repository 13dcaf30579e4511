using SELSAVIO.MVC;

/// <summary>
/// Carries the player's new chip balance for the wheel game.
/// </summary>
public class ChipBalanceNotification : Notification
{
	public const string UPDATE_CHIP_BALANCE = "update_chip_balance";

	public int chip_balance;

	public ChipBalanceNotification(string notiName, int chip_balance) : base(notiName)
	{
		this.chip_balance = chip_balance;
	}
}
