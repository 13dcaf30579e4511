/*
 * Speed-up window for a Worker's job, offering a free finish, a gold instant finish, or speed-up
 * items from the inherited get-and-use list. initData picks the finish button, auto-selects an
 * item and starts a once-a-second refresh. That refresh updates the buttons, gold price, time text
 * and progress bars, and hides the window when no time is left. ChangeItem keeps the list in step
 * with the player's item counts. The inherited obj is cast to Worker wherever the job is needed.
 */
using SELSAVIO;
using GKClient;
using UnityEngine;
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.APP_VERSION;
using SELSAVIO.I18N;

[ContentID("speedup_item_content")]
[Register(typeof(SpeedupItemWindowMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class SpeedupItemWindow : GetAndUseItemWindow {
	public UIButton instantFinish;
	public UILabel instantFinishText;
	public UILabel instantFinishGold;
	
	public UIButton free;
	public UILabel freeText;
	
	public UILabel speedupTimeText;
	
	public UILabel freeTimeText;
	
	public ExtProgressbar timeProgress;
	
	public TweenRotation sandGlassRotation;
	
	/// <summary>
	/// The 16-unit horizontal clip softness fades list items at the panel's left and right edges.
	/// </summary>
	public new void Awake(){
		base.Awake();
		
		listView.dragPanel.GetComponent<UIPanel>().clipSoftness = new Vector2(16f, 0);
	}

	public override void initData(GetAndUseItemData itemData){
		base.initData(itemData);
		
		if(titleText.gameObject.activeSelf){
			freeTimeText.gameObject.SetActive(false);
			instantFinishText.text = I18n.T("common.instant_finish");
			freeText.text = I18n.T("common.free");
		}
		
		Worker worker = (Worker) obj;
		int Lefttime = worker.Lefttime;
		
	
		// Building jobs within the building free time get the free button, and every other job
		// gets the gold button with its price. With a 300-second free time, 300 seconds left is
		// free and 301 is not.
		if(worker.type == WorkerType.BUILDING){
			if(Lefttime <= ItemProxy.Instance.getBuildingFreeTime()){
				free.gameObject.SetActive(true);
				instantFinish.gameObject.SetActive(false);
			}else{
				free.gameObject.SetActive(false);
				instantFinish.gameObject.SetActive(true);
				instantFinishGold.text = ExtraMethods.FormatWithComma(time2Gold(worker));
			}
			
		}else{
			free.gameObject.SetActive(false);
			instantFinish.gameObject.SetActive(true);
			instantFinishGold.text = ExtraMethods.FormatWithComma(time2Gold(worker));
		}
		
		autoSelectItem(worker, Lefttime);
		
		updateUI();
		
		// CancelInvoke clears any loop left by an earlier initData, so only one refresh runs:
		// first at once, then every second.
		if(IsInvoking()){
			CancelInvoke();
		}
			
		InvokeRepeating("refreshInstantAndFree", 0f, 1f);
	}
	
	protected override void setPosition(){
	}
	
	/// <summary>
	/// Repeats initData's button choice as time runs down, so a building job moves from the gold
	/// button to the free one; the activeSelf checks skip redundant SetActive calls.
	/// </summary>
	protected void refreshInstantAndFree(){
		Worker worker = (Worker) obj;
		int Lefttime = worker.Lefttime;
	
		if(worker.type == WorkerType.BUILDING){
			if(Lefttime <= ItemProxy.Instance.getBuildingFreeTime()){
				free.gameObject.SetActive(true);
				instantFinish.gameObject.SetActive(false);
			}else{
				if(!instantFinish.gameObject.activeSelf){
					instantFinish.gameObject.SetActive(true);
				}
				
				if(free.gameObject.activeSelf){
					free.gameObject.SetActive(false);
				}
				
				instantFinishGold.text = ExtraMethods.FormatWithComma(time2Gold(worker));
			}
			
		}else{
			if(!instantFinish.gameObject.activeSelf){
				instantFinish.gameObject.SetActive(true);
			}
			
			if(free.gameObject.activeSelf){
				free.gameObject.SetActive(false);
			}
			
			instantFinishGold.text = ExtraMethods.FormatWithComma(time2Gold(worker));
		}
		
		refreshSpeedupTime();
		
		// Stops the loop and closes the window once no time is left.
		if(Lefttime <= 0){
			CancelInvoke();
			QuickWindow.instance.Hide();
		}
	}
	
	/// <summary>
	/// Loops the sand-glass and disables Use until useItem calls back. Both callbacks re-enable it
	/// and set the tween to Once. The this != null test uses Unity's destroyed-object check, so a
	/// window closed meanwhile is left alone.
	/// </summary>
	public override void onClickUse(){
		sandGlassRotation.style = UITweener.Style.Loop;
		sandGlassRotation.Play();
		Utils.disabledButton(use);
		
		ItemProxy.Instance.useItem(currentItemID, currCount, obj, true, 
			new Action(() => {
				if(this != null && use.gameObject != null){
					Utils.enabledButton(use);
					sandGlassRotation.style = UITweener.Style.Once;
				}
			}), new Action(() => {
				if(this != null && use.gameObject != null){
					Utils.enabledButton(use);
					sandGlassRotation.style = UITweener.Style.Once;
				}
		}));
	}
	
	/// <summary>
	/// Same flow for Get&amp;Use, though these callbacks test getUse rather than its game object.
	/// </summary>
	public override void onClickGetUse(){
		sandGlassRotation.style = UITweener.Style.Loop;
		sandGlassRotation.Play();
		Utils.disabledButton(getUse);
		
		ItemProxy.Instance.getAndUseItem(currentItemID, currCount, obj, true,
			new Action(() => {
				if(this != null && getUse != null){
					Utils.enabledButton(getUse);
					sandGlassRotation.style = UITweener.Style.Once;
				}
			}), new Action(() => {
				if(this != null && getUse != null){
					Utils.enabledButton(getUse);
					sandGlassRotation.style = UITweener.Style.Once;
				}
		}));
	}
	
	/// <summary>
	/// Requests the finish at 0 gold and hides the window without waiting for a reply.
	/// </summary>
	public void onClickFree(){
		Worker worker = (Worker) obj;
		NetProxy.Instance.OnInstantJob(worker, worker.Lefttime, 0, null, null);
		QuickWindow.instance.Hide();
	}
	
	/// <summary>
	/// The price is taken at click time; only the success callback is given, and it shows a
	/// toaster.
	/// </summary>
	public void onClickInstantFinish(){
		Worker worker = (Worker) obj;
		int costGold = time2Gold(worker);
		NetProxy.Instance.OnInstantJob(worker, worker.Lefttime, costGold, new Action(() => {
				ToasterProxy.Instance.ShowToaster(I18n.T("toaster.speedup_success"), "common_tanhao");
		}), null );
		QuickWindow.instance.Hide();
	}
	
	/// <summary>
	/// The time text and preview bar depend on the chosen count, so they are redrawn after the base
	/// update.
	/// </summary>
	public override void onSliderChange(){
		base.onSliderChange();
		refreshSpeedupTime();
	}
	
	protected override void selected()
	{
	    base.selected();
	    refreshSpeedupTime();
	}
	
	//正在使用的道具如果有就默认选中，如果没有就自动选择接近的道具
	private void autoSelectItem(Worker worker, int Lefttime){
		int playerCanDefaultUseItemID;

		playerCanDefaultUseItemID = ItemProxy.Instance.getPlayerSpeedupItem(worker.type);
		
		// For buildings the free time is taken off first, so 1000 seconds left with a 300-second
		// free time looks for an item near 700 seconds.
		if(worker.type == WorkerType.BUILDING){
			setItemID(playerCanDefaultUseItemID > 0 ? playerCanDefaultUseItemID : ItemProxy.Instance.getNearSpeedupItemID(Lefttime - ItemProxy.Instance.getBuildingFreeTime(), datas));

		}else{
			setItemID(playerCanDefaultUseItemID > 0 ? playerCanDefaultUseItemID : ItemProxy.Instance.getNearSpeedupItemID(Lefttime, datas));
		}
		
		setListPosition(currentItemID);
	}
	
	/// <summary>
	/// Owned item: shows Use. The suggested count is the number of whole items that fit the
	/// remaining time, at least 1 and at most the owned count. For example, 3600 seconds left at
	/// 900 per item with 5 owned gives 4, and the slider sits at 4/5.
	/// </summary>
	protected override void setGetAndUsehaveItem(ItemVO itemVO){
		gold.SetActive(false);
		getUse.gameObject.SetActive(false);
		use.gameObject.SetActive(true);
		
		ItemVO vo = ItemProxy.Instance.getPlayerItemVO(currentItemID);
		
		if(vo != null){
			if(isShowCountSlider(vo)){
				Worker worker = (Worker) obj;
				int Lefttime = worker.Lefttime;
				
				int oneTime = ItemProxy.Instance.getSpeedupItemConvertTime(itemVO.id, 1);
				
				currCount = Mathf.Max(1, Lefttime / oneTime);
				if(currCount > vo.count){
					currCount = vo.count;
				}
				totalCount = vo.count;
	
				if(countSlider != null){
					countSlider.gameObject.SetActive(true);
					countSlider.value = (float) currCount / totalCount;
				}
				
				if(countInput != null){
					countInput.gameObject.SetActive(true);
					countInput.value = ExtraMethods.FormatWithComma(currCount);
				}
			}else{
				if(countSlider != null){
					countSlider.gameObject.SetActive(false);
				}
				
				if(countInput != null){
					countInput.gameObject.SetActive(false);
				}
			}
				
			titleText.text = vo.name;
		}
	}

	/// <summary>
	/// Acts only when the item count is zero or less, showing gold Get&amp;Use. The count is
	/// computed as above but with no owned cap, and it also becomes the maximum, so the slider
	/// starts full.
	/// </summary>
	protected override void setGetAndUseNoItem(ItemVO itemVO){
		if(itemVO.count <= 0){
			
			gold.SetActive(true);
			getUse.gameObject.SetActive(true);
			use.gameObject.SetActive(false);

			if(isShowCountSlider(itemVO)){
				Worker worker = (Worker) obj;
				int Lefttime = worker.Lefttime;
				
				int oneTime = ItemProxy.Instance.getSpeedupItemConvertTime(itemVO.id, 1);
				
				currCount = Mathf.Max(1, Lefttime / oneTime);
				totalCount = currCount;
				
				if(countSlider != null){
					countSlider.gameObject.SetActive(true);
					countSlider.value = (float) currCount / totalCount;
				}
				
				if(countInput != null){
					countInput.gameObject.SetActive(true);
					countInput.value = ExtraMethods.FormatWithComma(currCount);
				}
			}else{
				if(countSlider != null){
					countSlider.gameObject.SetActive(false);
				}
				
				if(countInput != null){
					countInput.gameObject.SetActive(false);
				}
			}
			
			titleText.text = itemVO.name;
		}
	}
	
	/// <summary>
	/// Ids outside this window's item set are ignored. An item no longer to be offered is removed,
	/// re-selecting if it was current. One to be offered but not listed is added. Otherwise its
	/// visible row is redrawn and, if it is current, the selection and buttons are refreshed.
	/// </summary>
	public void ChangeItem(int itemID, int count){
		bool isContainID = false;
		foreach(int id in itemData.ids){
			if(id == itemID){
				isContainID = true;
				break;
			} 	
		}
		
		if(!isContainID){
			return;
		}
		
		if(! ItemProxy.Instance.isShowGetOrUseItem(itemID)){
			foreach(GKClientVO vo in datas){
				ItemVO item = (ItemVO) vo;
				if(item.id == itemID){
					datas.Remove(vo);
					listView.ReloadData();
					listView.ResetPosition();
					
					if(currentItemID == itemID){
						Worker worker = (Worker) obj;
						autoSelectItem(worker, worker.Lefttime);
					}
					
					updateUI();
					break;
				}
			}
		}else{
			ItemVO item = getItem(itemID);
			if(item == null){
				if(ItemProxy.Instance.isShowGetOrUseItem(itemID)){
					datas.Add(ItemProxy.Instance.getGdsItemVO(itemID));
					listView.ReloadData();
					listView.ResetPosition();
					resetSelection();
					updateUI();
				}
			}else{
				// Only visible rows are searched, so a scrolled-out row is not redrawn.
				List<IListItem> list = listView.VisibleItems;
				foreach(IListItem listItem in list){
					GetAndUseItem one = (GetAndUseItem) listItem;
					if(one.ID == itemID){
						
						one.initData(item, isDrag);
						
						if(currentItemID == itemID){
							ItemVO vo = ItemProxy.Instance.getPlayerItemVO(currentItemID);
							if(vo == null){
								vo = ItemProxy.Instance.getGdsItemVO(currentItemID);
								if(vo == null){
									break;
								}
							}
							
							selected();
							
							setGetAndUse(vo);
						}
						break;
					}
				}
			}
		}
	}
	
	private int time2Gold(Worker worker){
		return QuickShopProxy.Instance.CostTimeGold(worker);
	}
	
	/// <summary>
	/// Building jobs get the free-time note. On the Arabic build the note goes in front and is
	/// RTL-converted by hand, so the label's own conversion is turned off.
	/// </summary>
	protected void refreshSpeedupTime(){
		Worker worker = (Worker) obj;
		string timeText = Formatter.FormatTime(worker.Lefttime);
		
		if(worker.type == WorkerType.BUILDING){

			if(AppVersion.IS_ARABIC_VERSION){
				timeText = "(" + Formatter.FormatTime(ItemProxy.Instance.getBuildingFreeTime()) + " " + GKRTL.Convert(I18n.T("common.free_time")) + ") " + timeText;
			}else{
				timeText += " (" + I18n.T("common.free_time") + " " + Formatter.FormatTime(ItemProxy.Instance.getBuildingFreeTime()) + ")";
			}
		}

		speedupTimeText.rtlConvert = false;
		speedupTimeText.text = timeText;
		// The second bar previews progress after the chosen items: (elapsed + item time) /
		// duration, capped at 1. A duration of 1000 ending 600 seconds ahead gives elapsed 400,
		// and items worth 300 make 0.7.
		timeProgress.slider.value = worker.percent;
		/*解决 slider 跳动*/
		timeProgress.fixSlider.value = Mathf.Min(1f,((float)(Settings.ServerTime + worker.resDuration - worker.end_time + ItemProxy.Instance.getSpeedupItemConvertTime(currentItemID, currCount)))/(float)worker.resDuration);
	}
	
	/// <summary>
	/// Lists with fewer than 7 entries are not scrolled. Otherwise the view steps one item at a
	/// time from the start, reloading at each step, until the item is visible or every index has
	/// been tried.
	/// </summary>
	private void setListPosition(int itemID){
		if(datas.Count < 7){
			return;
		}

		bool finded = false;
		int scrollIndex = 0;
		GetAndUseItem visibleItem = null;
		
		while(! finded){

			foreach(IListItem listItem in listView.VisibleItems){
				visibleItem = (GetAndUseItem) listItem;
				if(visibleItem.ID == itemID){
					finded = true;
					break;
				}
			}

	
			if(! finded){

				setListPosition(scrollIndex, datas.Count);
				listView.ReloadData();
				scrollIndex++;
				if(scrollIndex == datas.Count){
					break;
				}
			}
			
		}
	}

	/// <summary>
	/// Puts item index at the left edge, moving clip offset and panel position in opposite
	/// directions, and clamps near the end with an 8-unit margin. For example, 10 items 100 wide in
	/// a 450 view at index 8 give 1000 - 450 - 8 = 542.
	/// </summary>
	private void setListPosition(int index, int count){
		UIPanel panel = listView.GetComponentInChildren<UIPanel>();
		Vector2 clipOffset = panel.clipOffset;
		
		float itemWidth = listItem.GetComponent<BoxCollider>().size.x;
		
		clipOffset.x = index * itemWidth;

		float viewWidth = panel.GetViewSize().x;

		if(clipOffset.x + viewWidth > count * itemWidth){
			clipOffset.x = count * itemWidth - viewWidth - 8;
		}
		
		panel.clipOffset = clipOffset;
		Vector3 pos = panel.transform.localPosition;
		pos.x = -clipOffset.x;
		panel.transform.localPosition = pos;
	}
}
