/*
 * Runs a dialog that creates or edits a map bookmark. SetData loads a bookmark object into the
 * coordinate label, the name input and the type toggles. OnTextChange and OnSelect then recompute
 * whether there is anything to commit. OnAddBookMark writes the chosen type and any non-empty name
 * back into that same object and raises AddBookMarkHandler for the mediator. An id of 0 marks a
 * new bookmark.
 */
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using System;
using UnityEngine;

[ContentID("add_bookmark")]
[Register(typeof(AddBookMarkMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class AddBookMark : GKContent
{
	public UILabel lblCoord;
	public UIInput txtName;
	public UILabel lblTypeDesc;
	public UIToggle[] toggles;
	public UISprite[] icos;
	public UILabel[] labels;
	public UILabel lblOk;
	public UIButton btnOK;

	private GKView.BookMarkVO vo;
	private bool isChange = false;
	/// <summary>
	/// Index of the checked type toggle, equal to the BookMarkType numeric value; -1 means no type
	/// is chosen.
	/// </summary>
	private int currentIndex = -1;

	public event Action<GKView.BookMarkVO> AddBookMarkHandler;

	public void Awake()
	{
		lblTypeDesc.text = I18n.T("common.selectbookmarktype");
		for (int i = 0; i < labels.Length; i++)
		{
			// Label i is keyed by the name of enum value i, so labels must follow the enum's
			// numeric order.
			labels[i].text = I18n.T("common." + ((BookMarkType)i).ToString().ToLower());
		}
	}

	public void SetData(GKView.BookMarkVO vo)
	{
		this.vo = vo;
		lblCoord.text = CoordUtils.FormatCoord3D(this.vo.kingdomId, this.vo.x, this.vo.y);
		txtName.value = this.vo.name;
		for (int i = 0; i < toggles.Length; i++)
		{
			int index = (int)this.vo.type;
			if (i == index)
			{
				currentIndex = index;
				toggles[i].value = true;
			}
			else
			{
				toggles[i].value = false;
			}
		}
		if (vo.id == 0)
		{
			lblOk.text = I18n.T("common.ok");
		}
		else
		{
			lblOk.text = I18n.T("common.save");
		}
		UpdateButtonState();
	}
    public void OnTextChange()
    {
		UpdateButtonState();
    }
	public void OnSelect()
	{
		currentIndex = -1;
		for (int i = 0; i < toggles.Length; i++)
		{
			if (toggles[i].value)
			{
				currentIndex = i;
				break;
			}
		}
		UpdateButtonState();
	}

	private void UpdateButtonState()
	{
		if (currentIndex == -1 || string.IsNullOrEmpty(txtName.value))
		{
			isChange = false;
			return;
		}
		
		BookMarkType type = (BookMarkType)currentIndex;
		string bookmarkName = txtName.value;
		// A new bookmark (id 0) always counts as changed, so it can be committed even when its
		// name and type match what was passed in.
		if (type != vo.type || bookmarkName != vo.name || vo.id == 0)
		{
			isChange = true;
		}
		else
		{
			isChange = false;
		}		
	}


	public UISprite Ico
	{
		// Indexed by currentIndex, so icos must be ordered like toggles.
		get { return icos[currentIndex]; }
	}

	public bool IsChange
	{
		get { return isChange; }
	}

	public void OnAddBookMark()
	{
		if (AddBookMarkHandler != null)
		{
			vo.type = (BookMarkType)currentIndex;
			// An empty input keeps the existing name.
			if (!string.IsNullOrEmpty(txtName.value))
			{
				vo.name = txtName.value;
			}
			AddBookMarkHandler.Invoke(vo);
		}

	}
}
