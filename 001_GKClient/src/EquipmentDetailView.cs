/*
 * Shows a detail popup for either an equipment entry or a gem item. InitUI picks the value object
 * by type code, fills the icon, name and buffs table, shows one of four panel layouts and starts
 * an opening scale tween on the window. The list view pulls its rows through ItemForRowAtIndexPath
 * and GetTotalNum, both of which read the buffs table that InitUI sets, so InitUI has to run
 * before the list reloads. Equip and unequip clicks go out through EquipHandler and
 * UnEquipHandler, which the mediator fills in. Closing plays the same tween in reverse, and the
 * finish of that reverse play closes the window.
 */
using System;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;

[Register(typeof(EquipmentDetailViewMediator))]
[ContentID("equip_detail_content")]
[UnityEngine.RequireComponent(typeof(__RegisterMediator))]
public class EquipmentDetailView : GKContent {

	/// <summary>
	/// Attached by the mediator. OnEquip invokes it with the player equipment id when the equipment
	/// is not yet equipped.
	/// </summary>
	public System.Action<long> EquipHandler;
	/// <summary>
	/// Invoked with the player equipment id and the equipment type when the equipment is already
	/// equipped.
	/// </summary>
	public System.Action<long, int> UnEquipHandler;
	
	public UILabel lblTitle;
	public UILabel lblEquip;
	public UILabel lblBreak;
	public UILabel lblDetail;
	public UILabel lblEquipName;
	public UITexture ico;
	public UITexture icoBG;
	public GameObject equip;
	public GameObject collection;
	public UILabel lblChangeEquip;
	public UILabel lblCollectTitle;
	public UILabel lblOk;
	public GameObject iap;
	public GKListView listView;
	public EquipDetailItem detailItemTemplate;
	public UIButton btnEquip;
	public UIButton btnBreak;
	public UIButton btnDetail;
	public GameObject equipmentAnim;
	public UITexture texEquipInlayBase;
	public UILabel lblGemLevel;
	public SpecialEquipTimer specialTimer;
	
	private GKClient.EquipVO equipVO;
	private GKClient.ItemVO itemVO;
	private int type;
	/// <summary>
	/// Buff rows for the list view; its first dimension is the row count. InitUI fills it from the
	/// equipment or from the gem.
	/// </summary>
	private string[,] buffs;

	/// <summary>
	/// Stays false until the opening tween has finished once. It gates OnClose and tells OnFinish
	/// whether a finish belongs to the opening play or to the reverse play.
	/// </summary>
	private bool isReverse;

	void Awake ()
	{
		lblBreak.text = I18n.T ("common.breakitem");
		lblOk.text = I18n.T ("common.ok");
		
		// Both data source callbacks read buffs, which InitUI sets before it reloads the list.
		listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;
		listView.numOfRows = GetTotalNum;
	}
	
	public void InitUI (object vo, int type)
	{
		// Both value objects are cleared first, so a reused view keeps neither object from an
		// earlier call.
		this.itemVO = null;
		this.equipVO = null;

		// Type 3 means a gem item. Every other code carries an equipment value object.
		if (type == 3) {
			this.itemVO = (GKClient.ItemVO)vo;
		} else {
			this.equipVO = (GKClient.EquipVO)vo;
		}
		this.type = type;

		// The gem level label is hidden by default and is shown again only for gem items.
		this.lblGemLevel.gameObject.SetActive (false);
		if (this.equipVO != null) {

			EquipProxy.Instance.loadEquipIconTexture2D (this.equipVO, delegate(Texture2D receive) {
				ico.mainTexture = receive;
			}, ico.gameObject);

			this.icoBG.gameObject.SetActive (true);
			icoBG.mainTexture = EquipProxy.Instance.loadIcoBGTexture();
			icoBG.color = Utils.getQualityColor (this.equipVO.equipmentBuffGDS.EQUIP_QUALITY);

			this.lblEquipName.text = I18n.T ("common.lv") + this.equipVO.equipmentGDS.EQUIP_LV.ToString () + " " + this.equipVO.Name;

			// getEquipBuffs receives true only for type 1, the congratulation case.
			this.buffs = this.equipVO.getEquipBuffs (type == 1); 
			// The inlay display uses PLAYER for every type except 2, which uses NORMAL.
			EquipMainTypeConstants EMTC = EquipMainTypeConstants.PLAYER;
			if(this.type == 2){
				EMTC = EquipMainTypeConstants.NORMAL;
			}
			EquipProxy.Instance.setEquipInlay (EMTC, this.equipVO, this.texEquipInlayBase, null);

		} else if (this.itemVO != null) {
			
			// Only gems get an icon, a name and buffs here. Other item kinds leave those fields as
			// they were.
			if(EquipProxy.Instance.isGem(this.itemVO.id)){
				
				EquipProxy.Instance.loadGemIconTexture2D (this.itemVO.id, delegate(Texture2D receive) {
					ico.mainTexture = receive;
				}, ico.gameObject);
				
				this.icoBG.gameObject.SetActive (true);
				icoBG.mainTexture = ItemProxy.Instance.loadIcoBGTexture(this.itemVO);
				icoBG.color = Utils.getQualityColor (this.itemVO.quality);
				this.lblEquipName.text = this.itemVO.name;
				
				this.buffs = EquipProxy.Instance.getGemBuffs(this.itemVO.id);

				this.lblGemLevel.gameObject.SetActive (true);
				this.lblGemLevel.text = string.Empty;
			}
			
			// Hides any EquipInlay found under the parent of the inlay base, so no inlay display
			// shows for items.
			var texBase = this.texEquipInlayBase.transform.parent.GetComponentInChildren<EquipInlay>();
			if(texBase != null){
				texBase.gameObject.SetActive(false);
			}
		}
		
		// Type 1 shows the collection panel, types 2 and 3 show the iap panel, and any other code
		// shows the equip panel. Only type 2 and the default case call RefreshUI, which works on
		// equipVO.
		if (type == 1) {

			this.iap.SetActive (false);
			this.equip.SetActive (false);
			this.collection.SetActive (true);
			this.lblChangeEquip.text = I18n.T ("equipment.equip_now");
			this.lblCollectTitle.text = I18n.T ("equipment.player_got_equipment_congratuation");
			this.lblTitle.text = I18n.T ("common.congratulation");

			equipmentAnim.SetActive(false);
		} else if (type == 2) {

			this.lblTitle.text = I18n.T("common.equipment.detail");
			this.iap.SetActive (true);
			this.equip.SetActive (false);
			this.collection.SetActive (false);

			equipmentAnim.SetActive(false);
			this.RefreshUI();
		} else if (type == 3) {
			
			this.lblTitle.text = I18n.T("common.gem.detail");
			this.iap.SetActive (true);
			this.equip.SetActive (false);
			this.collection.SetActive (false);

			equipmentAnim.SetActive(false);
		} else {

			this.lblTitle.text = I18n.T("common.equipment.detail");
			this.iap.SetActive (false);
			this.equip.SetActive (true);
			this.collection.SetActive (false);

			equipmentAnim.SetActive(false);
			this.RefreshUI();
		}
		
		// The reload runs after buffs is set, so the row count matches the new data.
		this.listView.ReloadData ();

		this.PlayAnimation ();
		
		// The special timer is updated for equipment and hidden for items. It is optional and
		// checked for null in both cases.
		if (this.equipVO != null) {
			if (specialTimer != null) {
				specialTimer.setSpecialEquipTime (equipVO);
			}
		} else {
			if (specialTimer != null) {
				specialTimer.gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Adds a TweenScale on the window that scales from 0.25 to 1, taking 0.3 s for type 1 and 0.15
	/// s otherwise. OnFinish is hooked by method name and handles each finish of this tween.
	/// </summary>
	private void PlayAnimation () {

		TweenScale tween = this.window.gameObject.AddComponent<TweenScale>();
		tween.duration = (this.type == 1 ? 0.3f : 0.15f);
		tween.from = new Vector3(0.25f, 0.25f, 0.25f);
		tween.to = new Vector3(1f, 1f, 1f);

		EventDelegate evtDelegate = new EventDelegate();
		evtDelegate.target = this;
		evtDelegate.methodName = "OnFinish";
		tween.onFinished.Add(evtDelegate);
	}

	/// <summary>
	/// Ignored until the opening tween has finished. After that it plays the scale tween backwards,
	/// and the next OnFinish closes the window.
	/// </summary>
	public void OnClose () {
		if (!isReverse) {
			return;
		}
		var tween = this.window.gameObject.GetComponent<TweenScale>();
		tween.PlayReverse();
	}

	/// <summary>
	/// The first finish only arms isReverse. A later finish, after PlayReverse, disposes the
	/// window.
	/// </summary>
	private void OnFinish () {

		if (!isReverse) {
			isReverse = true;
		} else {
			Dispose();
		}
	}

	private void Dispose () {
		// Removing the tween keeps OnClose's GetComponent lookup from finding a stale TweenScale
		// if the window is shown again.
		UnityEngine.Object.Destroy(this.window.gameObject.GetComponent<TweenScale>());
		this.window.CloseWindow();
	}

	public void OnEquipmentAnimFinished()
	{
		equipmentAnim.SetActive(false);
	}
	
	/// <summary>
	/// Reuses a dequeued cell when one is available and otherwise creates one from the template.
	/// The cell gets the whole buffs table plus its row index.
	/// </summary>
	public IListItem ItemForRowAtIndexPath (GKListView listView, int index) {
		
		EquipDetailItem cell = listView.DequeueReusableItem (EquipDetailItem.TypeName) as EquipDetailItem;
		if (cell == null) {
			cell = listView.CreateNewItem (this.detailItemTemplate) as EquipDetailItem;
		}
		
		cell.SetData (buffs, index);
		
		return cell;
	}
	
	/// <summary>
	/// Row count is the first dimension of buffs; for example, a [3,2] table gives 3 rows.
	/// </summary>
	public int GetTotalNum (GKListView listView) {
		return buffs.GetLength (0);
	}
	
	public void RefreshUI () {

		// Only equipment has buttons to refresh.
		if (equipVO == null) {
			return;
		}

		// One button toggles between the two actions. The label follows isEquiped, and OnEquip
		// branches on the same flag.
		if (equipVO.isEquiped) {
			this.lblEquip.text = I18n.T ("common.unequip");
		} else {
			this.lblEquip.text = I18n.T ("common.equip");
		}

		// With a set, three buttons sit at x 111, 274 and 437. Without one, the detail button is
		// hidden and the other two move to x 172 and 372. Only x changes.
		var equipSetGDS = EquipProxy.Instance.getEquipSetGDS(this.equipVO.equipmentBuffGDS.EQUIP_ID);
		if (equipSetGDS != null) {
			this.btnDetail.gameObject.SetActive (true);
			this.lblDetail.text = I18n.T ("equip.set.detail");
			
			var buttonPos = this.btnEquip.transform.localPosition;
			buttonPos.x = 111;
			this.btnEquip.transform.localPosition = buttonPos;
			
			buttonPos = this.btnBreak.transform.localPosition;
			buttonPos.x = 274;
			this.btnBreak.transform.localPosition = buttonPos;
			
			buttonPos = this.btnDetail.transform.localPosition;
			buttonPos.x = 437;
			this.btnDetail.transform.localPosition = buttonPos;
		} else {
			this.btnDetail.gameObject.SetActive (false);
			
			var buttonPos = this.btnEquip.transform.localPosition;
			buttonPos.x = 172;
			this.btnEquip.transform.localPosition = buttonPos;
			
			buttonPos = this.btnBreak.transform.localPosition;
			buttonPos.x = 372;
			this.btnBreak.transform.localPosition = buttonPos;
		}
		this.listView.ReloadData ();
	}
	
	/// <summary>
	/// Branches on the current equipped flag. The handler it calls must already be attached, which
	/// the mediator does in OnRegister.
	/// </summary>
	public void OnEquip () {
		if (equipVO.isEquiped) {
			UnEquipHandler(equipVO.PlayerEquipID, equipVO.equipmentGDS.EQUIP_TYPE);
		} else {
			EquipHandler(equipVO.PlayerEquipID);
		}
	}
	
	public void OnBreakItem () {
		EquipProxy.Instance.OnBreakEquip (equipVO, btnBreak.gameObject, btnEquip.gameObject);
	}
	
	/// <summary>
	/// Looks the set up again. Does nothing when the equipment belongs to no set.
	/// </summary>
	public void OnDetailItem () {
		
		var setGDS = EquipProxy.Instance.getEquipSetGDS(this.equipVO.equipmentBuffGDS.EQUIP_ID);
		if (setGDS != null) {
			var setVO = new GKClient.EquipSetVO(setGDS.EQUIP_SET);
			GKFrameManager.Instance.Show("equip_set_detail_dialog", "equip_set_detail_content", setVO, "popbigwindow");
		}
	}

	/// <summary>
	/// Hides this window, then opens the player equipment list filtered to this equipment's type
	/// and passes the current id.
	/// </summary>
	public void OnChangeEquip () {
		GKFrameManager.Instance.Hide (this.window.id);
		
		GKFrameManager.Instance.Show("player_equip_list_dialog", "player_equip_list_content", 
		                             new EquipTypeListData((EquipTypeConstants)equipVO.equipmentGDS.EQUIP_TYPE, EquipMainTypeConstants.PLAYER, equipVO.PlayerEquipID, null), "popbigwindow");
	}

	public void OnClickOk () {
		GKFrameManager.Instance.Hide (this.window.id);
	}

	/// <summary>
	/// Reads equipVO, so it holds a value only while the view shows equipment, that is, for any
	/// type other than 3.
	/// </summary>
	public long EquipID {
		get {
						return equipVO.PlayerEquipID;
				}
	}

}
