/// <summary>
/// Message categories (MessageContentVO.category) under the names the message views use: the
/// system's reports (1), mail (2) and alliance mail (7), as MessageCategory numbers them.
/// </summary>
public class MessageCategoryConstants
{
	public const int SYSTEM = MessageCategory.REPORTS;
	public const int EMAIL = MessageCategory.PRIVATE;
	public const int ALLIANCE = MessageCategory.ALLIANCE_TOALL;
}
