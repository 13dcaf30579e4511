/*
 * Shows the current king's kingdom, name and avatar, plus the other titles in rows of eight.
 * SetData stores the titles, sets the king badge, reads the king from ThroneBattleProxy.kingTitle
 * and reloads the list. When there is no king, the name labels and avatar keep their previous
 * content. Clicking a title holder, or the king through OnClickPlayer, opens the buff panel for
 * that title.
 */
using UnityEngine;
using System.Collections.Generic;
using GKClient;

public class ThroneTitleInfoKing : MonoBehaviour
{
    public UITexture icoAvatar;
    public GameObject indictor;
    public ThroneKingBuff buff;
    public GKListView listView;
    public ThroneTitleInfoItem itemTemplate;
    public ThroneTitleIco title;

    public UILabel lblKingDomName;
    public UILabel lblKingName;

    public int tab
    {
        get;
        set;
    }
    List<ThroneTitleVO> titles;
    MapCellVO mapcell;
    ThroneTitleVO king;
	public bool isInit=false;
    public void Awake()
    {
        listView.itemForRowAtIndexPath = GetItem;
        listView.numOfRows = GetTotal;
        buff.Hide();
    }

	public void SetData(List<ThroneTitleVO> titles)
	{
		this.titles = titles;
        title.SetThroneTitle(ThroneTitleType.GW);                      
        king = ThroneBattleProxy.Instance.kingTitle;

        if (king != null)
        { 
			this.lblKingDomName.text = SELSAVIO.I18N.I18n.T("chat.tab.kingdom")+": "+ServerProxy.Instance.GetCurrentServerVO().world_id; 
            this.lblKingName.text =  Utils.AddBrackets(king.allianceTag, king.playerName);         
			PlayerProxy.Instance.loadHeroAvatar(king.avatar, this, this.indictor, this.icoAvatar, null, "hero_avatar",false);
        }
        listView.ReloadData();
		isInit = true;
	}

    IListItem GetItem(GKListView listView, int index)
    {
		ThroneTitleInfoItem item = listView.DequeueReusableItem(ThroneTitleInfoItem.TypeName) as ThroneTitleInfoItem;
		if(item == null)
		{
			item =listView.CreateNewItem(itemTemplate) as ThroneTitleInfoItem;
			item.OnClickPlayerHandler+=OnClickPlayerHandler;
		}

		// Row index takes titles from index*8 onward, at most eight: with 13 titles, row 0 gets
		// items 0 to 7 and row 1 gets the remaining 5.
		item.SetData(index,titles.GetRange (index*8, Mathf.Min(8, titles.Count - index*8)));
		return item;
    }

	void OnClickPlayerHandler (ThroneTitleVO vo)
	{
		buff.Show (1);
		buff.SetData (vo,null);
	}

    public void OnClickPlayer()
    {
        // With no king, the panel is opened for a GW title with player id 0 and an empty name.
        int playerId = this.king == null ? 0: this.king.playerId;
        string playerName = this.king == null ? string.Empty : this.king.playerName;
     
        OnClickPlayerHandler(new ThroneTitleVO() {
            titleType = ThroneTitleType.GW,
            playerName = playerName,
            playerId = playerId
        });
    }

    int GetTotal(GKListView listView)
    {
        // Rows are the title count divided by 8 and rounded up: 13 titles give 2 rows, and 0
        // titles give none.
        return Mathf.CeilToInt(titles.Count/8.0f);
    }
}
