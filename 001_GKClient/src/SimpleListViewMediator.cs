/// <summary>
/// Mediator whose OnRegister and OnRemove subscribe and unsubscribe a SimpleListView's click and
/// load-more events. The events are forwarded to OnClickListItem and OnLoadMore, which are empty
/// virtual methods for subclasses to override.
/// </summary>
public class SimpleListViewMediator : GKContentMediator {
	public SimpleListViewMediator (string name, SimpleListView listView) : base (name, listView)
	{
	}
	
	public override void OnRegister ()
	{
		base.OnRegister ();
		ListView.OnClickListItem += OnClickListItem;
		ListView.OnLoadMore += OnLoadMore;
	}
	
	public override void OnRemove ()
	{
		base.OnRemove ();
		ListView.OnClickListItem -= OnClickListItem;
		ListView.OnLoadMore -= OnLoadMore;
	}
	
	protected SimpleListView ListView
	{
		get {
			return m_viewComponent as SimpleListView;
		}
	}
	
	protected virtual void OnLoadMore(int numLoadedPages)
	{
		
	}
	
	protected virtual void OnClickListItem(object itemData)
	{
		
	}
}
