using GKClient;
using SELSAVIO.MVC;

/// <summary>
/// Carries the building whose construction was finished at once.
/// </summary>
public class BuildingInstantNotication : Notification
{
	public const string BUILDING_INSTANT_FINISH = "BUILDING_INSTANT_FINISH";

	public BuildingVO building;

	public BuildingInstantNotication(string notiName, BuildingVO building) : base(notiName)
	{
		this.building = building;
	}
}
