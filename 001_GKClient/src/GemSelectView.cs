/*
 * Lists the player's gems of one shape so that one can be picked and inlaid into a hole of an
 * equipment entry. setData stores the equipment id, shape and hole, loads the gems, preselects
 * one, and toggles the info and button panels. The selection is kept in currItem and drawn by
 * finding the matching cell among the visible grid items. OnClickInlay sends the inlay request
 * with the stored ids and hides the window.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;

[Register(typeof(GemSelectViewMediator))]
[ContentID("gem_select_content")]
[UnityEngine.RequireComponent(typeof(__RegisterMediator))]
public class GemSelectView : GridItemListView {

	public UILabel lblTitle;
	public UILabel lblName;
	public UILabel lblDesc;
	public UILabel lblBuffName;
	public UILabel lblBuffValue;
	public UISprite spBuffBG;
	public UnityEngine.Transform[] tranBuffLines;
	public UIButton btnInlay;
	public UILabel lblInlay;
	public UIButton btnCancel;
	public UILabel lblCancel;
	public UnityEngine.GameObject objInfo;
	public UnityEngine.GameObject objButtons;
	
	private long equip_id;
	private int shape;
	private int hole_pos;
	
	public void Awake() {
		base.Awake();
		lblTitle.text = I18n.T("common.gem.select");
		lblInlay.text = I18n.T("common.inlay");
		lblCancel.text = I18n.T ("common.cancel");
		lblEmptyWarning.text = I18n.T ("gem.select.empty");
		
		listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;
	}
	
	public void setData(long equip_id, int shape, int hole_pos) {

		this.equip_id = equip_id;
		this.shape = shape;
		this.hole_pos = hole_pos;

		// autoSelect reads datas, so the gem list is loaded first.
		initData(getGems());
		autoSelect();
		setEmptyUI();
	}
	
	public IListItem ItemForRowAtIndexPath (GKListView listView, int index) {
		ListGridItem data = initListViewCell(listView, index);
		data.addItemIntoGrid(datas[index]);
		return data;
	}
	
	public void UpdateData() {
		RefreshData(getGems(), false);
	}
	
	/// <summary>
	/// With isReset false the scroll position is kept, which is how UpdateData calls it.
	/// </summary>
	private void RefreshData(System.Collections.Generic.List<GKClientVO> list, bool isReset = true) {
		formatDatas(list);
		setEmptyWarning();
		setEmptyUI();
		if (isReset)
			listView.ResetPosition();
		listView.ReloadData();
	}
	
	public void autoSelect() {

		// Prefers the current item if one of the visible cells holds it. Otherwise it falls back
		// to the first entry of the first row of datas.
		if ((this == null) || datas.Count <= 0) {
			return;
		}
		
		GKClient.EquipGemVO gemVO = null;
		var visibleList = this.listView.VisibleItems;
		for (int i=0; i<visibleList.Count; ++i) {
			var item = (GemSelectGridItem)visibleList[i];
			var c = item.getItem ((int)this.currItem);
			if (c != null) {
				gemVO = c.vo;
				break;
			}
		}

		if (gemVO == null)
			gemVO = (GKClient.EquipGemVO)datas[0][0];

		setItemDesc(gemVO);
		setSelcet(gemVO.ID, true);
	}
	
	private void setEmptyUI() {
		// Info and buttons show only when at least one gem row exists.
		var emp = datas.Count > 0;
		objInfo.SetActive(emp);
		objButtons.SetActive(emp);
	}
	
	private void setItemDesc(GKClient.EquipGemVO gemVO) {

		if (gemVO == null)
			return;

		this.currItem = gemVO.ID;
		this.lblName.text = gemVO.name;

		System.Text.StringBuilder[] desc = gemVO.getGemBuffsString();
		
		this.lblBuffName.text = desc [0].ToString();
		this.lblBuffValue.text = desc [1].ToString();

		int lineCount = lblBuffName.height / lblBuffName.fontSize - 1;
		spBuffBG.height = lineCount * lblBuffName.fontSize;
		
		for (int i=0; i<tranBuffLines.Length; ++i) {
			tranBuffLines [i].gameObject.SetActive (i < (lineCount - 1));
		}
	}

	/// <summary>
	/// Searches only the visible cells, so an id that is scrolled out of view returns false and
	/// changes nothing.
	/// </summary>
	public bool setSelcet(long id, bool isSelcet) {
		
		bool found = false;
		
		var visibleList = this.listView.VisibleItems;
		for (int i=0; i<visibleList.Count; ++i) {
			var item = (GemSelectGridItem)visibleList[i];
			var c = item.getItem ((int)id);
			if (c != null) {
				c.setSelect (isSelcet);
				found = true;
				break;
			}
		}

		return found;
	}
	
	public void OnDestroy() {
		clearData();
	}
	
	private void ClickItem(GKClient.EquipGemVO gemVO) {
		
		// -1 marks no selection. The old highlight is cleared before the new one is set.
		if (currItem != -1)
			setSelcet (currItem, false);
		
		clickItem (gemVO.ID.ToString ());
		
		setItemDesc (gemVO);
		setSelcet(currItem, true);
	}
	
	public void OnClickInlay() {
		// Acts only on a positive id and disables the button before sending the inlay request.
		if (currItem > 0) {
			Utils.disabledButton(btnInlay);
			NetProxy.Instance.OnGemInlay(equip_id, hole_pos, (int)currItem, null, null);
			GKFrameManager.Instance.Hide (window.id);
		}
	}

	public void OnClickCancel() {
		GKFrameManager.Instance.Hide (window.id);
	}

	public System.Collections.Generic.List<GKClientVO> getGems() {
		return this.parseGems (ItemProxy.Instance.GetPlayerGemsByShape(this.shape));
	}

	/// <summary>
	/// Copies the gems into a list typed as the base value object, which the grid view takes.
	/// </summary>
	private System.Collections.Generic.List<GKClientVO> parseGems(System.Collections.Generic.List<GKClient.EquipGemVO> gemsList) {
		
		System.Collections.Generic.List<GKClientVO> list = new System.Collections.Generic.List<GKClientVO>();
		
		foreach(var gem in gemsList) {
			list.Add(gem);
		}
		
		return list;
	}
}
