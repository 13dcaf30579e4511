/*
 * Shows a list of throne titles and lets the user grant one to the given player. SetData stores
 * the player and titles, finds the title that player holds with time left, and starts a check that
 * runs at once and then every second. When that title is missing or expired, the check sets
 * player.title to -1, stops and reloads the list. A grant click marks a request as pending, then
 * calls GrantTitleToPlayer; its callback records the new title, clears the flag, restarts the
 * check and redraws.
 */
using UnityEngine;
using System.Collections.Generic;
using GKClient;

public class ThroneTitleGrant : MonoBehaviour {

	public GKListView listView;
	public ThroneTitleGrantItem itemTemplate;
	public int tab{get;set;}
	List<ThroneTitleVO>titles;
	PlayerVO player;
	ThroneTitleVO playerTitle;
	bool isRequestIng=false;

	// Use this for initialization
	public void Awake () {
		listView.itemForRowAtIndexPath = GetItem;
		listView.numOfRows = GetTotal;
	}
	
	public void SetData(PlayerVO player, List<ThroneTitleVO> titles)
	{
		isRequestIng = false;
		this.player = player;
		this.titles = titles;
		UpdateTitle();
		listView.ReloadData();
	}

	void UpdateTitle()
	{
		playerTitle = titles.Find(t=>t.playerId == player.id && t.LeftTime > 0);

		if(IsInvoking("UpdateTimeForTitle"))
		{
			CancelInvoke("UpdateTimeForTitle");
		}
		InvokeRepeating("UpdateTimeForTitle",0f,1f);
	}

	void UpdateTimeForTitle()
	{
		if (playerTitle == null || playerTitle.LeftTime < 0 ) {
			Debug.LogWarning("updatetime");
			player.title = -1;		
			CancelInvoke ("UpdateTimeForTitle");
			listView.ReloadData ();
		}
	}

	IListItem GetItem (GKListView listView, int index)
	{
		ThroneTitleGrantItem item = listView.DequeueReusableItem(ThroneTitleGrantItem.TypeName) as ThroneTitleGrantItem;
		if(item == null)
		{
			item =listView.CreateNewItem(itemTemplate) as ThroneTitleGrantItem;
			item.OnGrantHandler += OnGrantHandler;
		}
		ThroneTitleVO vo = titles[index];
		item.SetData(vo,player,isRequestIng);
		return item;
	}

	void OnGrantHandler (ThroneTitleVO vo)
	{
		isRequestIng = true;
		// Reloading with isRequestIng set lets every row disable its grant button while the
		// request is pending.
		listView.ReloadData ();
		ThroneBattleProxy.Instance.GrantTitleToPlayer (player.id,(int)vo.titleType,()=>{
			// The callback can arrive after this component is destroyed, when Unity's overloaded
			// comparison makes this equal null, so the update is skipped.
			if (this != null && listView !=null) 
			{
				player.title = (int)vo.titleType;
				isRequestIng = false;
				UpdateTitle ();
				listView.ReloadData ();
			}
		}
		);
	}

	int GetTotal (GKListView listView)
	{
		return titles.Count;
	}

}
