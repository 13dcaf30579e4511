/*
 * Lists the player's equipment of one type in a grid, shows buff details for the selected piece
 * and handles equip, unequip, set detail and view buttons. initData stores the type and a focus
 * target, then updatePlayerEquipList loads and sorts the pieces, fills datas, reloads the list and
 * selects one. After an equip change it instead marks the new piece in place, plays a collect
 * effect and rebuilds the list two seconds later in PlayEquipedListview. currItem holds the
 * selected PlayerEquipID, with -1 for none and 0 handled as an empty slot. Several steps are
 * chained by Invoke delays scaled by FOCUS_SPEED.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.MVC;
using GKClient;
using SELSAVIO.I18N;
using SELSAVIO.APP_VERSION;
using System.Text;
using System.Linq;

[ContentID("player_equip_list_content"), Register(typeof(PlayerEquipListMediator)), RequireComponent(typeof(__RegisterMediator))]
public class PlayerEquipListView : GridItemListView {

	/// <summary>
	/// Delay in seconds per row before scrolling to it; row 5 waits 0.4 s.
	/// </summary>
	public const float FOCUS_SPEED = 0.08f;

	public UILabel lblPlayerEquipmentStatus;

	public UILabel label_name;

	public UILabel label_level;

	public UIButton btn_equip;

	public UIButton btn_view;

	public UILabel label_equip;

	public UILabel label_view;

	public UIScrollView buffScroll;

	public UIGrid grid;

	public PlayerEquipBuffItem gridItemTemp;

	public UISprite buffScrollBG;

	private EquipTypeConstants equipType;

	/// <summary>
	/// PlayerEquipID to scroll to and animate on open; 0 or below turns this off.
	/// </summary>
	long playerEquipmentID;

	/// <summary>
	/// Goes from 0 to 1 in checkEquipmentAniStatus and from 1 to 2 in focusEquipment and is never
	/// set back in this class, so the focus animation runs at most once per view.
	/// </summary>
	int equipmentAniStatus = 0; // 0:noAnimation 1:hasCollectionAniInit 2:isPlaying

	public EquipMainTypeConstants type { get; set; }

	bool isShowDiff = false;

	/// <summary>
	/// Equipped piece at the last update, compared to tell whether an equip changed it.
	/// </summary>
	long preEquipedID;

	public void Awake()
	{
		base.Awake();
		
		// Rows are built by this class's ItemForRowAtIndexPath.
		this.listView.itemForRowAtIndexPath = this.ItemForRowAtIndexPath;
	}

	public void initData(EquipTypeConstants equipType, EquipMainTypeConstants type, long playerEquipmentID, List<EquipClassGDS> equips)
	{
		this.equipType = equipType;
		this.type = type;
		this.playerEquipmentID = playerEquipmentID;
		updatePlayerEquipList();
		setEmptyWarning();
	}

	public void updatePlayerEquipList(bool isEquip = false)
	{
		if (lblPlayerEquipmentStatus != null) {
			lblPlayerEquipmentStatus.gameObject.SetActive(true);
		}
		
		List<EquipVO> equipList = EquipProxy.Instance.getPlayerEquipsByType(equipType);
		// With no pieces left the window closes rather than showing an empty list: the standalone
		// dialog is hidden, any other window steps back.
		if(equipList == null || equipList.Count == 0)
		{
			if(window != null && window.id == "player_equip_list_dialog")
			{
				GKFrameManager.Instance.Hide(window.id);
			}
			else
			{
				window.BackWindow();
			}
			return;
		}

		EquipVO equipVO = equipList.Find(e => e.isEquiped);
		// An equip that changed the equipped piece only updates flags and plays the effect, with
		// the rebuild left to PlayEquipedListview; if the GameObject is inactive neither happens.
		// Any other call, including the first, rebuilds at once.
		if(isEquip && equipVO != null && preEquipedID != equipVO.ID){
			updateEquipStatus(equipList);
			if(this.gameObject.activeSelf){
				playColllectionEquipment(equipVO);
			}
		}else{
			// datas must be filled before ReloadData and before the focus and selection steps,
			// which read datas and the visible rows.
			EquipProxy.Instance.sorlEquipmentList(equipList);
			this.initData(this.getItems(equipList));
			updateEquipStatus(equipList);
			this.listView.ResetPosition();
			this.listView.ReloadData();
			checkEquipmentAniStatus();
			focusEquipment();
			this.autoSelect();
		}

		// Kept for the next call; 0 when nothing is equipped.
		if(equipVO != null){
			preEquipedID = equipVO.ID;
		}else{
			preEquipedID = 0;
		}
	}

	/// <summary>
	/// The status label names the first equipped piece, or says none is equipped.
	/// </summary>
	void updateEquipStatus(List<EquipVO> list)
	{
		EquipVO equipVO = null;
		foreach (EquipVO vo in list) {
			if(vo.isEquiped){
				equipVO = vo;
				break;
			}
		}

		if (equipVO == null) {
			if (lblPlayerEquipmentStatus != null)
				lblPlayerEquipmentStatus.text = I18n.T("equipment.player_not_equip");
		} else {
			Dictionary<string, object> paramlist = new Dictionary<string, object>();
			paramlist ["name"] = equipVO.Name;
			if(lblPlayerEquipmentStatus != null)
				lblPlayerEquipmentStatus.text = I18n.T("equipment.player_equiped", paramlist);
		}
	}

	/// <summary>
	/// -1 when nothing is equipped.
	/// </summary>
	int getEquipedIndex(List<EquipVO> list)
	{
		return list.FindIndex(e => e.isEquiped);
	}


	void playColllectionEquipment(EquipVO equipedItem)
	{
		PlayerEquipGridItem item;
		PlayerEquipItem retItem = null;
				
		// Only visible rows change: the new piece's VO is flagged equipped, all others unequipped,
		// and each refreshes its shown state.
		foreach(IListItem source in listView.VisibleItems)
		{
			item = (PlayerEquipGridItem)source;
			foreach(KeyValuePair<long, PlayerEquipItem> pair in item.items)
			{
				PlayerEquipItem playerEquipItem = pair.Value;
				if(playerEquipItem.equipVO.PlayerEquipID == equipedItem.PlayerEquipID){
					playerEquipItem.equipVO.isEquiped = true;
					playerEquipItem.setEquipStatus();
					retItem = playerEquipItem;
				}else{
					playerEquipItem.equipVO.isEquiped = false;
					playerEquipItem.setEquipStatus();
				}
			}
		}

		if(retItem != null){
			Utils.collectionEquipment(retItem.Ico, retItem.equipVO.equipmentBuffGDS.EQUIP_QUALITY);
		}
		// The rebuild runs 2 s later, after the effect has started.
		Invoke("PlayEquipedListview", 2.0f);
	}

	protected void PlayEquipedListview()
	{
		List<EquipVO> equipList = EquipProxy.Instance.getPlayerEquipsByType(equipType);

		int equipedIndex = getEquipedIndex(equipList);
		
		EquipProxy.Instance.sorlEquipmentList(equipList);
		if(this.datas.Count > 0){
			this.datas.Clear();
		}
		this.initData(this.getItems(equipList));
		this.listView.ReloadData();

		if(equipedIndex >= 0)
		{
			equipedIndex = getItemIndex(equipList[equipedIndex]);
			// The scroll reset waits row × FOCUS_SPEED; row 3 waits 0.24 s.
			if(equipedIndex >= 0)
				Invoke("ListResetPosition", equipedIndex * FOCUS_SPEED);
		}
		this.autoSelect();
	}

	protected void ListResetPosition()
	{
		listView.ResetPosition();
	}

	public void autoSelect()
	{
		// Prefers the visible piece matching currItem and falls back to the first piece of the
		// first row.
		if(this == null || this.datas.Count <= 0) return;
		EquipVO equip = null;
		List<IListItem> list = this.listView.VisibleItems;
		foreach (IListItem item in list)
		{
			PlayerEquipGridItem gridItem = (PlayerEquipGridItem)item;
			PlayerEquipItem plyItem = gridItem.getItem(this.currItem);
			if(plyItem != null)
			{
				equip = plyItem.equipVO;
				break;
			}
		}
		if(equip == null)
		{
			equip = (EquipVO)this.datas[0][0];
		}
		setItemDesc(equip);
		setSelcet(equip.PlayerEquipID, true);
	}

	void checkEquipmentAniStatus()
	{
		// Arms the focus animation once, and only when a target ID was given.
		if(equipmentAniStatus == (int)EquipmentAniStatus.noAnimation && playerEquipmentID > 0)
		{
			equipmentAniStatus = (int)EquipmentAniStatus.hasCollectionAniInit;
		}
	}


	/// <summary>
	/// Finds the row with playerEquipmentID, scrolls to it after a row-scaled delay and plays its
	/// animation 0.08 s after that; row 2 scrolls at 0.16 s and animates at 0.24 s.
	/// </summary>
	void focusEquipment()
	{
		if(equipmentAniStatus == (int)EquipmentAniStatus.hasCollectionAniInit)
		{
			int count = datas.Count;
			int i;
			
			for (i = 0; i < count; i++) {
				List<GKClientVO> refb1vos = datas [i];
				
				foreach (GKClientVO srcvo in refb1vos) {
					EquipVO equipVO = (EquipVO)srcvo;
					
					if(equipVO.PlayerEquipID == playerEquipmentID)
					{					
						float newWaitTime = i * FOCUS_SPEED;
						listView.Focus(i, newWaitTime);
						equipmentAniStatus = (int)EquipmentAniStatus.isPlaying;
						
						Invoke("playEquipmentAnimation", newWaitTime + 0.08f);
	
						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// Each visible row holding the target plays its animation.
	/// </summary>
	protected void playEquipmentAnimation()
	{
		int listCount = listView.VisibleItems.Count;
		PlayerEquipGridItem item;
		int i;
		for(i = 0; i < listCount; i++)
		{
			item = (PlayerEquipGridItem)listView.VisibleItems[i];				
			foreach(KeyValuePair<long, PlayerEquipItem> pair in item.items)
			{
				PlayerEquipItem playerEquipItem = pair.Value;
				if(playerEquipItem.equipVO.PlayerEquipID == playerEquipmentID){		
					playerEquipItem.playEquipmentAni(true);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Scrolls back to the first row, then resets the position once that 0.3 s focus has run.
	/// </summary>
	public void PlayEquipmentAniFinished()
	{
		listView.Focus(0, 0.3f);
		Invoke("ListResetPosition", 0.3f);
	}


	/// <summary>
	/// Makes the piece current, fills name and level, then builds the buff table: list[0] holds
	/// names and list[1] values, one per line, with a header line at the front and another before
	/// any gem buffs.
	/// </summary>
	void setItemDesc(EquipVO equipVO)
	{
		if(equipVO == null)	return;
		this.currItem = equipVO.PlayerEquipID;
		this.label_name.text = equipVO.Name;
		this.label_level.text = I18n.T("common.lv") + equipVO.equipmentGDS.EQUIP_LV;
		List<EquipVO> equipList = EquipProxy.Instance.getPlayerEquipsByType(equipType);
		StringBuilder[] list = null;
		if (this.isShowDiff) {
			EquipVO oldEquip = equipList.Find(e => e.isEquiped);
			list = equipVO.getEquipBuffsString (oldEquip==null?null:oldEquip.MATERIAL_BUFFS);
		} else {			
			list = equipVO.getEquipBuffsString1 ();
		}

		// Headers get an empty value line, which setEquipBuffItem shows as a title row.
		list[0].Insert(0, I18n.T("common.equipbonus") + "\n");
		list[1].Insert(0, "\n");
		// These lengths mark where gem lines begin, so the gem header goes there only if a gem
		// added lines.
		int len0 = list[0].Length;
		int len1 = list[1].Length;

		bool hasGemBuff = false;
		foreach(int gemID in equipVO.Gems)
		{
			// Slots of 0 or below are empty; gems missing from the GDS table are skipped.
			if(gemID > 0)
			{
				EquipGemGDS gemGDS = GDSManager.Instance.equipGemGDS.Find(g => g.GEM_ID == gemID);
				if(gemGDS != null)
				{
					float[][] gemBuffs;
					gemGDS.ParseGemBuff(out gemBuffs);
					StringBuilder[] gemBufferList = EquipProxy.Instance.getEquipGemBuffsString(gemBuffs);
					list [0].Append (gemBufferList[0].ToString());
					list [1].Append (gemBufferList[1].ToString());
					hasGemBuff = true;
				}
			}
		}

		if(hasGemBuff)
		{
			list[0].Insert(len0, I18n.T("common.gembonus") + "\n");
			list[1].Insert(len1, "\n");
		}

		string[] names = list [0].ToString ().Split(new char[]{'\n'});
		string[] values = list [1].ToString ().Split(new char[]{'\n'});
		// Each line ends in a newline, so the last split part is empty and dropped; "A\nB\n" gives
		// 2 rows.
		int lineCount = names == null ? 0 : (names.Length - 1);
		int numChildren = this.grid.transform.childCount;
		
		for (var i = 0; i < lineCount; ++i) {
			setEquipBuffItem(names[i], values[i], numChildren, i);
		}
		// Spare rows from a longer earlier description are removed from the end.
		while(numChildren > lineCount){//有多余
			Transform childNow = this.grid.GetChild(numChildren - 1);
			
			if(childNow == null){
				break;
			}

			this.grid.RemoveChild(childNow);
			GameObject.DestroyImmediate(childNow.gameObject);
			numChildren = this.grid.GetChildList().Count;
		}
		grid.repositionNow	= true;
		BoxCollider collier = this.grid.transform.parent.GetComponent<BoxCollider>();
		Vector2 size = collier.size;
		// The collider is resized to cover lineCount rows and shifted down half its height, since rows
		// grow downward from the top.
		size.y = lineCount * grid.cellHeight;
		collier.size = size;
		Vector2 center = collier.center;
		center.y = -size.y / 2;
		collier.center = center;

		// Button text follows the piece's equipped state.
		this.label_equip.text = I18n.T(equipVO.isEquiped ? "common.unequip" : "common.equip");
		this.label_view.text = I18n.T("common.view");

		EquipSetGDS suit = EquipProxy.Instance.getEquipSetGDS(equipVO.equipmentBuffGDS.EQUIP_ID);
	}

	/// <summary>
	/// Each list cell is a grid row filled with that row's VOs.
	/// </summary>
	public IListItem ItemForRowAtIndexPath(GKListView listView, int index)
	{
		ListGridItem item = initListViewCell(listView, index);
		item.addItemIntoGrid(this.datas[index]);
		
		return item;
	}

	public void clickItem(EquipVO equipVO)
	{
		// The old selection mark is cleared before the new piece is marked.
		if(this.currItem != -1)
		{
			setSelcet(this.currItem, false);
		}
		
		this.clickItem(equipVO.PlayerEquipID.ToString());
		setItemDesc(equipVO);
		setSelcet(this.currItem, true);
	}

	public void clickItemUse()
	{
		if(this.currItem == -1) return;
		// currItem 0 is handled as an empty slot: it opens the equipment type list unless the
		// blacksmith upgrade is running.
		if(this.currItem == 0) {
			if(EquipProxy.Instance.IsBlacksmithUpgrade())
			{
				GKAlert.Show(I18n.T("alert.notice.blacksmith.upgrading"), I18n.T("common.notice"), 
				             ALERT_LEVEL.NOTICE, 2, "", null, null, "");
			}
			else
			{
				GKFrameManager.Instance.Hide(window.id);
				GKFrameManager.Instance.Show("equip_type_list_dialog", "equip_type_list_content",
				                         new EquipTypeListData(equipType, EquipMainTypeConstants.NORMAL, 0, null), "popbigwindow");
			}
		}
		else
		{
			EquipVO equipVO = EquipProxy.Instance.getPlayerEquipVO(this.currItem);
			// Equipped pieces get an unequip request with their type, others an equip request; the
			// result comes later from the network.
			if(equipVO.isEquiped)
			{
				NetProxy.Instance.OnUnEquipItem(equipVO.PlayerEquipID, equipVO.equipmentGDS.EQUIP_TYPE);
			}
			else
			{
				NetProxy.Instance.OnEquipItem(equipVO.PlayerEquipID);
			}
		}
	}

	public void clickDetail()
	{
		if(this.currItem == -1) return;
		EquipVO equip = EquipProxy.Instance.getPlayerEquipVO(this.currItem);
		EquipSetGDS suit = EquipProxy.Instance.getEquipSetGDS(equip.equipmentBuffGDS.EQUIP_ID);
		// Only pieces in a set open the set detail.
		if(suit != null){
			EquipSetVO setInfo = new EquipSetVO(suit.EQUIP_SET);
			this.window.ShowContent("equip_set_detail_content", setInfo);
		}
	}

	public void clickView()
	{
		if(currItem == -1) return;
		EquipVO equip = EquipProxy.Instance.getPlayerEquipVO(this.currItem);
		this.window.ShowContent("equip_inlay_detail_content", new EquipInlayData(equip));
		
	}

	/// <summary>
	/// Only visible rows are searched, so it returns false for a piece off screen.
	/// </summary>
	public bool setSelcet(long id, bool isSelcet)
	{
		bool hasSelcet = false;
		List<IListItem> list = this.listView.VisibleItems;
		foreach (IListItem item in list)
		{
			PlayerEquipGridItem gridItem = (PlayerEquipGridItem)item;
			PlayerEquipItem equipItem = gridItem.getItem(id);
			if(equipItem != null)
			{
				equipItem.setSelect(isSelcet);
				hasSelcet = true;
				break;
			}
		}
		return hasSelcet;
	}
	

	public void OnDestroy()
	{
		this.clearData();
	}

	/// <summary>
	/// Searches all rows; null when the ID is absent.
	/// </summary>
	public EquipVO getItem(long id)
	{
		foreach (List<GKClientVO> vos in this.datas)
		{
			foreach (GKClientVO vo in vos)
			{
				EquipVO equipVO = (EquipVO)vo;
				if(equipVO.PlayerEquipID == id)
				{
					return equipVO;
				}
			}
		}
		
		return null;
	}

	private List<GKClientVO> getItems(List<EquipVO> playerItemList)
	{
		List<GKClientVO> voList = new List<GKClientVO> (playerItemList.Count);
		foreach(EquipVO playerItem in playerItemList)
		{
			voList.Add(playerItem);
		}
		return voList;
	}


	/// <summary>
	/// Row index of the piece, or -1 when absent.
	/// </summary>
	public int getItemIndex(EquipVO evo)
	{
		for(int itemIndex = 0; itemIndex < datas.Count; itemIndex++ )
		{
			List<GKClientVO> vos = datas[itemIndex];
			foreach (GKClientVO vo in vos)
			{
				EquipVO equipVO = (EquipVO)vo;
				if(equipVO.PlayerEquipID == evo.PlayerEquipID)
				{
					return itemIndex;
				}
			}
		}
		return -1;
	}

	private void setEquipBuffItem (string buff , string diff, int count, int i)
	{
		PlayerEquipBuffItem item = null;
		// Reuses child i when it exists, otherwise clones the template and adds it to the grid.
		if (i < count) {
			Transform child = grid.GetChild (i);
			if (child != null)
				item = child.GetComponent<PlayerEquipBuffItem> ();
		} else {
			item = GameObject.Instantiate(this.gridItemTemp) as PlayerEquipBuffItem;
			item.gameObject.name = i.ToString ();
			this.grid.AddChild (item.transform);
			
			item.transform.Reset ();
		}
		if (item != null) {
			// An empty value marks a title row with the header background and line; other rows
			// alternate dark and light by index.
			item.isTitle = diff.Length == 0;
			item.gameObject.SetActive(true);
			
			if (item.isTitle) {
				item.bg.spriteName = "common_out_bg";
				item.line.SetActive(true);
			} else {
				item.bg.spriteName = (i % 2 == 0)?"common_table_dark":"common_table_light";
				item.line.SetActive(false);
			}
			
			if (isShowDiff) {
				item.name.text = buff;
				item.value.text = diff;
			} else {
				// Arabic builds convert the text with GKRTL and switch off the label's own RTL
				// conversion.
				if(AppVersion.IS_ARABIC_VERSION){
					item.name.rtlConvert = false;
					item.name.text = "[242217]" +  GKRTL.Convert(buff);
				}else{
					item.name.text = "[242217]" + buff;
				}
				if(AppVersion.IS_ARABIC_VERSION){
					item.value.rtlConvert = false;
					item.value.text = "[242217]" +  GKRTL.Convert(diff);
				}else{
					item.value.text = "[242217]" + diff;
				}
				item.value.effectStyle = UILabel.Effect.None;				
			}
		}
	}
}
