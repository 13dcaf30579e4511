/// <summary>
/// Message category of private mail, as MessageCategoryConstants numbers it.
/// </summary>
public class MessageContentVO_Category
{
	public const int PRIVATE = 2;
}
