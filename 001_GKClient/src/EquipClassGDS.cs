/// <summary>
/// Equipment class row (GDS_equip_class): slot, level, name and the forging cost of one kind of
/// equipment. EQUIP_MATERIAL holds the materials as text, rows of {material id, count}.
/// </summary>
public class EquipClassGDS
{
	public	int		EQUIP_CLASS	;
	public	int		EQUIP_TYPE	;
	public	int		EQUIP_LV	;
	public	string	EQUIP_NAME	;
	public	int		EQUIP_TIME	;
	public	int		EQUIP_SLIVER	;
	public	string	EQUIP_MATERIAL	;
	public	int		EQUIP_OUTER	;
	public	string	EQUIP_GROUP	;
	public	int		EQUIP_GROUP_ORDER	;
	public	int		IS_OPEN	;
	public	int		EFFECTIVE_TIME	;

	/// <summary>
	/// No materials gives an empty array.
	/// </summary>
	public void ParseMaterial(out int[][] arr)
	{
		if (string.IsNullOrEmpty(EQUIP_MATERIAL) || EQUIP_MATERIAL[0] != '[')
			arr = new int[0][];
		else
			arr = JsonUtil.ToObject<int[][]>(Utils.ParseCSVArray(EQUIP_MATERIAL));
	}
}
