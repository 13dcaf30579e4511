/// <summary>
/// States of a building as the server sends them: DESTROY for a building removed from its slot.
/// </summary>
public class BuildingStatusConstants
{
	public const int DESTROY = -1;
}
