/*
 * Shows monster messages as a header row followed by one row per item. Each item's hasDisappear
 * flag chooses between two row templates and two heights. Awake wires the list view callbacks.
 * Show sets a localized title, stores the contents and reloads.
 */
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using GKClient;

public class MonsterTemplate : BaseMessageContentTemplate
{

	public GKListView listView;
	public MessageHeadItem headItemTemplate;
	public MonsterListItem itemTemplate;
	/// <summary>
	/// Template for items whose monster has disappeared.
	/// </summary>
	public NoMonsterListItem noMonsterTemplate;

	List<MessageContentVO> contents;


	public void Awake()
	{

		listView.itemForRowAtIndexPath = GetItems;
		listView.numOfRows = GetTotal;
		listView.heightForRowAtIndexPath = GetHeight;

	}
	
	public override void Show(MessageSummaryVO message)
	{
		base.Show(message);
		SetTitle(I18n.T("dialogs.message.monster.title"));
		contents = message.contentList;
		
		listView.ReloadData();
	}
	
	IListItem GetItems(GKListView listView, int index)
	{
		
		IListItem item = null;
		
		if (index == 0)
		{
			item = listView.DequeueReusableItem(MessageHeadItem.TypeName) as MessageHeadItem;
			if (item == null)
			{
				item = listView.CreateNewItem(headItemTemplate) as MessageHeadItem;
			}
			(item as MessageHeadItem).SetData(this.message.headbg, null);
		}
		else
		{
			// The content is read as MonsterContent and its hasDisappear flag picks the template.
			// GetHeight tests the same flag, so row type and height always agree.
			MonsterContent mc = contents[index - 1] as MonsterContent;
			if (mc.hasDisappear)
			{
				item = listView.DequeueReusableItem(NoMonsterListItem.TypeName) as NoMonsterListItem;
				if (item == null)
				{
					item = listView.CreateNewItem(noMonsterTemplate) as NoMonsterListItem;
				}
				(item as NoMonsterListItem).SetData(mc);
			}
			else
			{
				item = listView.DequeueReusableItem(MonsterListItem.TypeName) as MonsterListItem;
				if (item == null)
				{
					item = listView.CreateNewItem(itemTemplate) as MonsterListItem;
				}
				(item as MonsterListItem).SetData(mc);
			}
		}
		
		return item;
	}

	/// <summary>
	/// Null contents still gives one row, the header.
	/// </summary>
	int GetTotal(GKListView listView)
	{
		//header 也当成一个item
		return contents == null ? 1 : contents.Count + 1;
	}

	float GetHeight(GKListView listView, int index)
	{
		if (index == 0)
			return MessageHeadItem.height;
		
		// Example: a disappeared-monster row is 200 units high and any other item row is 830.
		MonsterContent mc = contents[index - 1] as MonsterContent;
		if (mc.hasDisappear)
		{
			return 200f;
		}
		
		return 830f;
	}

}
