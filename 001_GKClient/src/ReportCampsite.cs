/*
 * Lists campsite trophies in a horizontal GKListView, or shows a battle-failed message when there
 * are no rewards. Awake binds GetItem and GetTotal as the list's row callbacks. SetData stores the
 * rewards and reloads the list. When every reward fits in the viewport, dragging is turned off and
 * the visible items are recentred.
 */
using UnityEngine;  using System.Collections; 
using GKClient; 
using SELSAVIO;  using SELSAVIO.I18N;  using System.Collections.Generic;   public class ReportCampsite : MonoBehaviour {  
	public GKListView listView;  
	public RewardListItem itemTemplate;  
	public UILabel lblFailed;  
	public UILabel lblTitle; 
	private List<RewardVO> reward_list; 
	void Awake() {  		listView.itemForRowAtIndexPath = GetItem;  		listView.numOfRows = GetTotal;  		lblTitle.text = I18n.T("common.trophies");  	}  
	public void SetData(List<RewardVO> _reward_list) {  		if (_reward_list != null && _reward_list.Count > 0) {  			lblFailed.gameObject.SetActive(false);  			reward_list = _reward_list;  			listView.ReloadData();  
			float clipperWidth = listView.dragPanel.panel.baseClipRegion.z;	//viewport width
			// Example: a 600-wide viewport with 100-wide cells fits 6. With 4 rewards, left_x = 20
			// + (600 - 400) / 2 = 120, placing items at x = 120, 220, 320 and 420.
			int max_num = (int)(clipperWidth / listView.cellWidth);
			//not enough to drag
			if(reward_list.Count <= max_num)  			{  				listView.dragPanel.enabled = false;
				//reset the positions for items
				float left_x = 20+(clipperWidth-listView.cellWidth * reward_list.Count)/2f;  
				int index = 0;  				foreach(IListItem item in listView.VisibleItems) {  					Vector3 itemPos = itemTemplate.transform.localPosition;  					itemPos.x = left_x + listView.cellWidth * index;  					(item as RewardListItem).transform.localPosition = itemPos;  					index++;  				}  			}  		}  else {  			lblFailed.gameObject.SetActive(true);  			lblFailed.text = I18n.T("dialogs.barbariancamp.battlefailed.desc");  		}  	}  
	private IListItem GetItem(GKListView listView, int index) {  		RewardListItem item = listView.DequeueReusableItem(RewardListItem.TypeName) as RewardListItem;  		if (item == null) {  			item = listView.CreateNewItem(itemTemplate) as RewardListItem;  		}  
		item.SetData(reward_list[index]);  		return item;  	}  
	private int GetTotal(GKListView listView) {  		return reward_list.Count;  	}  }  
