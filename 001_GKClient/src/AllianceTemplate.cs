/*
 * Lists alliance messages as 196-unit rows, one per content item, each with view, accept and
 * reject actions. Awake wires the list view callbacks, and Show stores the summary's contents and
 * reloads. Accept and reject go through the alliance proxy. In the proxy's callback, the returned
 * status is written as the reward time, both through the message proxy and onto the first held
 * item, and then the list reloads.
 */
using System.Collections.Generic;
using GKClient;

public class AllianceTemplate : BaseMessageContentTemplate
{
	public GKListView listView;

	public AllianceListItem itemTemplate;

    private List<MessageContentVO> contents;

	public void Awake()
	{
		listView.itemForRowAtIndexPath = GetItems;
		listView.numOfRows = GetTotal;
		listView.heightForRowAtIndexPath = GetHeight;
	}
	
	public override void Show(MessageSummaryVO message)
	{
		base.Show(message);
		SetTitle (message.summaryTitle);
		contents = message.contentList;
		
		listView.ReloadData();
	}
	
	IListItem GetItems(GKListView listView, int index)
	{
		IListItem item = null;

		item = listView.DequeueReusableItem(AllianceListItem.TypeName) as AllianceListItem;
		// Row handlers are attached only when a row is created, so a reused row keeps a single
		// subscription for each action.
		if (item == null)
		{
			item = listView.CreateNewItem(itemTemplate) as AllianceListItem;
            (item as AllianceListItem).OnViewHandler += OnViewHandler;
			(item as AllianceListItem).OnRejectHandler += OnRejectHandler;
			(item as AllianceListItem).OnAcceptHandler += OnAcceptHandler;
		}

        (item as AllianceListItem).SetData(contents[index] as AllianceContent);

		return item;
	}

    void OnViewHandler(AllianceContent alliance)
    {
        var data = new Dictionary<string, object>();
        data.Add("id", alliance.allianceId);
        data.Add("from", 0);
        // Opens the alliance dialog, passing the alliance id and a from value of 0.
        GKFrameManager.Instance.Show("alliance_dialog", "alliance_dialog", data, "popbigwindow");
    }

	void OnRejectHandler(AllianceContent alliance)
	{
		// The status given to the callback is stored twice: in the message proxy under this
		// message's id, and on contents[0] so the reload shows it.
		AllianceProxy.Instance.RejectInvite(alliance, (int status) => {
			MessageProxy.Instance.UpdateMessageRewardStatus(alliance.id, status);
			this.contents[0].reward_time = status;
			listView.ReloadData();
		});
	}

	void OnAcceptHandler(AllianceContent alliance)
	{
		AllianceProxy.Instance.AcceptInvite(alliance, (int status) => {
			MessageProxy.Instance.UpdateMessageRewardStatus(alliance.id, status);
			this.contents[0].reward_time = status;
			listView.ReloadData();
		});
	}
	
	int GetTotal(GKListView listView)
	{
		// Null contents gives zero rows, so GetItems is never called for any index.
		return contents == null ? 0 : contents.Count;
	}

	float GetHeight(GKListView listView, int index)
	{
		return 196;
	}

}
