/*
 * Shows a horizontal list of equipment for one equipment category, in one of two kinds of mode.
 * Three modes list catalog entries to craft (normal, activity, suit), and player mode lists the
 * player's own pieces so they can equip or unequip them. The mediator unpacks an EquipTypeListData
 * and calls clearData and then initData on the view. initData fills the shared datas list with
 * EquipVO rows and reloads the list, and ItemForRowAtIndexPath passes each row to an
 * EquipTypeItem. Item button clicks travel up through SendMessageUpwards to clickEquipButton. In
 * player mode, equipmentAniStatus and Invoke timers chain a focus-scroll, a glow tween and a
 * scroll back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using GKClient;
using SELSAVIO.MVC;

/// <summary>
/// One list row. initData must run first, because setData, setCraft and setEquipStatus all read the
/// equipVO and type that it stores.
/// </summary>
public class EquipTypeItem : ViewListItem
{
	/// <summary>
	/// Hides the base class's static name; the Type override returns it.
	/// </summary>
	public new static string TypeName = "EquipTypeItem";
	public override string Type
    {
        get
        {
			return TypeName;
        }
    }
	public new UITexture ico;
	public UILabel name;
	public UILabel lblCraft;
	public UILabel lblBuffs;
	public GameObject body;
	public GameObject workerGroup;
	public UILabel lblTime;
	public UITexture quality;
	public GameObject equipStatus;
	public GameObject craft;
	public GameObject player;
	public GameObject normal;
	public GameObject empty;
	public GameObject button;
	public UILabel lblEmptyContent;
	public Vector2 inlayPos;
	public SpecialEquipTimer specialTimer;

	/// <summary>
	/// Result of getSetCraftStatus. The code treats 2 as craftable (green "craft" button) and 1 as
	/// a craft in progress that shows the worker timer. Any other value shows a yellow "view"
	/// button.
	/// </summary>
	private int craftStatus;
	private Worker worker;
	private EquipMainTypeConstants type;
	/// <summary>
	/// Together with invertFill, holds the looping fill state that updateBlueTime writes into the
	/// blueTime sprite.
	/// </summary>
	private float fillAmount = 0;
	private bool invertFill = false;
	public UISprite blueTime;
    public EquipVO equipVO { get; set; }

	public override void initUI ()
	{
        transform.Reset();
    }

	/// <summary>
	/// An entry with a non-zero ID but no buff data is logged and left unstyled. ID 0 is allowed
	/// through because player mode uses it as the empty-slot placeholder.
	/// </summary>
	public void initData(EquipVO equipVO, EquipMainTypeConstants type)
	{
		this.equipVO = equipVO;
		this.type = type;

        if(equipVO.ID != 0 && equipVO.equipmentBuffGDS == null)
        {
            Debug.Log("-----Equip id:" + equipVO.ID + " is not exist!");
            return;
        }

        gameObject.name = equipVO.ID.ToString();

		if(type == EquipMainTypeConstants.PLAYER)
		{
			craft.SetActive(false);
			player.SetActive(true);
			equipStatus.SetActive(true);
		}
		else
		{
			craft.SetActive(true);
			player.SetActive(false);
			equipStatus.SetActive(false);
			// setEquipStatus only tints the background in player mode, so the other modes reset it
			// to white here.
			setBGColor(Color.white);
		}

		setData();
		setCraft();
		setEquipStatus();

		if(specialTimer != null)
		{
			specialTimer.setSpecialEquipTime(this.equipVO);
		}
	}
	
	/// <summary>
	/// callback is only forwarded to setEquipInlay. The placeholder row never reaches that call, so
	/// the callback is not invoked for it.
	/// </summary>
	public void setData(Action callback = null)
	{
		// In player mode, ID 0 is the trailing placeholder appended by updatePlayerEquipList, so
		// the empty panel replaces the normal content.
		if(type == EquipMainTypeConstants.PLAYER && equipVO.ID == 0)
		{
			normal.SetActive(false);
			empty.SetActive(true);
			lblEmptyContent.text = I18n.T("equipment.player_equipment_empty");
		}
		else
		{
			normal.SetActive(true);
			empty.SetActive(false);
		}

		if(normal.activeSelf)
		{
			// The icon arrives through a delegate from the proxy, and this row's gameObject is
			// passed along with the request.
			EquipProxy.Instance.loadEquipIconTexture2D(equipVO, delegate(Texture2D receive)
			{
				ico.mainTexture = receive;
			}, gameObject);
			name.text = I18n.T("common.lv") + equipVO.equipmentGDS.EQUIP_LV + "\n" + equipVO.Name;
			lblBuffs.text = equipVO.getEquipBuffsString(type == EquipMainTypeConstants.PLAYER).ToString();

			if(type == EquipMainTypeConstants.PLAYER)
			{
                quality.mainTexture = EquipProxy.Instance.loadIcoBGTexture();
				quality.color = Utils.getQualityColor(equipVO.equipmentBuffGDS.EQUIP_QUALITY);
            }
		}

		// The placeholder hides any EquipInlay under the icon's parent. Real entries let the proxy
		// build or refresh the inlay.
		if(type == EquipMainTypeConstants.PLAYER && equipVO.ID == 0)
		{
			EquipInlay inlay = ico.transform.parent.GetComponentInChildren<EquipInlay>();
			if(inlay != null)
				inlay.gameObject.SetActive(false);
		}
		else
		{
            EquipProxy.Instance.setEquipInlay(type, equipVO, ico, callback);

		}
	}

	/// <summary>
	/// Runs every frame but only animates while the blueTime sprite is active.
	/// </summary>
	public void Update()
	{
		if(blueTime.gameObject.activeSelf)	updateBlueTime();
	}

	public void setCraft()
	{
		if(type != EquipMainTypeConstants.PLAYER)
		{
			setCraftStatus();
			lblCraft.text = I18n.T(craftStatus == 2 ? "common.craft" : "common.view");
			var img  = craftStatus == 2 ? "greenbtn" : "yellowbtn";
			var parent = lblCraft.transform.parent;
			parent.GetComponent<UISprite>().spriteName = img;
			parent.GetComponent<UIButton>().normalSprite = img;
			lblCraft.color = craftStatus == 2 ? new Color(159f/255, 220f/255, 185f/255, 1) : new Color(252f/255, 1, 204/255f, 1);
			lblCraft.effectColor = craftStatus == 2 ?  new Color(6/255f, 27f/255, 18f/255, 1) : new Color(67f/255, 36f/255, 0, 1);
			updateCraft();
		}
	}

	public void setEquipStatus()
	{
		if(type == EquipMainTypeConstants.PLAYER)
		{
			equipStatus.gameObject.SetActive(equipVO.isEquiped);
			setBGColor(equipVO.isEquiped ? new Color(0, 0.5f, 1) : Color.white);

			if(normal.activeSelf)	lblCraft.text = I18n.T(equipVO.isEquiped ? "common.unequip" : "common.equip");
			else	lblCraft.text = I18n.T("common.goto");
		}
	}

	/// <summary>
	/// Status 1 starts UpdateTimeLeft immediately and then once per second. The IsInvoking guard
	/// keeps repeated setCraft calls from stacking schedules.
	/// </summary>
	private void updateCraft()
	{
		if(craftStatus == 1)
		{
			workerGroup.gameObject.SetActive(true);
			if(!IsInvoking("UpdateTimeLeft"))	InvokeRepeating("UpdateTimeLeft", 0, 1);
		}
		else
		{
			workerGroup.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Each frame writes the fill and then adds 0.025. After about 41 frames the value passes 1.02
	/// (e.g. 1.025) and wraps to 0.025, and the invert flag flips, so the sweep alternates
	/// direction.
	/// </summary>
	public void updateBlueTime()
	{
		blueTime.fillAmount = fillAmount;
		fillAmount += 0.025f;
		if(fillAmount > 1.02f)
		{
			fillAmount -= 1;
			invertFill = !invertFill;
			blueTime.invert = invertFill;
		}
	}
	/// <summary>
	/// Stops its own repeating schedule and hides the timer once there is no worker, the time left
	/// reaches 0, or the worker has no equipWorker.
	/// </summary>
	void UpdateTimeLeft()
	{      
		if(worker != null && worker.Lefttime > 0 && worker.equipWorker != null)
		{
			lblTime.text = Formatter.FormatTime(worker.Lefttime, false);
		}
		else
		{
			CancelInvoke("UpdateTimeLeft");
			workerGroup.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Reads the city's current equipment craft worker and combines it with this entry to get
	/// craftStatus.
	/// </summary>
	private void setCraftStatus()
	{
		worker = CityProxy.Instance.getEquipCraftWorker();
		craftStatus = EquipProxy.Instance.getSetCraftStatus(worker, equipVO);
	}

	/// <summary>
	/// Cancels the one-second timer so it does not keep firing on a destroyed row.
	/// </summary>
	public void OnDestroy()
	{
		if(IsInvoking("UpdateTimeLeft"))	CancelInvoke("UpdateTimeLeft");
	}

	public void onItemClick()
	{
		
	}

	/// <summary>
	/// The message reaches EquipTypeListView.clickEquipButton on a parent object.
	/// </summary>
	public void onClickButton()
	{
		SendMessageUpwards("clickEquipButton", equipVO);
	}

	/// <summary>
	/// Looks up the child named "bg" by name on every call.
	/// </summary>
	private void setBGColor(Color color)
	{
		transform.Find("bg").GetComponent<UISprite>().color = color;
	}

    /// <summary>
    /// The view answers this message by scrolling back to the first row.
    /// </summary>
    public void OnEquipmentTweenFinished()
    {
        SendMessageUpwards("PlayEquipmentAniFinished");
    }

    /// <summary>
    /// Uses the TweenColor on the "bg" child, or the icon's when there is no such child.
    /// ResetToBeginning makes each replay start from the tween's first frame.
    /// </summary>
    public void playEquipmentAni(bool isPlayEquipmentAni)
    {
        if (isPlayEquipmentAni)
        {
            var bgTransform = transform.Find("bg");
            TweenColor tweenColor = null;
            if (bgTransform == null)
                tweenColor = ico.transform.GetComponent<TweenColor>();
            else
                tweenColor = bgTransform.GetComponent<TweenColor>();
            tweenColor.ResetToBeginning();
            tweenColor.Play();
        }
    }
}

/// <summary>
/// Payload handed to the mediator's OnCreate and OnBack. equips is only read in activity and suit
/// modes, where setTitles also reads equips[0].
/// </summary>
public class EquipTypeListData
{
	public EquipTypeConstants equipType;
	public EquipMainTypeConstants viewType;
	public long playerEquipmentID;
	public List<EquipClassGDS> equips;

	public EquipTypeListData(EquipTypeConstants equipType, EquipMainTypeConstants viewType, long playerEquipmentID = 0, List<EquipClassGDS> equips = null)
	{
		this.equipType = equipType;
		this.viewType = viewType;
		this.playerEquipmentID = playerEquipmentID;
		this.equips = equips;
	}
}

[Register(typeof(EquipTypeListViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
[ContentID("equip_type_list_content")]
public class EquipTypeListView : BaseListView 
{
	/// <summary>
	/// Seconds of focus-scroll per row index. For example, row 5 scrolls over 5 × 0.08 = 0.4 s.
	/// </summary>
	public const float FOCUS_SPEED = 0.08f;
	public UILabel lblSliverValue;
	public UILabel lblStorageBox;
	public UILabel lblPlayerEquipmentStatus;
	public UIHelpContent helpContent;
	public UIButton btnHelp;
	public UIButton btnBuy;
	public UILabel lblBuy;

	private EquipTypeConstants equipType;
	private long playerEquipmentID;
	/// <summary>
	/// Holds an EquipmentAniStatus as an int. checkEquipmentAniStatus moves it from noAnimation to
	/// hasCollectionAniInit, and focusEquipment moves it on to isPlaying, so the focus animation
	/// starts at most once per view instance.
	/// </summary>
	private int equipmentAniStatus;

	public EquipMainTypeConstants type {get;set;}

	/// <summary>
	/// datas is created here. OnCreate clears it, and the non-player branches of initData only
	/// append to it.
	/// </summary>
	public void Awake()
	{
		base.Awake();

		datas = new List<GKClientVO>();
		lblStorageBox.text = I18n.T("storagebox.tab.material");
	}
	
	public void initData(EquipTypeConstants equipType, EquipMainTypeConstants type, long playerEquipmentID, List<EquipClassGDS> equips)
	{
		initUI();
		setSliverValue();
		
		this.equipType = equipType;
		this.type = type;
		this.playerEquipmentID = playerEquipmentID;

		List<EquipClassGDS> sortList = null;

		// Each listed class is turned into a fresh EquipVO built from the buff row of the same
		// class with quality 6. Classes that have no such row are skipped.
		if(type == EquipMainTypeConstants.NORMAL)
		{
			lblPlayerEquipmentStatus.gameObject.SetActive(false);
			lblStorageBox.transform.parent.gameObject.SetActive(true);
			lblSliverValue.transform.parent.gameObject.SetActive(true);
			btnHelp.gameObject.SetActive(false);
			btnBuy.gameObject.SetActive(false);

			sortList = EquipProxy.Instance.getNormalEquipList(equipType);
			EquipProxy.Instance.sorlEquipmentList(sortList);

			foreach(EquipClassGDS equip in sortList)
			{
				EquipGDS equipGDS = GDSManager.Instance.equipmentBuffGDS.Find(delegate(EquipGDS e)
				{
					return e.EQUIP_CLASS == equip.EQUIP_CLASS && e.EQUIP_QUALITY == 6;
				});

				if(equipGDS != null)	datas.Add(EquipProxy.Instance.getNewEquipVO(equipGDS.EQUIP_ID));
			}

			//根据等级自动移动到合适的位置
			MoveToFitLevel();
		}
		else if(type == EquipMainTypeConstants.ACTIVITY)
		{
			lblPlayerEquipmentStatus.gameObject.SetActive(false);
			lblStorageBox.transform.parent.gameObject.SetActive(true);
			lblSliverValue.transform.parent.gameObject.SetActive(true);
			btnHelp.gameObject.SetActive(false);
			btnBuy.gameObject.SetActive(true);
			lblBuy.text = I18n.T("common.buy");

			// Sorting runs before the null check. When equips is null, nothing is added and
			// MoveToFitLevel does not run, so the list is not reloaded here.
			EquipProxy.Instance.sorlEquipmentList(equips);

			if(equips != null)
			{
				foreach(EquipClassGDS equip in equips)
				{
					if(equip.IS_OPEN == 0)	continue;

					EquipGDS equipGDS = GDSManager.Instance.equipmentBuffGDS.Find(delegate(EquipGDS e)
					{
						return e.EQUIP_CLASS == equip.EQUIP_CLASS && e.EQUIP_QUALITY == 6;
					});
					
					if(equipGDS != null)	datas.Add(EquipProxy.Instance.getNewEquipVO(equipGDS.EQUIP_ID));
				}
			
				//根据等级自动移动到合适的位置
				MoveToFitLevel();
			}
		}
		else if(type == EquipMainTypeConstants.SUIT)
		{
			lblPlayerEquipmentStatus.gameObject.SetActive(false);
			lblStorageBox.transform.parent.gameObject.SetActive(true);
			lblSliverValue.transform.parent.gameObject.SetActive(true);
			btnHelp.gameObject.SetActive(true);
			btnBuy.gameObject.SetActive(false);

			EquipProxy.Instance.sorlEquipmentList(equips);

			if(equips != null)
			{
				foreach(EquipClassGDS equip in equips)
				{
					// Classes whose IS_OPEN is 0 are left out of the list.
					if(equip.IS_OPEN == 0)	continue;

					EquipGDS equipGDS = GDSManager.Instance.equipmentBuffGDS.Find(delegate(EquipGDS e)
					{
						return e.EQUIP_CLASS == equip.EQUIP_CLASS && e.EQUIP_QUALITY == 6;
					});

					if(equipGDS != null)	datas.Add(EquipProxy.Instance.getNewEquipVO(equipGDS.EQUIP_ID));
				}
				
				//根据等级自动移动到合适的位置
				MoveToFitLevel();
			}
		}
		else
		{
			// Player mode builds and reloads its rows inside updatePlayerEquipList.
			updatePlayerEquipList();
		}

		setEmptyWarning();
	}

	public void setSliverValue()
	{
		if(type != EquipMainTypeConstants.PLAYER) lblSliverValue.text = PlayerProxy.Instance.GetSilver();
	}

	/// <summary>
	/// Casts datas[index] to EquipVO, so every entry must be one. The first row's button is tagged
	/// for the tutorial highlight.
	/// </summary>
	public override ViewListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
		EquipTypeItem item = (EquipTypeItem)base.ItemForRowAtIndexPath(listView, index);
		item.initData((EquipVO)datas[index], type);
		if(index == 0)	item.button.GetComponent<TutorialHighlightTargetMarker>().ID = "FlangedButton";
		return item;
    }

	/// <summary>
	/// A call with isEquip true and an equipped piece present keeps the current rows. It refreshes
	/// the status text and plays the glow, then leaves the rebuild to PlayEquipedListview two
	/// seconds later. Any other call rebuilds datas at once.
	/// </summary>
	public void updatePlayerEquipList(bool isEquip = false)
	{
		if(type == EquipMainTypeConstants.PLAYER)
		{
			lblPlayerEquipmentStatus.gameObject.SetActive(true);
			lblStorageBox.transform.parent.gameObject.SetActive(false);
			lblSliverValue.transform.parent.gameObject.SetActive(false);
			btnHelp.gameObject.SetActive(false);
			btnBuy.gameObject.SetActive(false);

			List<EquipVO> list = EquipProxy.Instance.getPlayerEquipsByType(equipType);
            var equipedItem = list.Find((e) => e.isEquiped);

            if (isEquip && equipedItem != null)
            {
                updateEquipStatus(list);
                playColllectionEquipment(equipedItem);
            }

            else
            {
                EquipProxy.Instance.sorlEquipmentList(list);
                // The placeholder with ID 0 becomes the last row. Its button opens the crafting
                // list instead of equipping.
                list.Add(new EquipVO(0, 0, null, null, 0, 0));

                if (datas.Count > 0)	datas.Clear();
                foreach(EquipVO vo in list)
                {
                    datas.Add(vo);
                }

                updateEquipStatus(list);
               // Must run before focusEquipment so that a non-zero playerEquipmentID arms the
               // one-time focus animation.
               checkEquipmentAniStatus();
                listView.ResetPosition();
                listView.ReloadData();
                this.focusEquipment();
            }
        }
	}

	public void clickItem(string id)
	{
		Debug.Log("-----Click item: " + id);
	}

	/// <summary>
	/// Outside player mode, any row opens the crafting content. In player mode, the placeholder
	/// either shows an upgrading alert or closes this window and opens a new one in normal mode for
	/// the same category. Real items send an equip or unequip request, and the list refreshes when
	/// player_equip_change arrives.
	/// </summary>
	public void clickEquipButton(EquipVO equipVO)
	{
		if(type != EquipMainTypeConstants.PLAYER)
		{
			window.ShowContent("equip_crafting_content", equipVO);
		}
		else
		{
			if(equipVO.ID == 0)
			{
				if(EquipProxy.Instance.IsBlacksmithUpgrade())
				{
					GKAlert.Show(I18n.T("alert.notice.blacksmith.upgrading"), I18n.T("common.notice"));
				}
				else
				{
					GKFrameManager.Instance.Hide(window.id);
					GKFrameManager.Instance.Show("equip_type_list_dialog", "equip_type_list_content", new EquipTypeListData(equipType, EquipMainTypeConstants.NORMAL), "popbigwindow");
				}
			}
			else
			{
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
	}
	

	public void OnClickStorageBox()
	{
		GKFrameManager.Instance.Hide(window.id);
		EquipProxy.Instance.switchToMaterialWindow();
	}

	public void OnClickHelp()
	{
		btnHelp.gameObject.SetActive(false);
		helpContent.Show();
	}

	/// <summary>
	/// The buy button is only shown in activity mode. The purchase target comes from the first row,
	/// so datas needs at least one entry.
	/// </summary>
	public void OnClickBuy()
	{
		EquipVO equipGDS = (EquipVO)datas[0];
		int id = EquipProxy.Instance.getActivityMonsterID(equipGDS.equipmentGDS);
		if(id > 0)
		{
			Utils.ShowPaymentView(IAPViewTypeConstants.FUNCTION, id);
		}
		else
		{
			Debug.Log("EquipClassGDS: " + equipGDS.equipmentGDS.EQUIP_CLASS + " EQUIP_GROUP error!");
		}
	}

	public void clickSetDetail()
	{
		// The long ID is narrowed to int for EquipSetVO.
		int id = (int)playerEquipmentID;
		EquipSetVO setVO = new EquipSetVO(id);
		window.ShowContent("equip_set_detail_content", setVO);
	}

	/// <summary>
	/// Names the first equipped entry in the status label, or shows the not-equipped text when none
	/// is equipped.
	/// </summary>
	private void updateEquipStatus(List<EquipVO> list)
	{
		EquipVO target = null;

		foreach(EquipVO vo in list)
		{
			if(vo.isEquiped)
			{
				target = vo;
				break;
			}
		}

		if(target == null)
		{
			lblPlayerEquipmentStatus.text = I18n.T("equipment.player_not_equip");
		}
		else
		{
			Dictionary<string, object> args = new Dictionary<string, object>();
			args["name"] = target.Name;
			lblPlayerEquipmentStatus.text = I18n.T("equipment.player_equiped", args);
		}
	}

	/// <summary>
	/// Scrolls the clipped panel so that row index sits at the left edge, clamped so the end of the
	/// list fits the view with an 8-unit margin. For example, with width 100, index 4, count 6 and
	/// view 300: 400 + 300 &gt; 600, so the offset becomes 600 − 300 − 8 = 292.
	/// </summary>
	private void setListPosition(int index, int count)
	{
		UIPanel listPanel = listView.GetComponentInChildren<UIPanel>();
		Vector2 offset = listPanel.clipOffset;
		float width = listItem.GetComponent<BoxCollider>().size.x;
		offset.x = index * width;
		float viewWidth = listPanel.GetViewSize().x;
		if (offset.x + viewWidth > count * width)
		{
			offset.x = count * width - viewWidth - 8f;
		}
		listPanel.clipOffset = offset;
		var position = listPanel.transform.localPosition;
		// The panel moves opposite to the clip offset, so the content scrolls while the visible
		// area stays in place.
		position.x = -offset.x;
		listPanel.transform.localPosition = position;
	}

	/// <summary>
	/// Below player level 10, the list just reloads from its current position. Otherwise it stops
	/// at the first row whose level exceeds the player's and walks back to the first row of the
	/// preceding level run. With levels [5,10,10,15] and player level 12, this lands on index 1.
	/// The walk-back treats datas as ordered by level.
	/// </summary>
	private void MoveToFitLevel()
	{
		if(PlayerProxy.Instance.Level < 10)
		{
			listView.ReloadData();
			return;
		}
		var count = datas.Count;
		var index = -1;
		int eqLevel = 0;
		for(int i =0; i < count; i++)
		{
			EquipVO eq = (EquipVO)datas[i];
			eqLevel = 0;
			if(eq.equipmentGDS.EQUIP_LV > PlayerProxy.Instance.Level)
			{
				index = 0;
				for(int j = i -1; j>=0;j--)
				{
					eq = (EquipVO)datas[j];
					if(eqLevel == 0)
					{
						eqLevel = eq.equipmentGDS.EQUIP_LV;
						index = j;
					}
					else
					{
						if(eqLevel == eq.equipmentGDS.EQUIP_LV)
						{
							index = j;
						}
						else
						{
							break;
						}
					}
				}
			}
			else if( i==Math.Max(count - 3, 0))
			{
				index = Math.Max(i - 1,0);
			}
			if(index >=0)
			{
				setListPosition(index, count);
				listView.ReloadData();
				break;
			}
		}
	}
    
    /// <summary>
    /// Returns -1 when nothing is equipped. PlayEquipedListview calls this before sorting, so the
    /// index follows the order getPlayerEquipsByType returns.
    /// </summary>
    private int getEquipedIndex(List<EquipVO> list) {
        return list.FindIndex((e) => { return e.isEquiped; });
    }
    
    // 播放点击后的发光效果
    private void playColllectionEquipment(EquipVO equipedItem) {
        // 判断点击的装备是否已装备
        foreach (var item in listView.VisibleItems)
        {
            // Only the visible row matching the newly equipped PlayerEquipID is flagged as
            // equipped. The other visible rows are cleared, then each row refreshes its status.
            var curItem = (EquipTypeItem)item;
            if (curItem.equipVO.PlayerEquipID == equipedItem.PlayerEquipID)
            {
                curItem.equipVO.isEquiped = true;
                curItem.setEquipStatus();
            } else
            {
                curItem.equipVO.isEquiped = false;
                curItem.setEquipStatus();
            }
        }
        // 装备发光效果
        foreach (var item in listView.VisibleItems)
        {
            var curItem = (EquipTypeItem)item;
            if (curItem.equipVO.isEquiped)
            {
                // The glow plays on the first visible equipped row, using its quality.
                Utils.collectionEquipment(curItem.ico, curItem.equipVO.equipmentBuffGDS.EQUIP_QUALITY);
                break;
            }
        }
        
        // Two seconds later, PlayEquipedListview rebuilds the rows from the proxy.
        Invoke("PlayEquipedListview", 2);
    }

    protected void PlayEquipedListview()
    {
        List<EquipVO> list = EquipProxy.Instance.getPlayerEquipsByType(equipType);
        var equipedIdx = getEquipedIndex(list);
        EquipProxy.Instance.sorlEquipmentList(list);
        list.Add(new EquipVO(0, 0, null, null, 0, 0));

        if (datas.Count > 0)	datas.Clear();
        foreach(EquipVO vo in list)
        {
            datas.Add(vo);
        }

        // 装备自动移动到指定位置
        listView.ReloadData();
        // Scrolls to the first row over equipedIdx × 0.08 s and resets the position after the same
        // delay. For example, index 3 gives 0.24 s.
        listView.Focus(0, equipedIdx * FOCUS_SPEED);
        Invoke("ListResetPosition", equipedIdx * FOCUS_SPEED);
    }

    protected void ListResetPosition()
    {
        listView.ResetPosition();
    }
    
    /// <summary>
    /// Arms the focus animation only once, and only when a target PlayerEquipID was supplied.
    /// </summary>
    private void checkEquipmentAniStatus()
    {
        if (equipmentAniStatus == (int)EquipmentAniStatus.noAnimation && playerEquipmentID > 0)
            equipmentAniStatus = (int)EquipmentAniStatus.hasCollectionAniInit;
    }
    
    /// <summary>
    /// Scrolls to the row holding playerEquipmentID over i × 0.08 s and schedules its tween one
    /// step later. For example, row 5 scrolls for 0.4 s and the tween starts at 0.48 s.
    /// </summary>
    private void focusEquipment()
    {
        if (equipmentAniStatus == (int)EquipmentAniStatus.hasCollectionAniInit)
        {
            var listCount = datas.Count;
            for (int i = 0; i < listCount; i++)
            {
                var cellInfo = (EquipVO)datas[i];
                if (cellInfo.PlayerEquipID == playerEquipmentID)
                {
                    var speedTime = i * FOCUS_SPEED;
                    listView.Focus(i, speedTime);
                    equipmentAniStatus = (int)EquipmentAniStatus.isPlaying;
                    Invoke("playEquipmentAnimation", speedTime + FOCUS_SPEED);
                    break;
                }
            }
        }
    }
    
    /// <summary>
    /// Searches only the visible items, so the earlier focus scroll must have brought the target
    /// row on screen.
    /// </summary>
    protected void playEquipmentAnimation()
    {
        var itemCount = listView.VisibleItems.Count;
        for (int i = 0; i < itemCount; ++i)
        {
            var item = (EquipTypeItem)listView.VisibleItems[i];
            if (item.equipVO.PlayerEquipID == playerEquipmentID)
            {
                item.playEquipmentAni(true);
                break;
            }
        }
    }
    
    /// <summary>
    /// Runs after the item's tween, reached through OnEquipmentTweenFinished. It scrolls back to
    /// the first row in 0.3 s and resets the position once that ends.
    /// </summary>
    public void PlayEquipmentAniFinished()
    {
        listView.Focus(0, 0.3f);
        Invoke("ListResetPosition", 0.3f);
    }
}

public class EquipTypeListViewMediator : GKContentMediator
{
	public new const string NAME = "EquipTypeListViewMediator";

	public EquipTypeListViewMediator(object viewComponent) : base(NAME, viewComponent){}

	/// <summary>
	/// Set after DoingWork's first reload and cleared in OnBack, so repeated worker_doing
	/// notifications do not reload each time.
	/// </summary>
	private bool isDoingWork;

	public EquipTypeListView EquipTypeListView { get { return (ViewComponent as EquipTypeListView); } }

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
		// clearData runs before initData so that the appending branches start from an empty datas
		// list.
		EquipTypeListData equipType = (EquipTypeListData)data;
		setTitles(equipType);

		this.EquipTypeListView.clearData();
		this.EquipTypeListView.initData(equipType.equipType, equipType.viewType, equipType.playerEquipmentID, equipType.equips);
	}

	protected override void OnBack(System.Object data)
	{
		EquipTypeListData equipType = (EquipTypeListData)data;
		setTitles(equipType);
		isDoingWork = false;
	}

	private void setTitles(EquipTypeListData equipType)
	{
		// Suit and activity titles come from equips[0]'s group, so those modes need a non-empty
		// equips list. Other modes use "common." plus the lower-cased category name.
		if(equipType.viewType == EquipMainTypeConstants.SUIT || equipType.viewType == EquipMainTypeConstants.ACTIVITY)
		{
			SetTitle(EquipProxy.Instance.getSpecialEquipName(equipType.equips[0].EQUIP_GROUP));
		}
		else
		{
			SetTitle(I18n.T("common." + equipType.equipType.ToString().ToLower()));
		}
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, Action<INotification>>()
		{
			{ "resource_change", UpdateResourceChange },
			{ "worker_doing", DoingWork },
			{ "finishworker", UpdateWork },
			{ "cancelWorker", UpdateWork },
			{ WorkerNotication.WORKER_REACH_ENDTIME, UpdateWork},
			{ "player_equip_change", PlayerEquipChange },
		};
	}

	/// <summary>
	/// Refreshes the silver label only while the view is active.
	/// </summary>
	private void UpdateResourceChange(INotification noti)
	{
		if(this.EquipTypeListView != null && this.EquipTypeListView.gameObject.activeSelf)	this.EquipTypeListView.setSliverValue();
	}

	private void DoingWork(INotification obj)
	{
		if(this.EquipTypeListView == null || !this.EquipTypeListView.gameObject.activeSelf)	return;

		// isDoingWork is cleared on going back to the list, so the first busy craft worker after
		// that triggers a reload.
		if(this.EquipTypeListView.type == EquipMainTypeConstants.NORMAL && !isDoingWork)
		{
			// Reloads only when the craft worker exists, has an equipWorker and is busy.
			Worker work = CityProxy.Instance.getEquipCraftWorker();

			if(work != null && work.equipWorker != null && work.status == WorkerStatus.BUSY)
			{
				this.EquipTypeListView.listView.ReloadData();
				isDoingWork = true;
			}
		}
	}

	/// <summary>
	/// The notification is treated as a WorkerNotication, and only equipment workers in normal mode
	/// are handled. Finishing or reaching the end time closes this window and moves to the
	/// blacksmith building's slot. Cancelling marks the worker idle and reloads the list.
	/// </summary>
	private void UpdateWork(INotification obj)
	{
		if(this.EquipTypeListView == null || !this.EquipTypeListView.gameObject.activeSelf)	return;

		if(this.EquipTypeListView.type == EquipMainTypeConstants.NORMAL)
		{
			var n = obj as WorkerNotication;
			Worker work = n.worker;
			
			if(work.type == WorkerType.EQUIPMENT)
			{
                if (n.Name == "finishworker" || n.Name == WorkerNotication.WORKER_REACH_ENDTIME)
                {
                    GKFrameManager.Instance.Hide(EquipTypeListView.window.id);
                    var weapon = CityProxy.Instance.City.FindBlackSmithBuilding();
                    if (weapon != null) {
                        SendNotification(new MoveSlotNotication(weapon.slot, 0.5f));
                    }
                }
                else
                {
                    work.status = WorkerStatus.IDLE;
                    this.EquipTypeListView.listView.ReloadData();
                }
			}
		}
	}

	/// <summary>
	/// Compares the equipment's EQUIP_TYPE with the view's mode cast to int. A null equip refreshes
	/// without that check. updatePlayerEquipList only acts in player mode.
	/// </summary>
	private void PlayerEquipChange(INotification obj)
	{
		if(this.EquipTypeListView == null || !this.EquipTypeListView.gameObject.activeSelf)	return;

		EquipNotication n = (EquipNotication)obj;

		if(n.equip != null)
		{
			if(n.equip.equipmentGDS.EQUIP_TYPE == (int)this.EquipTypeListView.type)
			{
				this.EquipTypeListView.updatePlayerEquipList(true);
			}
		}
		else
		{
			this.EquipTypeListView.updatePlayerEquipList(true);
		}
	}
}
