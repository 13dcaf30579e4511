/*
 * Lists throne gifts for a player and lets that player send one. SetData stores the player id and
 * gifts, shows the empty marker when there are none, and reloads. Rows are recycled, and each
 * row's grant event is wired to GrantGiftHandler once, when the row is created. Sending marks a
 * request as pending and redraws so row buttons disable, then calls SendThroneGiftToPlayer; its
 * callback reloads the gifts from the current kingdom's throne info and clears the pending flag.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ThroneTitleInfoGift : MonoBehaviour
{

    public GKListView listView;
    public ThroneTitleInfoGiftItem itemTemplate;
    public GameObject empty;
    List<ThroneGiftVO> gifts;
    int playerId;
    public int tab
    {
        get;
        set;
    }

	public bool isInit = false;
	bool isRequesting=false;
    public void Awake()
    {
        listView.itemForRowAtIndexPath = GetItem;
        listView.numOfRows = GetTotal;
		listView.heightForRowAtIndexPath = GetHeight;
    }

	public void SetData(int playerId,List<ThroneGiftVO> gifts)
	{
		this.playerId = playerId;
		this.gifts = gifts;
		isRequesting = false;
        this.empty.gameObject.SetActive(this.gifts.Count == 0);
		listView.ReloadData();
		isInit = true;
	}

    IListItem GetItem(GKListView listView, int index)
    {
		ThroneTitleInfoGiftItem item = listView.DequeueReusableItem(ThroneTitleInfoGiftItem.TypeName) as ThroneTitleInfoGiftItem;
		if(item == null)
		{
			item =listView.CreateNewItem(itemTemplate) as ThroneTitleInfoGiftItem;
			item.grantGiftHandler+=GrantGiftHandler;
		}
		ThroneGiftVO vo = gifts[index];
		item.SetData(playerId,vo,isRequesting);
		return item;
    }

	void GrantGiftHandler(int giftId)
	{
		isRequesting = true;
		listView.ReloadData ();
		ThroneBattleProxy.Instance.SendThroneGiftToPlayer (playerId, giftId,1, () => {
			// Skips the update if this component or its list has been destroyed before the reply
			// arrives.
			if (this != null && listView !=null) 
			{				
				gifts = ThroneBattleProxy.Instance.GetThroneInfoByKid(GKGameVO.kid).gifts;
				isRequesting = false;
				listView.ReloadData ();
			}
		}
		);
	}

    int GetTotal(GKListView listView)
    {
        return this.gifts.Count;
    }

	float GetHeight (GKListView listView, int index)
	{
		// Row height is the item's own height plus 10 units of spacing.
		return ThroneTitleInfoGiftItem.GetHeight (playerId,gifts [index].items.Count) + 10;
	}
}
