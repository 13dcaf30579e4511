/// <summary>
/// Buff row (GDS_buffs): the buff's sub type (BuffSubTypeConstants), how long it lasts and up to
/// five effects with their values.
/// </summary>
public class BuffGDS : GKClientVO
{
	public	int		ID	;
	public	int		SUBTYPE	;
	public	int		LIFETIME	;
	public	int		EFFECT_1	;
	public	int		EFFECT_1_VALUE	;
	public	int		EFFECT_2	;
	public	int		EFFECT_2_VALUE	;
	public	int		EFFECT_3	;
	public	int		EFFECT_3_VALUE	;
	public	int		EFFECT_4	;
	public	int		EFFECT_4_VALUE	;
	public	int		EFFECT_5	;
	public	int		EFFECT_5_VALUE	;
}
