/// <summary>
/// Message categories (MessageContentVO.category): 1 system, 2 mail, 7 alliance mail.
/// </summary>
public class MessageCategoryConstants
{
	public const int SYSTEM = 1;
	public const int EMAIL = 2;
	public const int ALLIANCE = 7;
}
