/// <summary>
/// Building type row (GDS_buildings): the type id, its name (TYPE, lower-cased in text keys),
/// where it stands, how many may be built, its highest level and its place in the build list.
/// </summary>
public class BuildingGDS
{
	public	int		ID	;
	public	string	TYPE	;
	public	int		LOCATION	;
	public	int		MAX_AMOUNT	;
	public	int		MAX_LEVEL	;
	public	int		ORDER	;
}
