/// <summary>
/// Equipment set row (GDS_equip_set): the pieces of one set and the bonuses and power of wearing
/// two, four or six of them. INCLUDE_EQUIP and the buff columns hold arrays as text.
/// </summary>
public class EquipSetGDS
{
	public	int		EQUIP_SET_ID	;
	public	int		EQUIP_SET	;
	public	string	EQUIP_GROUP	;
	public	string	INCLUDE_EQUIP	;
	public	string	EQUIP_SET_BUFF_2	;
	public	string	EQUIP_SET_BUFF_4	;
	public	string	EQUIP_SET_BUFF_6	;
	public	int		EQUIP_SET_POWER_2	;
	public	int		EQUIP_SET_POWER_4	;
	public	int		EQUIP_SET_POWER_6	;

	/// <summary>
	/// The set's equipment ids, for example [[101,102,103,104,105,106]].
	/// </summary>
	public void ParseIncludeEquip(out int[][] arr)
	{
		arr = Utils.ParseCSVInts(INCLUDE_EQUIP);
	}

	/// <summary>
	/// Bonus rows {effect code, value} of two pieces worn; no bonus gives an empty array.
	/// </summary>
	public void ParseSetBuff2(out float[][] arr)
	{
		arr = Utils.ParseCSVFloats(EQUIP_SET_BUFF_2);
	}

	public void ParseSetBuff4(out float[][] arr)
	{
		arr = Utils.ParseCSVFloats(EQUIP_SET_BUFF_4);
	}

	public void ParseSetBuff6(out float[][] arr)
	{
		arr = Utils.ParseCSVFloats(EQUIP_SET_BUFF_6);
	}
}
