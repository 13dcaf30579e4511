using GKServer;
using SELSAVIO.MVC;

/// <summary>
/// Carries the changed buff; a null item means every player buff is to be applied again.
/// </summary>
public class BuffNotication : Notification
{
	public const string BUFF_ITEM_CHANGE = "buff_item_change";

	public ApiBuffVO item;

	public BuffNotication(string notiName, ApiBuffVO item) : base(notiName)
	{
		this.item = item;
	}
}
