/// <summary>
/// Building types that group effects: the walls hold the military effects (traps, city
/// defence).
/// </summary>
public class BuildingCategoryConstants
{
	public const int MILITARY = 2;
}
