/*
 * Feeds a BookMarkInfoList view from BookmarkProxy and answers its events. UpdateData runs on
 * create and on each "updatebookmarklist" notification. It filters the proxy list by the view's
 * tab, sorts it newest id first and calls initData. Delete goes to the proxy. Go-to-map sends a
 * SearchMapNotification and asks parent objects to hide their window. Edit opens the add_bookmark
 * dialog with a copy of the bookmark.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using GKView;
using System;
using System.Collections.Generic;

public class BookMarkInfoListMediator : GKContentMediator
{
	public new const string NAME = "BookMarkInfoListMediator";

	public BookMarkInfoListMediator(object viewComponent) :
		base(NAME, viewComponent)
	{
	}

	public override void OnRegister()
	{
		base.OnRegister();
		this.BookMarkInfoList.editHandler += EditHandler;
		this.BookMarkInfoList.gotoMapHandler += GotoMapHandler;
		this.BookMarkInfoList.deleteHandler += DeleteHandler;
	}

	public override void OnRemove()
	{
		base.OnRemove();
		this.BookMarkInfoList.editHandler -= EditHandler;
		this.BookMarkInfoList.gotoMapHandler -= GotoMapHandler;
		this.BookMarkInfoList.deleteHandler -= DeleteHandler;
	}

	protected override void OnCreate(object data)
	{
		UpdateData(null);
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, Action<INotification>>()
		{
			{"updatebookmarklist", UpdateData},
		};
	}

	private void UpdateData(INotification noti)
	{
		BookMarkType type = this.BookMarkInfoList.tab;
		// For ALL this is the proxy's own list, so the sort below reorders
		// BookmarkProxy.Instance.BookMarkList in place; FindAll returns a new list.
		List<BookMarkVO> list = (type != BookMarkType.ALL) ?
			BookmarkProxy.Instance.BookMarkList.FindAll(b => b.type == type) : BookmarkProxy.Instance.BookMarkList;
		list.Sort(
			(BookMarkVO x, BookMarkVO y) =>
				{
					// Descending by id: ids 5 and 9 sort as 9, 5.
					if (x.id > y.id)
					{
						return -1;
					}
					else if (x.id < y.id)
					{
						return 1;
					}
					return 0;
				});
		// A null notification means first creation, so the scroll position is reset only then;
		// later updates keep the user's position.
		if (noti == null)
		{
			this.BookMarkInfoList.listView.ResetPosition();
		}
		this.BookMarkInfoList.initData(list);
	}

	private void DeleteHandler(List<BookMarkVO> vo)
	{
		BookmarkProxy.Instance.Delete(vo);
	}

	private void GotoMapHandler(BookMarkVO vo)
	{
		this.SendNotification(new SearchMapNotification(vo.x, vo.y, vo.kingdomId, true));
		this.BookMarkInfoList.SendMessageUpwards("SendMessageUpwardsHideParentWindow");
	}

	private void EditHandler(BookMarkVO bookmark)
	{
		// Changes made in the dialog land on this copy, not on the listed object.
		BookMarkVO vo = new BookMarkVO(bookmark.id, bookmark.kingdomId, bookmark.x, bookmark.y, bookmark.name, bookmark.type, true);
		GKFrameManager.Instance.Show("add_book_mark_dialog", "add_bookmark", vo, "popsmallwindow");
	}

	public BookMarkInfoList BookMarkInfoList
	{
		get { return ViewComponent as BookMarkInfoList; }
	}
}
