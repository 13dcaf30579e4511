/*
 * Shows a sliding pop-up that lists the items for one resource tab (food, wood, stone or ore),
 * with the amount owned and a use or buy-and-use button for the selected item. show(itemType) sets
 * the tab, activates the object, plays the position tween forward and rebuilds the list.
 * OnTweenFinish then finishes opening (registers the window with the main frame, shows masks) or
 * closing (clears data, deactivates, lowers panel depths, unregisters). closeImmediately does the
 * closing work without animation. currItemID is the selection read by selectItem, setUse and both
 * button handlers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SELSAVIO;
using GKClient;
using SELSAVIO.I18N;

public class ResQuickGetListView : BaseListView {
	 public const int PANEL_MAX = 4;
	 public ItemTypeConstants tab;
	 public UILabel you_own;
	 public UILabel use;
	 public UILabel getuse;
	 public UILabel price;
	 public GameObject useButton;
	 public GameObject getuseButton;
	 public MeshRenderer flagRenderer;
	 public GameObject mask;
	
	 private TweenPosition tweenPos;
	 private Vector3 from;
	 private Vector3 to;
	 private int currItemID;
	 private UIPanel mainPanel;
     public UIPanel flagPanel;
     public UIPanel otherPanel;
     public UIPanel itemPanel;
     public DepthAdjust flagDepth;
	 private UIPanel listPanel;
	 private FloatingWindow gkwindow;

	 /// <summary>
	 /// Registered with the main frame as a quick window; a close from the frame goes through
	 /// clickClose, so it takes the same path as the close button. ContentCount is fixed at 1.
	 /// </summary>
	 class FloatingWindow : GKWindow
	 {
		public override void OnClose()
		{
			GetComponent<ResQuickGetListView>().clickClose();
		}
		
		public override int ContentCount {
			get {
				return 1;
			}
		}
	 }
	
	 new public void Awake(){
		 base.Awake();
		 tweenPos = GetComponent<TweenPosition>();
		 // Records the resting position as the tween start, so PlayReverse and ResetToBeginning
		 // return the panel here.
		 tweenPos.from = transform.localPosition;
		 initUI();
		 use.text = I18n.T("common.use");
		 getuse.text = I18n.T("common.buyanduse");
		 mainPanel = GetComponent<UIPanel>();
		 listPanel = listView.dragPanel.GetComponent<UIPanel>();
		 mask.SetActive(false);

		 gkwindow = this.gameObject.AddComponent<FloatingWindow>();
		 gkwindow.content = this;
		 gkwindow.panel = gkwindow.GetComponent<UIPanel>();
		 gkwindow.id = "res_quickget_window";

		 // The button sprites are sized from the translated labels plus fixed padding, after the
		 // text has been set.
		 useButton.GetComponent<UISprite>().width = use.width+112;
		 useButton.GetComponent<UISprite>().height = use.height+35;
		 getuseButton.GetComponent<UISprite>().width = getuse.width+124;
		 getuseButton.GetComponent<UISprite>().height = getuse.height+35;
	 }
	
	 //flagRenderer在弹出的时候会刷flagPanel的renderQueue，导致flag显示在小窗口上了
     public void LateUpdate()
     {
         // Runs every frame. It puts the flag one queue below the item panel's first queue, so if
         // itemPanel starts at 3000 the flag gets 2999; the comparison skips the write when
         // nothing changed.
         int itemPanelRenderQueue = itemPanel.startingRenderQueue - 1;
         if (flagDepth.renderQueue != itemPanelRenderQueue)
         {
             flagDepth.renderQueue = itemPanelRenderQueue;
         }
     }
	
	 /// <summary>
	 /// Assumes setDatas produced at least one entry, since the first entry is read and selected
	 /// without a check.
	 /// </summary>
	 public void initData(){
			setDatas(tab);
			listView.ReloadData();
			selectItem((datas[0] as ItemVO).id);
	 }
	
	 public override ViewListItem ItemForRowAtIndexPath(GKListView listView,int index)
	 {
		ResQuickGetItem item = base.ItemForRowAtIndexPath(listView, index) as ResQuickGetItem;
 		item.initData(datas[index] as ItemVO);
 		return item; 
	 }
	 	 
	 /// <summary>
	 /// Appends to datas without clearing, so callers must call clearData first, as updateData
	 /// does.
	 /// </summary>
	 private void setDatas(ItemTypeConstants tab)
	 {
	 	if(datas == null){
	 		datas = new List<GKClientVO>();
	 	}
	 	int[]  items = ItemProxy.Instance.getItemIDByType((int)tab);
 		if(items != null)
 		{
            ItemVO item = null;
		 	for(int i=0;i<items.Length;i++)
		 	{
		 		// An id is kept only if it passes both the visibility check and filter.
		 		if(ItemProxy.Instance.isShowGetOrUseItem(items[i]) && filter(items[i], tab)){
                    item = ItemProxy.Instance.getGdsItemVO(items[i]);
					datas.Add(item);
				}
			}
		}
		else
		{
			Debug.Log("----tab: "+tab+" is null!");
		}
		// The owned-amount label is refreshed on every rebuild as well as through the public
		// updateOwn.
		updateOwn(tab);
	 }
	 
 	 /// <summary>
 	 /// Only refreshes an already visible panel and never opens it.
 	 /// </summary>
 	 public void show()
	 {
		if(this.gameObject.activeSelf)
		{
			updateData();
		}
	 }
	 
	 /// <summary>
	 /// The blur is requested on every call, but activation, the tween and the rebuild happen only
	 /// when the tab changes. Because Hide and closeImmediately reset tab to NONE, reopening the
	 /// same resource after a close still animates.
	 /// </summary>
	 public void show(ItemTypeConstants itemType)
 	 {
 	 	GKScreen.Instance.showQuickWindowdBlur(tweenPos);
		if(tab != itemType)
		{
	 		tab = itemType;
	 		this.gameObject.SetActive(true);
	 		tweenPos.PlayForward();
			 updateData();
		}
 	 }
 	 
	 public override void Hide()
	 {
		// Deactivation is deferred to OnTweenFinish, which runs when the reverse tween ends.
		tab = ItemTypeConstants.NONE;
	 	tweenPos.PlayReverse();
		beHideMask();
		this.SendMessageUpwards("showPlayerLevelupMask");

	 }
	 public void updateData()
	 {
	 	clearData();
	 	initData();
	 }
	 
	 public void updateOwn()
	 {
		if (this.gameObject.activeSelf) {
			updateOwn (tab);
		}
	 }
	 
	 private void updateOwn(ItemTypeConstants tab)
	 {
		// Tabs other than the four resources, such as NONE, leave the label as it was.
		switch (tab){
			case ItemTypeConstants.FOOD:
				you_own.text = I18n.T("common.youown")+": \n"+ PlayerProxy.Instance.Food.FormatWithComma();
				break;
			case ItemTypeConstants.WOOD:
				you_own.text = I18n.T("common.youown")+": \n"+ PlayerProxy.Instance.Wood.FormatWithComma();
				break;
			case ItemTypeConstants.STONE:
				you_own.text = I18n.T("common.youown")+": \n"+ PlayerProxy.Instance.Stone.FormatWithComma();
				break;
			case ItemTypeConstants.ORE:
				you_own.text = I18n.T("common.youown")+": \n"+ PlayerProxy.Instance.Ore.FormatWithComma();
				break;
		}
	 }

    public void OnTweenFinish()
    {
        // The tween's direction tells whether this finish ends a close (Reverse) or an open
        // (Forward).
        if (tweenPos.direction == AnimationOrTween.Direction.Reverse)
        {
            GKScreen.Instance.hideQuickWindowdBlur(tweenPos);
            clearData();
            FlagFloat flag = flagRenderer.gameObject.GetComponent<FlagFloat>();
            flag.isStop = true;
            this.gameObject.SetActive(false);
            this.SendMessageUpwards("subFlagRenderQueue", "resget"); 
            subPanelDepth();
            MainGame.Instance.frame.RemoveQuickWindow(gkwindow.id);
        }
        else
        {
            FlagFloat flag = flagRenderer.gameObject.GetComponent<FlagFloat>();
            flag.isStop = false;
            beShowMask();
            this.SendMessageUpwards("hidePlayerLevelupMask");

            MainGame.Instance.frame.AddQuickWindow(gkwindow);
            MainGame.Instance.frame.ShowMask();
        }
    }

    public bool isShow()
    {
        return this.gameObject.activeSelf;
    }

	 /// <summary>
	 /// The button stays disabled until the success or failure callback fires. The this != null
	 /// test uses Unity's overloaded equality, so a destroyed view is not touched.
	 /// </summary>
	 public void onClickItemUse()
	 {
		 var button = useButton.GetComponent<UIButton>();
		 Utils.disabledButton(button);
		 
		 ItemProxy.Instance.useItem(currItemID,1,null,true,() => {
			 if (this != null && button != null)
				 Utils.enabledButton(button);
		 },() => {
			 if (this != null && button != null)
				 Utils.enabledButton(button);
		 });
	 }
	 public void onClickItemGetUse(string id)
	 {		 
		 // currItemID is used rather than the id argument, so the action always applies to the
		 // selected item.
		 var button = getuseButton.GetComponent<UIButton>();
		 Utils.disabledButton(button);
			
		 ItemProxy.Instance.getAndUseItem(currItemID,1,null,true, () => {
			if (this != null && button != null)
				Utils.enabledButton(button);
		 },() => {
			if (this != null && button != null)
				Utils.enabledButton(button);
		 });
	 }
	 
	 public void clickClose()
	 {
		Hide();
		this.SendMessageUpwards("ClearResourceSelectStatus");
	 }
	 
	 public void clickItem(string id)
	 {
		 // Convert.ToInt32 throws on text that is not a number.
		 selectItem(Convert.ToInt32(id));
	 }
	 
	 public void closeImmediately()
	 {
		tab = ItemTypeConstants.NONE;
	 	// Snaps the panel back to its start position instead of tweening, then does the same
	 	// teardown as the reverse branch of OnTweenFinish.
	 	tweenPos.ResetToBeginning();
		 beHideMask();
		this.SendMessageUpwards("showPlayerLevelupMask");
		 this.SendMessageUpwards("ClearResourceSelectStatus");

        clearData();
		FlagFloat flag = flagRenderer.gameObject.GetComponent<FlagFloat>();
		flag.isStop = true;
		this.gameObject.SetActive(false);
        subPanelDepth();
		this.SendMessageUpwards("subFlagRenderQueue","reget"); 
		MainGame.Instance.frame.RemoveQuickWindow(gkwindow.id);
	 }

	 /// <summary>
	 /// When the changed item is a visible row that still passes filter, only that row is updated.
	 /// When it no longer passes, the whole list is rebuilt and the method returns early. When it
	 /// isn't visible, only the buttons for the current selection are refreshed.
	 /// </summary>
	 public void setChangedItem(ItemVO itemVO){
	 	List<IListItem> itemlist = listView.VisibleItems;
	 	foreach(IListItem vo in itemlist){
	 		ResQuickGetItem resItem = vo as ResQuickGetItem;
	 		if(resItem.Id == itemVO.id){
		 		if(filter(itemVO.id, tab))
		 		{
		 			resItem.setUse(itemVO);
		 			break;
		 		}
		 		else
		 		{
		 			clearData();
	 				initData();
		 			return;
		 		}
	 		}
	 	}
	 	setUse(currItemID);
	 }
	 
	 public void setFlagRenderQueue()
     {
         if (this.gameObject.activeSelf)
         {
             flagRenderer.material.renderQueue = flagPanel.startingRenderQueue;    
         }
     }	 
     
     private void subPanelDepth()
     {
     	mainPanel.depth --;
     	flagPanel.depth --;
     	listPanel.depth --;
		otherPanel.depth--;
     }
	
	 public void beShowMask()
    {
        mask.SetActive(true);
    }
    public void beHideMask()
    {
        mask.SetActive(false);
    }
    
    public void selectItem(int i)
    {
    	// -1 marks "no selection", so there is nothing to deselect.
    	if(currItemID != -1){
    		setSelcet(currItemID, false);
    	}	
 		currItemID = i;
 		setSelcet(currItemID, true);
 		setUse(currItemID);
    }
    
    /// <summary>
    /// Only visible rows are searched, so it returns false when the item isn't on screen.
    /// </summary>
    private bool setSelcet(int itemID, bool isSelcet)
    {
    	bool ret = false;
    	List<IListItem> itemlist = listView.VisibleItems;
    	foreach(IListItem item in itemlist){
    		ResQuickGetItem resItem = item as ResQuickGetItem;
    		if(resItem.Id == itemID){
    			resItem.setSelect(isSelcet);
    			ret = true;
    			break;
    		}
    	}
    	return ret;
    }
    
    public void setUse(int id)
    {
		ItemVO item = ItemProxy.Instance.getGdsItemVO(id);
		// An owned item shows the use button. Otherwise the buy-and-use button and its price row
		// are shown instead.
		bool playItem =  ItemProxy.Instance.isPlayerItem(item);
		useButton.SetActive( playItem);
		getuseButton.SetActive(!playItem);	
		use.gameObject.SetActive(playItem);
		getuse.gameObject.SetActive(!playItem);
		price.transform.parent.gameObject.SetActive(!playItem);
		ItemProxy.Instance.setPriceTextColor(price,StoreProxy.Instance.getStorePrice(id));
    }
    /// <summary>
    /// For each resource tab an id range is checked: with FOOD, id 10150 returns
    /// isShowGetOrUseItem(10150), while id 20000 returns true. All other tabs accept every id.
    /// </summary>
    private bool filter(int itemID, ItemTypeConstants type){
	 		if(type == ItemTypeConstants.FOOD){
	 			if(itemID >= 10101 && itemID <= 10199){
	 				return ItemProxy.Instance.isShowGetOrUseItem(itemID);
	 			}else{
	 				return true;		
	 			}
	 		}else if(type == ItemTypeConstants.WOOD){
	 			if(itemID >= 10001 && itemID <= 10099){
	 				return ItemProxy.Instance.isShowGetOrUseItem(itemID);
	 			}else{
	 				return true;	
	 			}
	 		}else if(type == ItemTypeConstants.STONE){
	 			if(itemID >= 10201 && itemID <= 10299){
	 				return ItemProxy.Instance.isShowGetOrUseItem(itemID);
	 			}else{
	 				return true;
	 			}
	 		}else if(type == ItemTypeConstants.ORE){
	 			if(itemID >= 10301 && itemID <= 10399){
	 				return ItemProxy.Instance.isShowGetOrUseItem(itemID);
	 			}else{
	 				return true;
	 			}
	 		}
	 		return true;
    }
}
