/// <summary>
/// Message category.
/// </summary>
public class MessageCategory
{	
	/// <summary>
	/// NONE is -1, outside the non-negative values of the other categories.
	/// </summary>
	public const int NONE = -1;
	public const int NEWS = 0;
	public const int REPORTS = 1;
	public const int PRIVATE = 2;
	public const int ALLIANCE_TOALL = 7;
}
