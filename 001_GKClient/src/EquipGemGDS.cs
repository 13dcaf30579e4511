/// <summary>
/// Gem row (GDS_equip_gem): one level of a gem, its class, shape, power and buffs, and the gem
/// that two of it combine into. The levels 1 to 6 of one gem have consecutive ids, so GEM_ID less
/// GEM_LEVEL names the gem whatever its level.
/// </summary>
public class EquipGemGDS
{
	public	int		GEM_ID	;
	public	int		GEM_CLASS	;
	public	string	GEM_CLASS_NAME	;
	public	int		GEM_LEVEL	;
	public	int		SHAPE	;
	public	string	GEM_BUFF	;
	public	int		GEM_POWER	;
	public	int		COMPOSE_TO_ID	;

	public int GemType
	{
		get { return GEM_ID - GEM_LEVEL; }
	}

	/// <summary>
	/// Buff rows {effect code, value}; no buff gives an empty array.
	/// </summary>
	public void ParseGemBuff(out float[][] arr)
	{
		if (string.IsNullOrEmpty(GEM_BUFF) || GEM_BUFF[0] != '[')
			arr = new float[0][];
		else
			arr = JsonUtil.ToObject<float[][]>(Utils.ParseCSVArray(GEM_BUFF));
	}
}
