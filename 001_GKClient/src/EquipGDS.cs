/// <summary>
/// Equipment row (GDS_equip): one quality of an equipment class, its buffs, the rewards of
/// breaking it down, its set and its gem holes. EQUIP_BUFF and EQUIP_DECOMPOSE_REWARD hold arrays
/// as text.
/// </summary>
public class EquipGDS
{
	public	int		EQUIP_ID	;
	public	int		EQUIP_CLASS	;
	public	int		EQUIP_QUALITY	;
	public	string	ICON_NAME	;
	public	string	ICON_BG	;
	public	string	EQUIP_BUFF	;
	public	string	REWARD_TYPE	;
	public	string	EQUIP_DECOMPOSE_REWARD	;
	public	int		REWARD_POWER	;
	public	int		EQUIP_SET_ID	;
	public	int		HOLE_1	;
	public	int		HOLE_2	;
	public	int		HOLE_3	;
	public	int		HOLE_4	;

	/// <summary>
	/// Buff rows {effect code, value}; no buff gives an empty array.
	/// </summary>
	public void ParseMaterialBuff(out float[][] arr)
	{
		if (string.IsNullOrEmpty(EQUIP_BUFF) || EQUIP_BUFF[0] != '[')
			arr = new float[0][];
		else
			arr = JsonUtil.ToObject<float[][]>(Utils.ParseCSVArray(EQUIP_BUFF));
	}

	/// <summary>
	/// Reward rows [reward type, id, count] of breaking the equipment down; none gives an empty
	/// array.
	/// </summary>
	public void ParseDecompose(out int[][] arr)
	{
		if (string.IsNullOrEmpty(EQUIP_DECOMPOSE_REWARD) || EQUIP_DECOMPOSE_REWARD[0] != '[')
			arr = new int[0][];
		else
			arr = JsonUtil.ToObject<int[][]>(Utils.ParseCSVArray(EQUIP_DECOMPOSE_REWARD));
	}
}
