/*
 * Shows an alliance donation ranking in a GKListView. The first row, the next two rows and all
 * rows after them use three different prefabs and heights. Awake sets the static labels, loads the
 * player's own avatar and name, and hooks the list's row, count and height callbacks.
 * UpdateRankList, called by the mediator, stores the data, reloads the list and fills in the
 * player's own rank. The Day, Week and Before buttons raise OnBtnClick with a RankListType value
 * so the mediator can request another list.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKClient;
using GKServer;
using UnityEngine;

[ContentID("alliance_donate_rank_content")]
[Register(typeof(AllianceDonateRankMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class AllianceDonateRank : GKContent
{
    public GKListView listView;
    public AllianceDonateRankListItem rankViewBigItemPrefab;
    public AllianceDonateRankListItem rankViewMiddleItemPrefab;
    public AllianceDonateRankListItem rankViewSmallItemPrefab; 

    /// <summary>
    /// Set only by UpdateRankList; GetTotalNum and ItemForRowAtIndexPath read it.
    /// </summary>
    private List<AllianceDonateRankServerVO> rankList;
    public UILabel lblMyRankName;
    public UILabel lblMyRank;
    public UITexture myAvatarIcon;
    public UILabel myNameLabel;

    public UILabel lblPoint;
    public UILabel lblDay;
    public UILabel lblWeek;
    public UILabel lblBefore;

    private void Awake()
    {
        lblMyRankName.text = I18n.T("rank.ui.myrank");
        lblPoint.text = I18n.T("donation.rank.ui.progress");
        lblDay.text = I18n.T("donation.rank.ui.dayrank");
        lblWeek.text = I18n.T("donation.rank.ui.weekrank");
        lblBefore.text = I18n.T("donation.rank.ui.historyrank");
        PlayerProxy.Instance.loadIconTexture(PlayerProxy.Instance.Avatar, (obj) => myAvatarIcon.mainTexture = obj);
        myNameLabel.text = PlayerProxy.Instance.Name;

        listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;
        listView.numOfRows = GetTotalNum;
        listView.heightForRowAtIndexPath = GetHeight;
    }

    public void UpdateRankList(List<AllianceDonateRankServerVO> rankList)
    {
        this.rankList = rankList;
        listView.ResetPosition();
        listView.ReloadData();
        // Looks for the local player's entry and shows its order_id. If the player is absent,
        // lblMyRank keeps whatever text it had before.
        for (int i = 0; i < rankList.Count; i ++ )
        {
            if (rankList[i].player_id == PlayerProxy.Instance.playerId)
            {
                lblMyRank.text = rankList[i].order_id.ToString();
                break;
            }
        }
    }

    /// <summary>
    /// Index 0 uses the big prefab, indexes 1 and 2 the middle one, and 3 and up the small one.
    /// Each dequeue key is TypeName plus 0, 1 or 2, which must equal the item's Type (TypeName +
    /// Style). For example, index 2 dequeues "AllianceDonateRankListItem1".
    /// </summary>
    private IListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        AllianceDonateRankListItem item = null;
        if (index < 1)
        {
            item = (AllianceDonateRankListItem)listView.DequeueReusableItem(AllianceDonateRankListItem.TypeName + 0);
            if (null == item)
            {
                item = listView.CreateNewItem(rankViewBigItemPrefab) as AllianceDonateRankListItem;
            }
        }
        else if (index < 3)
        {
            item = (AllianceDonateRankListItem)listView.DequeueReusableItem(AllianceDonateRankListItem.TypeName + 1);
            if (null == item)
            {
                item = listView.CreateNewItem(rankViewMiddleItemPrefab) as AllianceDonateRankListItem;
            }
        }
        else
        {
            item = (AllianceDonateRankListItem)listView.DequeueReusableItem(AllianceDonateRankListItem.TypeName + 2);
            if (null == item)
            {
                item = listView.CreateNewItem(rankViewSmallItemPrefab) as AllianceDonateRankListItem;
            }
        }

        item.Data = rankList[index];
        return item;
    }

    private int GetTotalNum(GKListView listView)
    {
        return rankList.Count;
    }

    /// <summary>
    /// Uses the same thresholds as ItemForRowAtIndexPath: 140 for index 0, 110 for indexes 1 and 2,
    /// and 90 for the rest.
    /// </summary>
    private float GetHeight(GKListView listView, int index)
    {
        if (index < 1)
        {
            return 140f;
        }
        else if (index < 3)
        {
            return 110f;
        }
        else
        {
            return 90f;
        }
    }

    public void OnDayClick()
    {
        OnBtnClick((int)RankListType.Day);
    }

    public void OnWeekClick()
    {
        OnBtnClick((int)RankListType.Week);
    }

    public void OnBeforeClick()
    {
        OnBtnClick((int)RankListType.Before);
    }

    /// <summary>
    /// Subscribed by AllianceDonateRankMediator, which requests the list for the given type.
    /// </summary>
    public event Action<int> OnBtnClick;
}
