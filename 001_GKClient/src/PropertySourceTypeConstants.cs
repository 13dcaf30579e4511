/// <summary>
/// The level that a buff's effects are stored under in PropertyProxy; a buff has one level.
/// </summary>
public class PropertySourceTypeConstants
{
	public const int UNIT = 1;
}
