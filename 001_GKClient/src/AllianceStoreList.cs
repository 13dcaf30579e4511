/*
 * Shows one alliance store as a scrolling list of catalog sections under a currency banner; each
 * section is a row with its own height. The mediator calls ResetData first and SetData once the
 * data arrives. The list view pulls rows through GetTotal, GetItems and GetHeight. Item clicks
 * pass up from grid cells through each row to OnClickItemHandler, with the current store type
 * attached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.MVC;
using SELSAVIO;
using SELSAVIO.I18N;

/// <summary>
/// Alliance store list.
/// </summary>
[ContentID ("alliance_store_list_content")]
[Register (typeof(AllianceStoreListMediator))]
[RequireComponent (typeof(__RegisterMediator))]
public class AllianceStoreList : GKContent {

	public AllianceStoreBanner banner;
    public UILabel lblHistory;
    public UISprite historyBg; 
	public GKListView listView;

	public AllianceStoreListItem itemTemplate;
	public Action<AllianceStoreItemVO, int> OnClickItemHandler;
	public Action OnStoreHistoryHandler;

	private int type;
	private List<AllianceStoreVO> storeList = new List<AllianceStoreVO>(); 

	public UIHelpContent helpContent;
	public UIButton lblHelp;

	public void Awake () {
		lblHistory.text = I18n.T ("common.storehistory");

		listView.itemForRowAtIndexPath = GetItems;
		listView.numOfRows = GetTotal;
		listView.heightForRowAtIndexPath = GetHeight;

        // Sizes the history button's background to the localized label plus 86 units of padding.
        historyBg.width = lblHistory.width + 86;

		// Replaces the serialized reference with a new clone parented under this content, so Show
		// and Hide act on this instance.
		helpContent = GameObject.Instantiate (helpContent);
		helpContent.transform.parent = transform;
		helpContent.transform.Reset ();
		helpContent.transform.localPosition = new Vector3 (300f, -190f, 0f);
		helpContent.Hide ();
	}

	public void ResetData (int type) {
		// Clears the shown data and shows a zero balance while the store request is pending.
		banner.SetData (type, 0);

		storeList.Clear ();
		listView.ReloadData ();
	}

	public void SetData (int type, int value, List<AllianceStoreVO> storeList) {
		if (listView == null) {
			return;
		}

		listView.ResetPosition ();
		this.type = type;
		this.storeList = storeList;

		banner.SetData (type, value);
		listView.ReloadData ();
	}

	public void UpdateItems () {
		var castleLevel = CityProxy.Instance.City.getCastleBuilding ().level;
		foreach (var item in storeList) {
			// Replaces each section's item list with only the items whose UnlockLevel is at or
			// below the castle level; for example, at castle level 5, an item that unlocks at
			// level 6 is dropped.
			item.storeItems = item.storeItems.FindAll (item1 => {
				return item1.UnlockLevel <= castleLevel;
			});
		}

		listView.ReloadData ();
	}

	#region ListView
	private int GetTotal (GKListView listView) {
		return storeList.Count;
	}

	private IListItem GetItems (GKListView listView, int index) {
		AllianceStoreListItem item = listView.DequeueReusableItem (AllianceStoreListItem.TypeName) as AllianceStoreListItem;
		if (item == null) {
			item = listView.CreateNewItem (itemTemplate) as AllianceStoreListItem;
			// The click handler is attached only when a row is first created, so recycled rows are
			// not subscribed twice.
			item.OnClickItemHandler += OnClickItem;
		}

		item.SetData (storeList[index], type);

		return item;
	}

	private float GetHeight (GKListView listView, int index) {
		return storeList [index].height;
	}

	private void OnClickItem (AllianceStoreItemVO vo) {
		if (OnClickItemHandler != null) {
			OnClickItemHandler (vo, type);
		}
	}
	#endregion

	#region 
	public void OnStoreHistory () {
		if (OnStoreHistoryHandler != null) {
			OnStoreHistoryHandler ();
		}
	}
	#endregion

	public void SetHelp (string[] content) {
		helpContent.SetAttr (content [0], content [1], () => {
			lblHelp.gameObject.SetActive (true);
			helpContent.Hide ();
		}, false, null);
	}

	public void OnClickHelp () {
		helpContent.Show ();
		lblHelp.gameObject.SetActive (false);
	}
}
