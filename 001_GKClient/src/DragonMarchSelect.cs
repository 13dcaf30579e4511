/*
 * Chooses a dragon for a march. DragonMarchSelect lists the player's dragons except those the
 * proxy still shows as eggs and tracks one selected row. It passes the chosen dragon type, or -1
 * for none, to a callback from its mediator, then hides the quick window. Each row is a
 * DragonMarchSelectItem that reports clicks upward by message, and the deploy button follows
 * whether the selected row can deploy. The mediator supplies the callback in OnCreate and rebuilds
 * the list on "update_dragon_status". DragonItemToolTiip shows a name and description tip beside
 * an icon.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.I18N;

/// <summary>
/// 巨龙弹出框
/// </summary>
public class DragonItemToolTiip : MonoBehaviour
{
	public UITexture itemIco;
	private string name;
	private string desc;
	public void SetData(string name,string desc)
	{
		this.name = name;
		this.desc = desc;
	}

	/// <summary>
	/// Converts the icon's world position to screen coordinates with the camera on the current
	/// UICamera, and passes it with the icon width to UIItemTip.
	/// </summary>
	public void ShowTooltip()
	{
		Vector3 pos = this.itemIco.transform.localPosition;
		pos.x += this.itemIco.width/2f;
		UIItemTip.Show(name,desc, this.itemIco.width, UICamera.current.GetComponent < Camera >().WorldToScreenPoint(this.itemIco.transform.position), true, null);
	}
		
}

/// <summary>
/// 出征时巨龙选择界面
/// </summary>
[ContentID("dragon_march_select")]
[Register(typeof(DragonMarchSelectMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class DragonMarchSelect : BaseListView
{
	public UIButton btnDeploy;
	public UILabel lblDeploy;

	private List<DragonVO> dragonList = new List<DragonVO>();
	/// <summary>
	/// -1 means no row is selected; selectDragon skips any index equal to this value.
	/// </summary>
	private int selectIndex = -1;
	private Action<int> callback;
	private bool isInit = false;

	public void Awake()
	{
		base.Awake();
		lblDeploy.text = I18n.T("common.deploy");
	}

	/// <summary>
	/// Rebuilds dragonList from the proxy on each call, dropping dragons for which isShowEgg is
	/// true, then reloads the list view.
	/// </summary>
	public void setData(Action<int> callback)
	{
		base.initUI();
		this.callback = callback;
		if(dragonList.Count > 0)
		{
			dragonList.Clear();
		}
		var proxy = DragonProxy.Instance;
		//龙的数据
		var list = proxy.dragonList;
		//加入数组
		foreach(var dragon in list)
		{
			var isShowEgg = proxy.isShowEgg(dragon);
			if(!isShowEgg)
			{
				dragonList.Add(dragon);
			}
		}

		listView.ResetPosition();
		listView.ReloadData();
		emptyWarning.SetActive(dragonList.Count == 0);
		// The first call selects row 0, and later calls such as status updates keep the previous
		// row. selectIndex is reset to -1 so that selectDragon treats the index as new and
		// restyles the rows and deploy button. Example: previous selection 2 gives index 2,
		// selectIndex becomes -1, and selectDragon(2) reapplies the highlight.
		int index = isInit ? selectIndex : 0;
		isInit = true;
		selectIndex = -1;
		selectDragon(index);
	}

	public override ViewListItem ItemForRowAtIndexPath(GKListView listView, int index)
	{
		// The base class supplies the row; passing selectIndex == index keeps the highlight right
		// as rows are reused.
		var item = (DragonMarchSelectItem)base.ItemForRowAtIndexPath(listView, index);
		item.SetData(dragonList[index],index, selectIndex == index);
		return item;
	}

	protected override int GetTotalNum(GKListView listView)
	{
		if(dragonList == null)
		{
			return 0;
		}
		return dragonList.Count;
	}

	public void OnSelectDragon(int index)
	{
		selectDragon(index);
	}

	public void OnClickDeploy() 
	{
		// A dragon without enough intimacy gets a notice and is not deployed. A garrisoned dragon
		// runs doDeploy only after the player answers yes, and no does nothing.
		if(!dragonList[selectIndex].isMoreIntimacy)
		{
			GKAlert.Show(I18n.T("alert.notice.dragon.battle.intimacy"), I18n.T("common.notice"), GKClient.ALERT_LEVEL.NOTICE, GKAlert.OK, I18n.T("common.ok"));
			return;
		}
		//如果是驻扎状态要弹出警告信息
		if(dragonList[selectIndex].IsGarrison)
		{
			GKAlert.Show(I18n.T("confirm.notice.dragon.march.garrisoned"), I18n.T("common.notice"), GKClient.ALERT_LEVEL.NOTICE, GKAlert.YES_NO, 
				I18n.T("common.yes"),()=>{
					doDeploy();
				},()=>
				{
					return;
				}, I18n.T("common.no"));
		}
		else
		{
			doDeploy();
		}	
	}

	/// <summary>
	/// -1 tells the callback to march without a dragon.
	/// </summary>
	public void OnClickNotDeploy()
	{
		if(callback != null)
		{
			callback(-1);
		}
		QuickWindow.instance.Hide();
	}

	private void doDeploy()
	{
		if(callback != null)
		{
			// The callback receives DragonType, not the row index.
			var dragonType = dragonList[selectIndex].DragonType;
			callback(dragonType);
		}
		QuickWindow.instance.Hide();
	}

	/// <summary>
	/// 选取出战的龙
	/// </summary>
	private void selectDragon(int index)
	{
		// Only rows currently in listView.ItemList are restyled, and the deploy button follows the
		// row whose ItemIndex matches. If no such row exists, the button keeps its previous state,
		// but selectIndex still changes.
		if(selectIndex != index)
		{
			foreach(IListItem item in listView.ItemList)
			{
				var viewItem = (DragonMarchSelectItem)item;
				if(viewItem.ItemIndex == index)
				{
					viewItem.setSelected(true);
					if(viewItem.isCanDeploy())
					{
						Utils.enabledButton(btnDeploy);
					}
					else
					{
						Utils.disabledButton(btnDeploy);
					}
				}
				else
				{
					viewItem.setSelected(false);
				}
			}
			selectIndex = index;
		}
	}
}

public class DragonMarchSelectItem : ViewListItem
{
	public static String TypeName = "DragonMarchSelectItem";
	public override string Type
	{
		get
		{
			return TypeName;
		}
	}

	public UITexture icon;
	public UISprite select;
	//亲密度
	public UISprite intimacy;
	public UILabel name;
	public UILabel status;
	public UILabel level;
	
	private bool isSelected = false;

	private DragonVO vo;

	public void SetData(DragonVO vo, int index, bool isSelect)
	{
		this.vo = vo;
		this.ItemIndex = index;
		DragonProxy.Instance.loadDragonIconTexture2D(vo.DragonType, (obj) => {
			this.icon.mainTexture = obj;
		}, gameObject);
		// The red heart matches isMoreIntimacy, which OnClickDeploy also requires.
		intimacy.spriteName = this.vo.isMoreIntimacy ? "red_heart" : "gray_heart";
		this.name.text = this.vo.name;
		// Garrison is checked before marching, so a dragon with both flags shows as garrisoned.
		if(this.vo.IsGarrison)
		{
			this.status.text = I18n.T("common.status.troopreside");
			status.color = ColorConstants.BLUE_COLOR_TIME;
		}
		else if(this.vo.IsMarching)
		{
			this.status.text = I18n.T("common.outside");
			status.color = ColorConstants.COST_RED_COLOR_TINT;
		}
		else
		{
			this.status.text = I18n.T("common.idle");
			status.color = ColorConstants.BLUE_COLOR_TIME;
		}
		
		this.level.text = string.Format(I18n.T("common.level.value"), vo.level);
		setSelected(isSelect);
	}

	public void setSelected(bool isSelected)
	{
		this.isSelected = isSelected;
		this.select.gameObject.SetActive(isSelected);
	}

	public void OnClickItem()
	{
		// Invokes OnSelectDragon on this object and its ancestors, such as
		// DragonMarchSelect.OnSelectDragon, passing this row's index.
		SendMessageUpwards("OnSelectDragon", this.ItemIndex);
	}

	public bool isCanDeploy()
	{
		// Each pair needs one true flag. For example, IsGarrison with IsTravaling passes, while
		// IsMarchIdle without IsIdle or IsTravaling fails.
		return (vo.IsGarrison || vo.IsMarchIdle) && (vo.IsIdle || vo.IsTravaling);
	}
}


/// <summary>
/// 非新手 出征选择龙的界面接口
/// </summary>
public class DragonMarchSelectMediator : GKContentMediator
{
	public const string NAME = "DragonMarchSelectMediator";
	private System.Action<int> callback;
	public DragonMarchSelectMediator( object viewComponent )
		: base(NAME, viewComponent )
	{}
	
	public override void OnRegister()
	{
		base.OnRegister();
	}

	public override void OnRemove()
	{
		base.OnRemove();
	}
	
	protected override void OnCreate(object data )
	{
		base.OnCreate(data);
		// data must be the Action<int> callback; it is kept so UpdateData can rebuild the list
		// with it.
		this.callback = (System.Action<int>)data;
		View.setData(callback);
	}

	public override IDictionary<string, System.Action<INotification>> ListNotificationInterests()
	{
		// Adds to the base map instead of replacing it, so notifications the base handles still
		// reach it.
		var map=base.ListNotificationInterests();
		map.Add("update_dragon_status", UpdateData);
		return map;
	}

	private void UpdateData(INotification noti)
	{
		if(View == null)
		{
			return;
		}
		View.setData(callback);
	}

	public DragonMarchSelect View
	{
		get
		{
			return ViewComponent as DragonMarchSelect;
		}
	}
}
