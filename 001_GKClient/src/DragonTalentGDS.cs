/// <summary>
/// Dragon talent row (GDS_dragon_talent): a talent and the seconds before it can be used again.
/// </summary>
public class DragonTalentGDS
{
	public	int		DRAGON_TALENT_ID	;
	public	int		USE_COOL_DOWN	;
}
