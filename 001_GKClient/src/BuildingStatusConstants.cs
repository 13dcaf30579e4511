/// <summary>
/// States of a building as the server sends them: DESTROY for a building being torn down.
/// </summary>
public class BuildingStatusConstants
{
	public const int DESTROY = 3;
}
