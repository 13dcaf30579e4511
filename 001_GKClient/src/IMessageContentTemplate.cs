using GKClient;

/// <summary>
/// A page of the mail window that shows one message summary (news, reports, chat...).
/// </summary>
public interface IMessageContentTemplate
{
	void Show(MessageSummaryVO message);
}
