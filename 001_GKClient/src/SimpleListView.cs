/*
 * Paged list view that keeps every loaded item in listData and groups items into rows of
 * NumColumns. While fewer items are loaded than TotalNumItemsOnServer, it adds one load-more row,
 * and clicking that row raises OnLoadMore with the number of loaded pages. Each AddItemsPage or
 * ClearList reloads the list and sizes the panel's clip region to the content, capped at the
 * height read in Awake. Dragging is enabled only when the content reaches that cap.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

public class SimpleListView : BaseListView {
	//分页加载时底下的tempalte
	public ListViewItemMore ItemMoreTemplate;
	//原本的dragPanel的长度
	private float originalSize;
	public int NumColumns = 1;
	//已经加载的页数
	private int numLoadedPages;
	private List<object> listData = new List<object>();
	//判断是否已经加载了全部数据
	[HideInInspector]
	public int TotalNumItemsOnServer = -1;
	
	public event System.Action<int> OnLoadMore;
	
	public IList ListData {
		get {
			//返回一个c#集合的拷贝
			return new List<object>(listData);
		}
	}
	
	private UIPanel Panel {
		get {
			return listView.dragPanel.GetComponent<UIPanel>();
		}
	}
	
	
	public override void Awake ()
	{
		base.Awake ();
		//得到原本的长度
		originalSize = Panel.baseClipRegion.w;
		listView.dragPanel.disableDragIfFits = true;
		// On startup only the empty warning and clip size are set. No reload happens yet.
		Refresh(false);
	}
	
	public int NumLoadedPages
	{
		get {
			return numLoadedPages;
		}
	}
	
	//加载数据。总数
	public virtual void AddItemsPage(IList items,int totalNumItemsOnServer)
	{
		listData.AddRange(items.Cast<object>());
		numLoadedPages ++;
		TotalNumItemsOnServer = totalNumItemsOnServer;
		Refresh(true);
	}
	
	private void SetClippingLength(float length)
	{
		Vector4 clipping = Panel.baseClipRegion;
		clipping.w = length;
		// Moving the center to -length/2 keeps the top edge at y 0 as the list grows downward. For
		// example, length 300 spans y 0 to -300.
		clipping.y = -length/2;
		Panel.baseClipRegion = clipping;//剪截的范围。用来隐藏UI
		
		listView.dragPanel.InvalidateBounds();
	}
	
	public void AddItemsPage(IList items)
	{
		// Keeps the previously known server total.
		AddItemsPage(items,TotalNumItemsOnServer);
	}
	
	//清除界面上积累下来的数据
	public void ClearList()
	{
		listData.Clear();
		numLoadedPages = 0;
		Refresh(true);
	}
	
	private void Refresh(bool callClearDataMethod = true)
	{
		if (callClearDataMethod) {
			clearData();
			// The rows are laid out again from listData, as the clipping below is sized from the last.
			listView.ReloadData();
		}
		
		setEmptyWarning();
		
		if (listData.Count == 0) {
			this.SetClippingLength(originalSize);
		}
		else {
			//找出最后一行 IListItem，然后转换成一个Transform
			List<IListItem> itemList = listView.ItemList;
			Transform lastItem = (itemList[itemList.Count - 1] as Component).transform;
			//计算相对于Panel.transform的lastItem.transform的边界
			float length = Mathf.Abs(NGUIMath.CalculateRelativeWidgetBounds(Panel.transform, lastItem).min.y);
			// For example, a bottom at -350 with originalSize 600 clips to 350 and turns dragging
			// off. A bottom at -900 clips to 600 and keeps dragging on.
			length = Mathf.Min(length, originalSize);
			this.SetClippingLength(length);
			//如果长度大于初始长度则可以拖动，反之则不需要
			listView.dragPanel.enabled = length >= originalSize;
		}
	}
	
	public override void setEmptyWarning ()
	{
		if (emptyWarning != null) {
			emptyWarning.SetActive(listData.Count == 0);
		}
	}
	//找到 tempalte 进行替代。ItemMoreTemplate。如果没有的话就添加。
	public override ViewListItem ItemForRowAtIndexPath (GKListView listView, int index)
	{
		ViewListItem result;
		// Indices past the item rows can only be the single load-more row that GetTotalNum adds.
		if (index < this.NumItemsRows) {
			result = base.ItemForRowAtIndexPath (listView, index);
			// The first item of a row is its row index times the column count. With 3 columns, row
			// 2 starts at item 6 and holds items 6 to 8, and the last row may hold fewer.
			int i = index * this.NumColumns;
			object obj = this.listData [i];
			
			//当一行是多个
			if (this.NumColumns > 1 && !(result is SimpleListItemsRow)) {
				Debug.LogWarning ("SimpleList is set up for more than one column but item instance is not a SimpleListItemsRow. Single column mode enforced.");
			}
			//当一行是多个
			if (result is SimpleListItemsRow) {
				// A row holds item i and the items after it, up to NumColumns items in all.
				obj = new List<object>
				{
					obj
				};
				for (int j = i + 1; j < i + this.NumColumns && j < this.listData.Count; j++) {
					(obj as List<object>).Add (this.listData [j]);
				}
			}
			result.Data = obj;
		} else {
			//这里可以显示分页加载
			ListViewItemMore listViewItemMore = listView.DequeueReusableItem (ListViewItemMore.TypeName) as ListViewItemMore;
			if (listViewItemMore == null) {
				listViewItemMore = (listView.CreateNewItem (this.ItemMoreTemplate) as ListViewItemMore);
				// The handler is attached only when a new row is created, so a reused row keeps a
				// single subscription.
				listViewItemMore.clickItemHandler += delegate(object sender, ViewListItem.ItemEventArgs e) {
					if (this.OnLoadMore != null) {
						this.OnLoadMore(this.numLoadedPages);
					}
				};
			}
			listViewItemMore.state = ListViewItemMore.State.Normal;
			result = listViewItemMore;
		}
		return result;
	}
	
	protected override int GetTotalNum(GKListView listView)
	{
		//分页加载的实现
		return NumItemsRows + ((listData != null && TotalNumItemsOnServer > 0 && listData.Count < TotalNumItemsOnServer) ? 1 : 0);
	}
	
	
	
	//总数
	protected virtual int NumItemsRows
	{
		get {
			return (listData != null) ? (int)Mathf.Ceil((float)listData.Count / (float)NumColumns) : 0;
		}
	}
	
	
	public event System.Action<object> OnClickListItem;
	private void OnClickListItemMessage(object itemData)
	{
		if (OnClickListItem != null) {
			OnClickListItem(itemData);
		}
	}
}
