/// <summary>
/// Plain data row for one material's type, quality, weight and compose target.
/// </summary>
public class MaterialGDS
{
	public int		MATERIAL_ID;
	public int		MATERIAL_TYPE;
	public int		MATERIAL_QUALITY;
	public int		MATERIAL_WEIGHT;
	public int		COMPOSE_TO_ID;
	
}
