using GKClient;
using SELSAVIO.MVC;

/// <summary>
/// A building finished at once; obj is the building.
/// </summary>
public class BuildingInstantNotication : Notification
{
    public BuildingInstantNotication(string name, BuildingVO building) : base(name, building)
    {
    }
}
