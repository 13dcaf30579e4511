/*
 * Shows one filtered bookmark list in a recycled list view and manages a multi-select delete mode.
 * GetItem creates items on demand and wires them to private handlers. Those handlers forward edit
 * and go-to-map requests through public events and track chosen bookmarks in selectIds. Selecting
 * any item plays editTween forward and keeps the select-all toggle cbxEdit in step. Emptying the
 * selection, closing edit mode or reloading through initData clears showDelete on every bookmark
 * and empties selectIds. OnDelete hands the selection list to deleteHandler.
 */
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKView;
using System;
using System.Collections.Generic;
using UnityEngine;

[Register(typeof(BookMarkInfoListMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class BookMarkInfoList : GKContent
{
	public BookMarkType tab;
	public BookMarkListItem itemTemplate;
	public GKListView listView;
	public GameObject empty;

	/// <summary>
	/// Supplied by initData; GetTotal and GetItem read it.
	/// </summary>
	private List<BookMarkVO> bookmarkList;
	public List<BookMarkVO> selectIds;

	public TweenPosition editTween;
	public UILabel lblDelete;
	public UIToggle cbxEdit;
	public UILabel lblAll;

	private bool editMode;

	public void Awake()
	{
		lblAll.text = I18n.T("common.all");
		listView.itemForRowAtIndexPath = GetItem;
		listView.numOfRows = GetTotal;
		editMode = false;
		selectIds = new List<BookMarkVO>();
	}

	public void initData(List<BookMarkVO> list)
	{
		bookmarkList = list;

		empty.gameObject.SetActive(bookmarkList.Count == 0);
		listView.ReloadData();
		CloseEditBookMark();
	}

	public IListItem GetItem(GKListView listView, int index)
	{
		BookMarkListItem item = listView.DequeueReusableItem(BookMarkListItem.TypeName) as BookMarkListItem;
		if (item == null)
		{
			item = listView.CreateNewItem(itemTemplate) as BookMarkListItem;
			// Handlers are attached only when an item is first created, so recycled items are not
			// subscribed twice.
			item.editHandler += EditHandler;
			item.gotoMapHandler += GotoMapHandler;
			item.selectHandler += SelectHandler;
			item.deselectHandler += DeSelectHandler;
		}
		// A row index past the list is returned without new data.
		if (index < bookmarkList.Count)
		{
			item.SetData(bookmarkList[index], editMode, cbxEdit.value);
		}
		return item;
	}


	public int GetTotal(GKListView listView)
	{
		return bookmarkList.Count;
	}

	private void GotoMapHandler(BookMarkVO vo)
	{
		gotoMapHandler(vo);
	}

	private void EditHandler(BookMarkVO vo)
	{
		editHandler(vo);
	}

	private void SelectHandler(BookMarkVO vo)
	{

		// IndexOf uses the list's equality check, so a bookmark is not added twice even when
		// OnEdit reselects everything.
		if (selectIds.IndexOf(vo) < 0)
		{
			selectIds.Add(vo);
		}
		OpenEditBookMark();
	}

	private void DeSelectHandler(BookMarkVO vo)
	{
		selectIds.Remove(vo);
		OpenEditBookMark();
	}

	private void OpenEditBookMark()
	{

		
		if (selectIds.Count > 0)
		{
			editMode = true;
			
			editTween.PlayForward();
			string title = string.Format(@"({0})", selectIds.Count);
			lblDelete.text = title;
			// The select-all toggle shows checked only when every bookmark in this list is
			// selected, e.g. 3 of 3.
			cbxEdit.value = selectIds.Count == bookmarkList.Count;
			listView.ReloadData();
		}
		else
		{
			CloseEditBookMark();
		}
		
	}


	private void CloseEditBookMark()
	{
		editMode = false;
		selectIds.Clear();
		cbxEdit.value = false;
		editTween.PlayReverse();
		foreach (BookMarkVO vo in bookmarkList)
		{
			vo.showDelete = false;
		}
		listView.ReloadData();
	}

	public void OnEdit()
	{
		if (cbxEdit.value)
		{
			foreach (BookMarkVO vo in bookmarkList)
			{
				// Each SelectHandler call reloads and re-checks cbxEdit; showDelete is set
				// afterwards, so the final reload below shows it.
				SelectHandler(vo);
				vo.showDelete = true;
			}
			string title = string.Format(@"({0})", selectIds.Count);
			lblDelete.text = title;
			listView.ReloadData();
		}
		else
		{
			CloseEditBookMark();
		}


	}

	public void OnDelete()
	{
		if (deleteHandler != null)
			deleteHandler(selectIds);

	}


	public void OnCloseEdit()
	{
		CloseEditBookMark();
	}

	public event Action<BookMarkVO> editHandler;

	public event Action<BookMarkVO> gotoMapHandler;

	public event Action<List<BookMarkVO>> deleteHandler;

}
