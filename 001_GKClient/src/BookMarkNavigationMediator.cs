/*
 * Sets the bookmark window title and asks BookmarkProxy for the bookmark list. In the callback it
 * builds the tabs and applies the navigation paper.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKView;
using System;
using System.Collections.Generic;
public class BookMarkNavigationMediator : GKContentMediator
{
	public new const string NAME = "BookMarkNavigationMediator";

	public BookMarkNavigationMediator(object viewComponent) :
		base(NAME, viewComponent)
	{
	}

	public override void OnRegister()
	{
		base.OnRegister();
	}

	public override void OnRemove()
	{
		base.OnRemove();
	}

	protected override void OnCreate(System.Object data)
	{
		SetTitle(I18n.T("common.bookmark"));
        BookmarkProxy.Instance.GetBookMarkList(() =>
        {
			// The view may be gone when the request returns, so the callback checks it first.
			if (this.BookMarkNavigation != null)
			{
				this.BookMarkNavigation.initData();
				Utils.setHNavigationWindowPaper(this.BookMarkNavigation.window );
			}
        }, true);
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, Action<INotification>>();
	}

	#region properties
	public BookMarkNavigation BookMarkNavigation
	{
		get { return ViewComponent as BookMarkNavigation; }
	}
	#endregion

}
