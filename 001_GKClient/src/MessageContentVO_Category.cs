/// <summary>
/// Message category of private mail, as MessageCategory numbers it.
/// </summary>
public class MessageContentVO_Category
{
	public const int PRIVATE = MessageCategory.PRIVATE;
}
