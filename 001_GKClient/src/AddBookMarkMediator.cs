/*
 * Connects the add/edit bookmark dialog to BookmarkProxy. OnCreate picks the title by whether the
 * incoming bookmark is new (id 0) and fills the view. The view's event is subscribed in OnRegister
 * and removed in OnRemove.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using System.Collections.Generic;
public class AddBookMarkMediator : GKContentMediator
{
	public new const string NAME = "AddBookMarkMediator";

	public AddBookMarkMediator(object viewComponent) :
		base(NAME, viewComponent)
	{
	}

	public override void OnRegister()
	{
		base.OnRegister();
		this.AddBookMark.AddBookMarkHandler += AddBookMarkHandler;
	}

	public override void OnRemove()
	{
		base.OnRemove();
		this.AddBookMark.AddBookMarkHandler -= AddBookMarkHandler;
	}

	protected override void OnCreate(System.Object data)
	{
		GKView.BookMarkVO vo = data as GKView.BookMarkVO;
		if(vo.id == 0)
		{
			SetTitle(I18n.T("common.bookmark"));
		}
		else
		{
			SetTitle(I18n.T("common.updatebookmark"));
		}
		this.AddBookMark.SetData(vo);
	}

	public override IDictionary<string, System.Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, System.Action<INotification>>();
	}


	void AddBookMarkHandler(GKView.BookMarkVO vo)
	{
		
		// Persists only when the view reports a change; the dialog is hidden either way.
		if (this.AddBookMark.IsChange)
		{
			BookmarkProxy.Instance.Save(vo);
		}
		// The selected type's icon is passed on only while the stored list is below
		// GameConfigGDS.bookmark_max.
		if (BookmarkProxy.Instance.BookMarkList.Count <  GameConfigGDS.bookmark_max)
		{
			Utils.collectionBookMarkIco(this.AddBookMark.Ico);
		}
		GKFrameManager.Instance.Hide("add_book_mark_dialog");
	}
	#region properties
	public AddBookMark AddBookMark
	{
		get { return ViewComponent as AddBookMark; }
	}
	#endregion

}
