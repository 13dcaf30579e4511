/*
 * Mediator for the wishing tree view: it wires the view's events to proxy and network calls, loads
 * tree data once the slide-in ends, and refreshes the view when the tree data or castle level
 * changes.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.I18N;

public class WishingTreeViewMediator : GKContentMediator
{
	public new const string NAME = "WishingTreeViewMediator";
	public WishingTreeViewMediator(object viewComponent) : base(NAME, viewComponent) {}
	
	public override void OnRegister ()
	{
		base.OnRegister ();
		// Each handler added here is removed in OnRemove.
		WishingTreeView.OnClickDetail += OnClickDetail;
		WishingTreeView.OnRequestData += OnRequestData;
		WishingTreeView.OnWish += OnWish;
		WishingTreeView.OnInitData += OnInitData;
		WishingTreeView.OnCloseNotifaction += OnClose;
	}
	
	public override void OnRemove ()
	{
		base.OnRemove ();
		WishingTreeView.OnClickDetail -= OnClickDetail;
		WishingTreeView.OnRequestData -= OnRequestData;
		WishingTreeView.OnWish -= OnWish;
		// The close handler is added in OnCreate, not OnRegister, and is removed here with the
		// other handlers.
		WishingTreeView.window.OnCustomCloseHandler -= WishingTreeView.OnCloseWin;
		WishingTreeView.OnInitData -= OnInitData;
		WishingTreeView.OnCloseNotifaction -= OnClose;
	}
	
	protected override void OnCreate(object data){
		SetTitle(I18n.T("common.wishingtree"));
		// Routing the window's close to OnCloseWin makes closing slide the panel out first.
		WishingTreeView.window.OnCustomCloseHandler += WishingTreeView.OnCloseWin;
		WishingTreeView.HandleAnimation ();
	}

	private void OnClose(){
		SendNotification (new WishingTreeNotifaction("close_wish_view"));
	}

	private void OnInitData(){
		WishingTreeView.InitData (WishingTreeProxy.Instance.wishVO);
		// Sent only after InitData, so listeners know the tree is shown with data.
		SendNotification (new DefaultNotication("tween_wish_tree_ok_fte"));
	}

	private void OnRequestData(){
		WishingTreeView.UpdateWishTree (WishingTreeProxy.Instance.wishVO);
	}

	private void OnClickDetail(){
		WishingTreeView.window.ShowContent("wishing_tree_detail_content",null);
	}
	
	private void OnWish(int type,int gold,NetIndicatorVO vo){
		// vo carries the indicator and the items it blocks while the request runs.
		NetProxy.Instance.OnRequestWish (type, gold, vo);
	}
	
	void UpdateWishTree(INotification obj){
		// Refreshes the view, then drives the chrome icon effect with cur_type from the last wish
		// click and the new reward_rate.
		WishingTreeView.UpdateWishTree (WishingTreeProxy.Instance.wishVO);
		//刷新特效
		MainGame.Instance.chrome.wishingIconEffect.collectionWish (WishingTreeView.arrEffect,WishingTreeView.cur_type,WishingTreeProxy.Instance.wishVO.reward_rate);
	}

	private void UpgradeCastle(INotification obj){		
		UpdateBuildingNotication msg = obj as UpdateBuildingNotication;
		// Only a castle upgrade reruns UpdateAttr.
		if (msg.BuildingVO.type_id == (int)BuildingConstants.CASTLE) {
			WishingTreeView.UpdateAttr();
		}
	}
	
	public override IDictionary<string, Action<INotification>> ListNotificationInterests(){
		IDictionary<string,Action<INotification>> list = new Dictionary<string,Action<INotification>>{
			{ "update_wishing_tree", UpdateWishTree},
			{ "UpdateBuildingNotication", UpgradeCastle }
		};
		return list;
	}

	public WishingTreeView WishingTreeView{get{return ViewComponent as WishingTreeView;}}
}
