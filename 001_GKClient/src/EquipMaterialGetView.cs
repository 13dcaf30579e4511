/*
 * Pop-up listing four ways to get equipment material, each leading to another screen. The mediator
 * calls clearData and then initData with an id, which fills datas with types 0 to 3 and reloads
 * the list; ItemForRowAtIndexPath passes each type to its row, and rows call clickGotoButton back
 * through SendMessageUpwards. A click opens the matching screen and, except for the store, closes
 * this window and broadcasts the id.
 */
using System.Collections.Generic;
using UnityEngine;

using SELSAVIO.MVC;
using GKClient;
using SELSAVIO.I18N;

[Register(typeof(EquipMaterialGetViewMediator)), RequireComponent(typeof(__RegisterMediator)), ContentID("equipmaterialgetview_content")]
public class EquipMaterialGetView : BaseListView
{
	public UILabel lblTitle;
	public UISprite spTitleBG;

	private string id;
	
	public void Awake()
	{	
		base.Awake ();
		lblTitle.text = I18n.T ("common.get_material_from.title");
		spTitleBG.width = lblTitle.width + 230;
	}
	
	public void initData(string id)
	{
		this.id = id;
		this.initUI();
		datas = new List<GKClientVO>();
		datas.Add(new EquipMaterialVO(0));
		datas.Add(new EquipMaterialVO(1));
		datas.Add(new EquipMaterialVO(2));
		datas.Add(new EquipMaterialVO(3));
		listView.ReloadData();
	}

	public override ViewListItem ItemForRowAtIndexPath(GKListView listView, int index)
	{
		ViewListItem item = base.ItemForRowAtIndexPath (listView, index);
		((EquipMaterialGetItem)item).initData(((EquipMaterialVO)datas[index]).type);
		return item;
	}

	public void clickGotoButton(int type)
	{
		// Only the store case keeps this window open, as its dialog opens on top.
		bool needClose = true;
		switch(type)
		{
		case 0:
			needClose = false;
			GKFrameManager.Instance.Show("itemnavigationdialog", "item_navigation", StoreTabConstants.OTHER, "popbigtabwindow");
			break;
		// Types 1 and 2 lead to the same map action.
		case 1:
			TaskProxy.Instance.taskGotoMap();
			break;
		case 2:
			TaskProxy.Instance.taskGotoMap();
			break;
		case 3:
			GKFrameManager.Instance.Show("taskview_dialog", "taskview_content", 2, "popbigwindow");
			break;
		}
		// The close notification carries the id stored by initData.
		if(needClose)
		{
			GKFrameManager.Instance.Hide(this.window.id);
			((INotifier)Facade.Instance).SendNotification(new CloseWindowNotication(this.id));
		}
	}

	private class EquipMaterialVO : GKClientVO
	{
		public int type;
		
		public EquipMaterialVO(int type)
		{
			this.type = type;
		}
	}
}
