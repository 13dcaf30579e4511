/*
 * Displays a single bookmark row. SetData shows the type icon, the name and the coordinate link,
 * and sets the selection checkbox for edit mode. In edit mode, clicks on the row or its edit and
 * go-to buttons only flip the checkbox and pass through OnClickToggle. OnClickToggle stores the
 * state in showDelete and raises select or deselect. Outside edit mode those buttons raise
 * editHandler or gotoMapHandler. The coordinate link moves the map directly and asks parent
 * objects to hide their window.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using GKServer;
using System;
using UnityEngine;
using GKView;

public class BookMarkListItem : ViewListItem
{
	public UISprite icoType;
	public UILabel lblName;
	public LinkButton linkCoord;
	public UILabel lblgoto;

	private BookMarkVO vo;
	public UIToggle cbxEdit;
	private bool showMenu;
	private bool tweenPlaying;
	private bool isEditMode;

	public void Awake()
	{
		lblgoto.text = I18n.T("common.goto");
		linkCoord.OnLinkHandler += OnLinkHandler;
	}

	public void SetData(BookMarkVO vo, bool edit, bool isSelect)
	{
		this.vo = vo;
		// Sprite names are bm_ plus the lowercase type name, e.g. FRIEND gives bm_friend.
		icoType.spriteName = "bm_" + vo.type.ToString().ToLower();
		lblName.text = this.vo.name;
		linkCoord.SetLinkText(this.vo.x, this.vo.y, this.vo.kingdomId);
		isEditMode = edit;
		if (isEditMode)
		{
			if (isSelect)
			{
				cbxEdit.value = true;
			}
			else {
				cbxEdit.value = vo.showDelete;
			}
		}
		else
		{
			cbxEdit.value = false;
		}
	}

	public void OnClickToggle()
	{
		vo.showDelete = cbxEdit.value;
		if (cbxEdit.value)
		{

			if (selectHandler != null)
				selectHandler(vo);
		}
		else
		{

			if (deselectHandler != null)
				deselectHandler(vo);
		}

	}

	public void OnEdit()
	{
		if (isEditMode)
		{
			cbxEdit.value = !cbxEdit.value;
			OnClickToggle();
			return;
		}
		if (editHandler != null)
			editHandler(vo);



	}

	public void OnClickItem()
	{
		if (isEditMode)
		{
			cbxEdit.value = !cbxEdit.value;
			OnClickToggle();
			return;
		}

	}
	private void OnLinkHandler(int x,int y,int kingdomId)
	{
		MapProxy.Instance.GoToMap(x, y, kingdomId);
		SendMessageUpwards("SendMessageUpwardsHideParentWindow");
	}

	public void OnGoto()
	{
		if (isEditMode)
		{
			cbxEdit.value = !cbxEdit.value;
			OnClickToggle();
			return;
		}
		if (gotoMapHandler != null)
			gotoMapHandler(vo);


	}

	/// <summary>
	/// Key for the list view's reuse pool; BookMarkInfoList dequeues items by it.
	/// </summary>
	public static String TypeName = "BookMarkListItem";
	public override String Type { get { return TypeName; } }

	public event Action<BookMarkVO> editHandler;

	public event Action<BookMarkVO> gotoMapHandler;

	public event Action<BookMarkVO> selectHandler;

	public event Action<BookMarkVO> deselectHandler;
}
