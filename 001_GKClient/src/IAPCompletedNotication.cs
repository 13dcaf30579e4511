using SELSAVIO.MVC;

/// <summary>
/// Carries the purchase that was completed.
/// </summary>
public class IAPCompletedNotication : Notification
{
	public const string PURCHASE_COMPLETE = "PURCHASE_COMPLETE";

	public IapGDS iapGDS;

	public IAPCompletedNotication(IapGDS iapGDS) : base(PURCHASE_COMPLETE)
	{
		this.iapGDS = iapGDS;
	}
}
