using System.Collections.Generic;
using SELSAVIO.MVC;

/// <summary>
/// Carries the ids of buildings that can now be upgraded (reach true) or no longer can (false).
/// </summary>
public class CheckBuildingUpgradeNotification : Notification
{
	public const string SHOW_UPGRADE_ICO = "SHOW_UPGRADE_ICO";

	public List<long> buildList;
	public bool reach;

	public CheckBuildingUpgradeNotification(List<long> buildList, bool reach) : base(SHOW_UPGRADE_ICO)
	{
		this.buildList = buildList;
		this.reach = reach;
	}
}
