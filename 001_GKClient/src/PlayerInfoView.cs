/*
 * Shows a player's profile panel with stats, avatar, description, throne title, alliance button
 * and eight equipment slots, for either the local player or another player. initUI must run before
 * initData. It stores apivo and sets isOwn, which almost every later method reads, and for another
 * player it builds equipList from the server's equipment entries. initData then fills the labels,
 * slots and title, and starts a once-a-second checkProperty repeat that lasts until clearInvokes.
 * Popups opened from the buttons hide the fire particles, and several of them are given
 * hideCallBack, which turns the particles back on.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using System.Collections.Generic;
using System;

[SELSAVIO.MVC.Register(typeof(PlayerInfoMediator))]
[RequireComponent(typeof(__RegisterMediator))]
[ContentID("player_info_view")]
public class PlayerInfoView : GKContent
{
	/// <summary>
	/// Shown only on the local player's own profile; AfterResizeWindow keeps it placed just right
	/// of the window title.
	/// </summary>
	public UIButton Title_changename_btn;
	public PlayerAvatarView avatarView;
	public UILabel Info_power_value;
    public UILabel Info_power_label;
	public UILabel Info_kills_value;
    public UILabel Info_kills_label;
	public UILabel Info_VIP_value;
    public UILabel Info_VIP_label;
	public UILabel Info_loyalty_value;
    public UILabel Info_loyalty_label;
	public ChangePlayerAvatarListView changeAvatarView;
	public PlayerDescView descView;
	public ParticleSystem fireLeft;
	public ParticleSystem fireRight;
	public GameObject topLine;
	public GameObject bottomLine;
	public UIButton btnAlliance;
    public GameObject titleGroup;    
    public ThroneTitleIco throneTitle;
    public ThroneKingBuff buffs;
	/// <summary>
	/// The per-slot arrays below are indexed by equipment type minus one, so slot 1 is entry 0 and
	/// slot 8 is entry 7.
	/// </summary>
	public UITexture[] equipIcons;
	public UITexture[] equipIconBGs;
	public UILabel[] equipLevels;
	public UISprite[] equipLevelsBg;
	public UISprite[] equipeffect;
	public SpecialEquipTimer[] equipTimer;
	public UIItemTip itemTip;
    public GameObject fire0;
    public GameObject fire1;
	/// <summary>
	/// The profile being shown, stored by initUI and read by nearly every other method here.
	/// </summary>
	public GKServer.ApiPlayerInfoVO apivo { get; set; }
	
	/// <summary>
	/// True when apivo.id equals the local player's id; it decides whether slot data comes from
	/// EquipProxy or from equipList.
	/// </summary>
	private bool isOwn;
	private UILabel title;
	/// <summary>
	/// Found in Awake under the parents of equipIcons[6] and [7] (slots 7 and 8); updatePlayerEquip
	/// shows each lock while the player's level is below that slot's special-equip threshold.
	/// </summary>
	private GameObject specialEquipLock1;
	private GameObject specialEquipLock2;
	/// <summary>
	/// Filled only for another player's profile and read only when isOwn is false; readers also
	/// check apivo.equip_list first, so entries from an earlier profile are not used when the new
	/// one has no list.
	/// </summary>
	private List<GKClient.EquipVO> equipList = new List<GKClient.EquipVO>();
	
	/// <summary>
	/// Needs equipIcons to hold at least eight entries, and needs the parents of entries 6 and 7 to
	/// each have a child named "lock", or Find returns null and .gameObject throws.
	/// </summary>
	public void Awake()
	{
		Info_power_label.text = SELSAVIO.I18N.I18n.T("common.power");
		Info_kills_label.text = SELSAVIO.I18N.I18n.T("common.kills");
		Info_VIP_label.text = SELSAVIO.I18N.I18n.T("common.vip");
		Info_loyalty_label.text = SELSAVIO.I18N.I18n.T("common.loyalty");
        titleGroup.gameObject.SetActive(false);
        buffs.Hide();
		specialEquipLock1= equipIcons[6].transform.parent.Find("lock").gameObject;
		specialEquipLock2= equipIcons[7].transform.parent.Find("lock").gameObject;
	}
	
	public void initUI(GKServer.ApiPlayerInfoVO apivo)
	{
		this.apivo = apivo;
		isOwn = apivo.id == PlayerProxy.Instance.playerId;
		// When viewing another player without an equipment list, equipList is left untouched; the
		// null checks on apivo.equip_list elsewhere keep it from being read.
		if(!isOwn && apivo.equip_list != null){
            equipList.Clear();
            foreach (GKServer.PlayerEqupment pe in apivo.equip_list) {
                // EquipProxy derives the socket and gem arrays from each server entry; they are
                // packed with type id, id, job id and job end time into a client EquipVO.
                int[] holes = EquipProxy.Instance.getEquipInfoHoles (pe);
                int[] gems = EquipProxy.Instance.getEquipInfoGems (pe);
                equipList.Add (new GKClient.EquipVO(pe.e_type_id, pe.id, holes, gems, pe.job_id, pe.job_end_time));
            }
        }
        avatarView.initUI(isOwn);
		descView.initUI(isOwn);
		Title_changename_btn.gameObject.SetActive(isOwn);
		// The bottom line is shown for other players here; the avatar-change open and close
		// handlers also toggle it.
		bottomLine.SetActive(!isOwn);
		changeAvatarView.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// The apivo parameter goes only to avatarView; every other step reads the field set by initUI,
	/// so initUI must be called first with the same profile.
	/// </summary>
	public void initData(GKServer.ApiPlayerInfoVO apivo)
	{
		avatarView.initData(apivo);
		setPlayerInfos();
		hideAllianceButton();
		updatePlayerEquip();
		// The IsInvoking guard keeps repeated initData calls from stacking extra once-a-second
		// checkProperty repeats.
		if(!IsInvoking("checkProperty")) {
			InvokeRepeating("checkProperty", 0.0f, 1f);
		}
        setPlayerTitle();
	}

    /// <summary>
    /// There are three cases: if the profile's title is one PlayerProxy reports through HaveTitle,
    /// the group and title icon are shown; otherwise if the local player (not the viewed one) is
    /// king, the group is shown without the icon; otherwise the group is hidden.
    /// </summary>
    public void setPlayerTitle()
    {
        if (PlayerProxy.Instance.HaveTitle(apivo.title))
        {
            titleGroup.gameObject.SetActive(true);
            throneTitle.gameObject.SetActive(true);            throneTitle.SetThroneTitle((ThroneTitleType)apivo.title);        }        else if (PlayerProxy.Instance.playerVO.IsKing)
        {
            titleGroup.gameObject.SetActive(true);
            throneTitle.gameObject.SetActive(false);
        }
        else
        {
            titleGroup.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Requests title details for the viewed player. When they arrive, fire0 and fire1 are moved to
    /// (0, -10000, 0) while the buff panel is open, and the callback given to SetData moves them
    /// back to their fixed positions.
    /// </summary>
    public void OpenThroneTitleDetails()
    {
        ThroneBattleProxy.Instance.GetThroneTitleInfo(apivo.id,(title) => {
            if (buffs != null)
            {
                fire0.transform.localPosition = new Vector3(0, -10000, 0);                fire1.transform.localPosition = new Vector3(0, -10000, 0);                buffs.Show(0);                buffs.SetData(new ThroneTitleVO() { titleType = (ThroneTitleType)title.title_id, avatar = title.player_icon, playerId = title.player_id, playerName = title.player_name, endTime = title.end_time }, () =>
                {                    fire0.transform.localPosition = new Vector3(475.3f, -471.8f, 0);                    fire1.transform.localPosition = new Vector3(42, -476.6f, 0);                    return;                });
            }
        });
    }

	/// <summary>
	/// The stat values arrive as strings in apivo and are copied directly to the labels.
	/// </summary>
	public void setPlayerInfos()
	{
        descView.initData(apivo);

		Info_power_value.text = apivo.power;
        Info_VIP_value.text = apivo.vip;
		Info_kills_value.text = apivo.kills;
		Info_loyalty_value.text = apivo.loyalty;
	}
	
	/// <summary>
	/// For the local player's own profile the alliance button's active state is left as it is.
	/// </summary>
	private void hideAllianceButton()
	{
		if (!isOwn) {
			btnAlliance.gameObject.SetActive((apivo.alliance_id > 0));
		}
	}
	
	/// <summary>
	/// The label stored here is used by AfterResizeWindow; until this is called, title is null and
	/// the resize does nothing.
	/// </summary>
	public void setWindowTitle(UILabel title)
	{
		this.title = title;
	}
	
	/// <summary>
	/// Runs only while the change-name button is visible. It copies the title's world position,
	/// then shifts the button right in local space by half the title width plus 42; for example, a
	/// title width of 200 gives 100 + 42 = 142.
	/// </summary>
	public override void AfterResizeWindow() 
	{
		if (Title_changename_btn.gameObject.activeSelf && title != null) 
		{
			Title_changename_btn.transform.position = title.transform.position;
			Vector3 p = Title_changename_btn.transform.localPosition;
			// The shift right by one bit is integer halving, so odd widths round down (201 gives
			// 100).
			p.x += (title.width >> 1) + 42;
			Title_changename_btn.transform.localPosition = p;
			
			Title_changename_btn.GetComponent<UIButtonOffset>().mStarted = false;
		}		
	}
	
	public bool IsOwn
	{
		get{return isOwn;}
	}
	
	//close
	public void onClickClose()
	{
		Debug.Log("-----onClickClose");
		GKFrameManager.Instance.Hide("playerinfoview_dialog");
	}
	
	//change name
	public void onClickChangeName()
	{
		GetAndUseItemData _data = new GetAndUseItemData(new int[]{ItemProxy.ID_CHANGE_NAME});
		QuickWindow.instance.Show("player_changename_content", _data, hideCallBack);
		hideFireParticle();
	}
	
	public void onClickSkills()
	{
		// window comes from the GKContent base; the skill screen replaces this content within the
		// same window.
		window.ShowContent("skill_navigation_content", null);
	}
	
	//change avatar
	public void onClickChangeAvatar()
	{
		Debug.Log("-----onClickChangeAvatar");
        // Swaps the avatar display for the avatar picker; clickChangePlayerAvatarClose reverses
        // all three steps.
        avatarView.gameObject.SetActive(false);
		changeAvatarView.show();
		bottomLine.SetActive(true);
	}
	
	//add stamina
	public void onClickAddStamina()
	{
		QuickWindow.instance.Show("fast_use_item_window", ItemProxy.Instance.getAddStaminaItem(), hideCallBack);
		hideFireParticle();
	}
	
	//add action
	public void onClickAddAction()
	{
		QuickWindow.instance.Show("fast_use_item_window", ItemProxy.Instance.getAddActionItem(), hideCallBack);
		hideFireParticle();
	}
	
	//message
	public void onClickMessage()
	{
		// The playername entry fills the placeholder in the localized prompt; the callback sends
		// the typed text to the viewed player's id and returns true.
		Dictionary<string,object> _dic = new Dictionary<string, object>();
		_dic["playername"] = apivo.name;
		
		TopWindow.instance.Show("sendmessage_content", new GKView.SendMessageVO(SELSAVIO.I18N.I18n.T("common.sendmessage", _dic), (_msg) =>
	    {
	        MessageProxy.Instance.SendMessage(apivo.id, _msg, true);
	        return true;
	    }));
	}
	
	//alliance
	public void onClickAlliance()
	{
		// The button only acts when the viewed player belongs to an alliance, matching
		// hideAllianceButton's visibility rule.
		if (apivo.alliance_id > 0) 
		{
			Dictionary<string,object> _dic = new Dictionary<string, object>();
			_dic["id"] = apivo.alliance_id;
			_dic["from"] = 0;
			
			GKFrameManager.Instance.Show("alliance_dialog", "alliance_dialog", _dic, "popbigwindow");
			hideFireParticle();
		}
	}
	
	//sendgift
	public void onClickSendgift()
	{
        PlayerItemData _data = new PlayerItemData();
		_data.type = PlayerItemData.ItemDataType.SENDGIFT;
		_data.isMultiUse = false;
		_data.hideItems = new List<int>(new int[] { ItemProxy.ID_SENDGIFT });
		// The gift dialog receives the recipient's id as a string and their name; ID_SENDGIFT is
		// put in hideItems for that dialog.
		_data.obj = new string[]{apivo.id.ToString(), apivo.name};
		
		GKFrameManager.Instance.Show("playeritemdialog", "player_item", _data, "popbigwindow");
		hideFireParticle();
	}

	/// <summary>
	/// go.name must be the slot's type number as text (1 to 8), or Convert.ToInt32 throws. On the
	/// local player's profile this opens locked-slot notices, forge prompts or the equip list; on
	/// another player's profile it shows a tooltip for the item in that slot.
	/// </summary>
	public void onClickEquip(GameObject go)
	{
		int type = Convert.ToInt32(go.name);
		if(IsOwn){
            int playLevel = apivo.level;
            bool specialEquipLord1 = playLevel < GameConfigGDS.specialEquipLordLevel1;
            bool specialEquipLord2 = playLevel < GameConfigGDS.specialEquipLordLevel2;
            // A special slot is blocked while the level is below its threshold; for example, level
            // 15 with a slot-7 threshold of 20 shows a notice naming level 20 and returns.
            if(((int)EquipTypeConstants.SPECIAL_1 == type && specialEquipLord1)||((int)EquipTypeConstants.SPECIAL_2 == type && specialEquipLord2)){
				Dictionary<string, object> levelArgs = new Dictionary<string, object> ();
                levelArgs ["level"] = (int)EquipTypeConstants.SPECIAL_1 == type ? GameConfigGDS.specialEquipLordLevel1:GameConfigGDS.specialEquipLordLevel2;
				string _desc = SELSAVIO.I18N.I18n.T ("alert.notice.equipslot.limitlevel", levelArgs);
				GKAlert.Show (_desc, SELSAVIO.I18N.I18n.T ("common.notice"), GKClient.ALERT_LEVEL.NOTICE, 2, SELSAVIO.I18N.I18n.T ("common.confirm"));
                return;
            }
            List<GKClient.EquipVO> playePequips = EquipProxy.Instance.getPlayerEquipsByType((EquipTypeConstants)type);
            // With no owned equipment of this type, a player without a blacksmith building gets a
            // toast; otherwise an alert offers a goto action.
            if (playePequips.Count == 0) {
                if (CityProxy.Instance.City.FindBlackSmithBuilding () == null) {
                    ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.unlock.forge"), "common_tanhao");
                }else {
                    string desc = SELSAVIO.I18N.I18n.T ("equipment.player_equipment_empty");
                    GKAlert.Show (desc, string.Empty, GKClient.ALERT_LEVEL.NOTICE, 2, SELSAVIO.I18N.I18n.T ("common.goto"), () => {
                        GKFrameManager.Instance.Hide (window.id);
                        // Types below SPECIAL_1 are normal slots and open that type's list.
                        // Special slots open the activity board only when there is at least one
                        // activity equipment entry, and otherwise show a coming-soon toast.
                        if (type < (int)EquipTypeConstants.SPECIAL_1) {
                            GKFrameManager.Instance.Show ("equip_type_list_dialog", "equip_type_list_content", new EquipTypeListData ((EquipTypeConstants)type, EquipMainTypeConstants.NORMAL));
                        } else {
                            List<EquipClassGDS> list = EquipProxy.Instance.getActivityEquipList ();
                            if(list != null && list.Count > 0){
                                GKFrameManager.Instance.Show ("equip_activity_board_dialog", "equip_activity_board_content");
                            }else{
                                ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("common.comingsoon"), "common_tanhao");
                            }
                        }
                    });
                }
            } else {
                window.ShowContent ("player_equip_list_content", new EquipTypeListData ((EquipTypeConstants)type, EquipMainTypeConstants.PLAYER)); 
            }
        }else{
			// The level label is active only when updatePlayerEquip found an item for this slot,
			// so empty slots show no tooltip.
			if(equipLevels[type-1].gameObject.activeSelf && apivo.equip_list != null){
				GKClient.EquipVO vo = equipList.Find(e => e.equipmentGDS.EQUIP_TYPE == type);
				if(vo != null){
					itemTip.lbltitle.text = vo.Name;
					UITexture equipIco = itemTip.GetComponentInChildren<UITexture>();
					EquipProxy.Instance.loadEquipIconTexture2D(vo, (receive) => {
						equipIco.mainTexture = receive;
					}, equipIco.gameObject);
					UITexture bg = equipIco.transform.Find("ico_quality").GetComponent<UITexture>();
					bg.mainTexture = EquipProxy.Instance.loadIcoBGTexture();
					bg.color = Utils.getQualityColor(vo.equipmentBuffGDS.EQUIP_QUALITY);
					EquipProxy.Instance.setEquipInlay(EquipMainTypeConstants.PLAYER, vo, equipIco, null);
					// The anchor is moved down 186 × uiScale, and sideways by (title width + 241)
					// × uiScale × 0.5 + 42 × uiScale. For example, width 100 at scale 1 gives
					// 170.5 + 42 = 212.5. Even types move left and odd types right; the Arabic
					// build negates width, which mirrors the direction.
					Vector3 _pos = go.transform.position;
					float uiScale = Utils.getChromeUIRootScale();
					_pos.y -= 186 * uiScale;
					float width = (itemTip.lbltitle.width + 115 + 106 + 20) * uiScale * 0.5f + 42*uiScale;
					if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION) {
						width = (itemTip.lbltitle.width + 115 + 106 + 20) * -1 * uiScale * 0.5f + (-42*uiScale);
					}
					_pos.x = (type % 2 == 0) ? (_pos.x - width) : (_pos.x + width);

					// The tooltip takes screen coordinates, so the world position is converted
					// through the camera of the current UICamera.
					UIItemTip.Show(vo.Name, " ", 0, UICamera.current.GetComponent<Camera>().WorldToScreenPoint(_pos));
				}
			}
		}
	}

	public void clickChangePlayerAvatar(int avatar)
	{
		// The chosen avatar index travels with the change-avatar item id, so the item window can
		// apply that avatar.
		GetAndUseItemData _data = new GetAndUseItemData(new int[]{ItemProxy.ID_CHANGE_AVATAR}, avatar);
		QuickWindow.instance.Show("getanduse_item_content", _data, hideCallBack);
		hideFireParticle();
	}
	
	public void clickChangePlayerAvatarClose()
	{
		changeAvatarView.hide();
        avatarView.gameObject.SetActive(true);
		bottomLine.SetActive(false);
	}
	
	/// <summary>
	/// Called every second by the repeat started in initData, to refresh the stamina display.
	/// </summary>
	public void checkProperty()
	{
		avatarView.setStamina();
	}
	
	public void clearInvokes()
	{
		// CancelInvoke with no argument stops every Invoke on this behaviour, including the
		// checkProperty repeat.
		CancelInvoke();
	}
	
	public void hideCallBack()
	{
		showFireParticle();
	}
	
	private void hideFireParticle()
	{
		fireLeft.gameObject.SetActive(false);
		fireRight.gameObject.SetActive(false);
	}
	
	private void showFireParticle()
	{
		fireLeft.gameObject.SetActive(true);
		fireRight.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Updates all eight slots, numbered from 1, so every slot array is indexed equipType-1 and needs at
	/// least eight entries.
	/// </summary>
	public void updatePlayerEquip()
	{
        // Each lock flag is true while the player's level is below the special-equip threshold for
        // that slot.
        int playLevel = apivo.level;
        bool specialEquipLord1 = playLevel < GameConfigGDS.specialEquipLordLevel1;
        bool specialEquipLord2 = playLevel < GameConfigGDS.specialEquipLordLevel2;
        GKClient.EquipVO vo = null;
        int equipType = 1;
        int count = 8;
        
        while (equipType <= count) {
            if(IsOwn){
                // The local player's slots come from EquipProxy's equipped items; another player's
                // come from equipList. Find runs at once, so the lambda sees the current
                // equipType.
                vo = EquipProxy.Instance.getPlayerEquiped((EquipTypeConstants)equipType);
            }else{
				if(apivo.equip_list != null){
					vo = equipList.Find(e => e.equipmentGDS.EQUIP_TYPE == equipType);
				}else{
					vo = null;
				}
			}
            // An empty slot hides its background, level, level background and timer, and shows a
            // per-type empty texture.
            if (vo == null) {
                equipIconBGs[equipType-1].gameObject.SetActive(false);
                equipLevels[equipType-1].gameObject.SetActive(false);
                equipLevelsBg[equipType - 1].gameObject.SetActive(false);
                equipIcons[equipType - 1].mainTexture = EquipProxy.Instance.loadEmptyEquipTexture (equipType);
                equipTimer[equipType-1].gameObject.SetActive(false);
            }else {
                equipIconBGs[equipType-1].gameObject.SetActive(true);
                equipLevels[equipType-1].gameObject.SetActive(true);
                equipLevelsBg[equipType-1].gameObject.SetActive(true);
                loadEquipIcon (equipType, vo);
                // The background texture is shared and is tinted with the item's quality color.
                equipIconBGs [equipType-1].mainTexture = EquipProxy.Instance.loadIcoBGTexture (); 
                equipIconBGs [equipType-1].color = Utils.getQualityColor (vo.equipmentBuffGDS.EQUIP_QUALITY);
                equipLevels [equipType-1].text = SELSAVIO.I18N.I18n.T ("common.lv") + vo.equipmentGDS.EQUIP_LV;
				// Special-equip timers are shown only on the local player's profile.
				if(isOwn){
					equipTimer[equipType-1].setSpecialEquipTime(vo);
				}else{
					equipTimer[equipType-1].gameObject.SetActive(false);
				}
            }
            // Slot effects change only for the local player and are left untouched for other
            // players. A special slot shows its effect only when the tip rule matches and the slot
            // is unlocked.
            if(IsOwn){
                if(EquipProxy.Instance.IsMatchEquipTipsRule((EquipTypeConstants)equipType)){
                    if (equipType < (int)EquipTypeConstants.SPECIAL_1) {
                        equipeffect [equipType-1].gameObject.SetActive (true);
                    } else if ((int)EquipTypeConstants.SPECIAL_1 == equipType) {
                        equipeffect [equipType-1].gameObject.SetActive (!specialEquipLord1);
                    } else if ((int)EquipTypeConstants.SPECIAL_2 == equipType) {
                        equipeffect [equipType-1].gameObject.SetActive (!specialEquipLord2);
                    }
                }else {
                    equipeffect [equipType-1].gameObject.SetActive (false);
                }
            }
            equipType ++;
        }
		// Locks are set once after all eight slots, using the same level flags computed at the
		// top.
		specialEquipLock1.SetActive (specialEquipLord1);
		specialEquipLock2.SetActive (specialEquipLord2);
	}
	
	/// <summary>
	/// i is the 1-based slot type; the icon reference is captured so the async texture load fills
	/// the right slot.
	/// </summary>
	private void loadEquipIcon(int i, GKClient.EquipVO vo)
	{
		UITexture icon = equipIcons [i-1];
		EquipProxy.Instance.loadEquipIconTexture2D (vo, (receive) => {
			icon.mainTexture = receive;
		}, icon.gameObject);
	}
}
