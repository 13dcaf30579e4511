/// <summary>
/// Field building row (GDS_field_building): the effect that a building on the map (the throne and
/// its towers) grants and how far it sees.
/// </summary>
public class FieldBuildingGDS
{
	public	int		FIELD_BUILDING_ID	;
	public	int		EFFECT_1	;
	public	int		EFFECT_1_VALUE	;
	public	int		BUILDING_VIEW	;
}
