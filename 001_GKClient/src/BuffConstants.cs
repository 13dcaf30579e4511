/// <summary>
/// Status of a player's buff (BuffVO.status): 1 while it is in effect.
/// </summary>
public class BuffConstants
{
	public const int IN_EFFECT = 1;
}
