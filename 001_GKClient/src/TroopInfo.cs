/*
 * Pages through a list of troops. Each step updates the avatar group, the stats page, the window
 * title, the list focus and a row of page dots. Navigation comes from dragging the list, from the
 * left and right buttons, or from tapping a dot. The buttons are hidden while a move is under way
 * and shown again when it ends, with the left one hidden on the first troop and the right one on
 * the last.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;

/// <summary>
/// Troop info.
/// </summary>
[ContentID("troopinfo"),
	                        SELSAVIO.MVC.Register(typeof(TroopInfoMediator)),
	                        RequireComponent(typeof(__RegisterMediator))]
public class TroopInfo : GKContent
{
	public GKListView listView;
	public TroopInfoItem itemTemplate;
	public TroopGroup group;
	public TroopInfoPage troopInfo;
	public UIButton		 btnLeft;
	public UIButton		 btnRight;
	public UISprite[]	 points;

	/// <summary>
	/// Index into troops. UpdateData reads troops[currentIndex], so it must lie between 0 and
	/// troops.Count - 1.
	/// </summary>
	private int					   currentIndex;
	private List<GKClient.TroopVO> troops = new List<GKClient.TroopVO>();

	public void Awake()
	{
		listView.itemForRowAtIndexPath		= GetItems;
		listView.numOfRows 					= GetTotal;
		listView.onListViewDragBegin		= HandleOnDragBegin;
		listView.onListViewDragFinished		= HandleOnFinished;
		listView.onMoveFinished             = OnFinished;
	}

	public void SetData(List<GKClient.TroopVO> troops, int curretIndex)
	{
		this.troops		= troops;
		currentIndex	= curretIndex;
		listView.ReloadData();
		// SetData calls UpdateData after ReloadData, which sets the group and page again for
		// currentIndex.
		UpdateData(true);
		ShowMask();
	}

	/// <summary>
	/// instant goes to listView.Focus. SetData passes true to jump straight to the troop, while
	/// navigation passes false for a 0.5-second move.
	/// </summary>
	private void UpdateData(bool instant = false)
	{
		GKClient.TroopVO vo = troops[currentIndex];
		group.SetData(vo);
		troopInfo.SetData(vo);
		window.head.title = vo.name;
		listView.Focus(currentIndex, 0.5f, instant);
		UpdateLight ();
	}

	private void UpdateLight()
	{
		// Only the dot whose index equals currentIndex is lit. If there are fewer dots than
		// troops, no dot is lit for the later troops.
		for(int i = 0; i < points.Length; i++)
		{
			if(currentIndex == i)
			{
				points[i].spriteName = "common_lighton";
			}
			else
			{
				points[i].spriteName = "common_lightoff";
			}
		}
	}

	/// <summary>
	/// Reuses a dequeued TroopInfoItem or creates one from the template. Building a row also pushes
	/// that row's troop into the group and page.
	/// </summary>
	private IListItem GetItems(GKListView listView, int index)
	{
		TroopInfoItem item	= listView.DequeueReusableItem(TroopInfoItem.TypeName) as TroopInfoItem;

		if(item == null)
		{
			item	  = listView.CreateNewItem(itemTemplate) as TroopInfoItem;
			item.Visible = true;
		}
		item.ItemIndex		  = index;
		group.SetData(troops[index]);
		troopInfo.SetData(troops[index]);
		return item;
	}
	private int GetTotal(GKListView listView)
	{
		return troops.Count;
	}

	private void HandleOnDragBegin()
	{
		HideMask();
	}
	private void HandleOnFinished()
	{
		// After a drag, the focused item becomes the current troop.
		currentIndex = listView.FocusedItemIndex;
		UpdateData(false);
		ShowMask();
	}

	public void OnLeft()
	{
		// Example: at index 0, a left tap gives -1, which is clamped back to 0, and UpdateData
		// still runs.
		currentIndex--;
		if (currentIndex < 0) 
		{
			currentIndex = 0;
		}
		UpdateData(false);
		HideMask();

	}
	public void OnRight()
	{
		// Example: with 3 troops at index 2, a right tap gives 3, which is clamped to 2.
		currentIndex++;
		if (currentIndex > troops.Count - 1) 
		{
			currentIndex = troops.Count - 1;
		}
		UpdateData(false);
		HideMask();
	}
	/// <summary>
	/// Called when the list finishes moving, so the buttons hidden by OnLeft or OnRight come back.
	/// </summary>
	private void OnFinished()
	{
		ShowMask();
	}
	private void ShowButton()
	{
		// With a single troop, both buttons are hidden.
		btnLeft.gameObject.SetActive(currentIndex != 0);
		btnRight.gameObject.SetActive(currentIndex != troops.Count - 1);
	}
	private void HideButton()
	{
		btnLeft.gameObject.SetActive(false);
		btnRight.gameObject.SetActive(false);
	}

	private void ShowMask()
	{
		List<IListItem> items = listView.VisibleItems;

		if (items != null) {
			foreach (IListItem item in items) {
				if (item.ItemIndex == currentIndex) {
					break;
				}
			}
		}
		ShowButton();
	}

	private void HideMask()
	{
		List<IListItem> items = listView.VisibleItems;

		if (items != null) {
			foreach (IListItem item in items) {
			}
		}
		HideButton();
	}

	public void OnClickPagePoint(GameObject go)
	{
		// The dot's GameObject name must be its numeric index, or Convert.ToInt32 throws.
		int index = Convert.ToInt32(go.name);
		if (index != currentIndex) 
		{
			listView.Focus(index, 0.5f, false);
			currentIndex = index;
			UpdateLight();
			// Updates the avatar group, the stats page and the title for the chosen troop.
			group.SetData(troops[currentIndex]);
			troopInfo.SetData(troops[currentIndex]);
			window.head.title = troops[currentIndex].name;
		}
	}
}
