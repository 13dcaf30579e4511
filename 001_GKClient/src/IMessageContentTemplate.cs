/// <summary>
/// What the message templates are (BaseMessageContentTemplate and the report, mail and chat
/// templates built on it), shown in the message list's content.
/// </summary>
public interface IMessageContentTemplate
{
}
