/*
 * Shows a scout-report message as a header row followed by one 196-unit row per content item.
 * Awake wires the list view callbacks, and Show stores the contents and reloads. Row 0 is always
 * the header, so content item i appears at row i + 1.
 */
using System.Collections.Generic;
using GKClient;

public class BeScoutTemplate : BaseMessageContentTemplate
{

	public GKListView listView;
	public MessageHeadItem headItemTemplate;
	public BeScoutListItem itemTemplate;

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

		// The header gets the summary's background and the first content item, or null when there
		// is none.
		if (index == 0)
		{
			item = listView.DequeueReusableItem(MessageHeadItem.TypeName) as MessageHeadItem;
			if (item == null)
			{
				item = listView.CreateNewItem(headItemTemplate) as MessageHeadItem;
			}
			(item as MessageHeadItem).SetData(this.message.headbg, (contents != null && contents.Count > 0) ? contents[0] : null);
		}
		else
		{
			// Row index minus one picks the content, so row 1 shows contents[0].
			item = listView.DequeueReusableItem(BeScoutListItem.TypeName) as BeScoutListItem;
			if (item == null)
			{
				item = listView.CreateNewItem(itemTemplate) as BeScoutListItem;
			}
			(item as BeScoutListItem).SetData (contents [index - 1] as BeScoutContent);
		}
        
        return item;
    }

    /// <summary>
    /// There is always at least one row, so the header still shows when contents is null; 5 items
    /// give 6 rows.
    /// </summary>
    int GetTotal(GKListView listView)
	{
		//header 也当成一个item
		return contents == null ? 1 : contents.Count + 1;
	}

    float GetHeight(GKListView listView, int index)
	{
		if(index==0)
			return MessageHeadItem.height;
		
		return 196;
	}



}
