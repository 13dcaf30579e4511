/*
 * A paged list of one alliance's comments, driven by a mediator through events. Start hands
 * GKListView its row count, cells and content height. The mediator requests pages, and the results
 * come back through updateComment, where isFirstMsg decides between replacing and appending. Block
 * and blacklist results come back through RefreshCommentList. Cells reach HideAllEdit, OnBlockUser
 * and ClickTranslation here through SendMessageUpwards, and those calls are forwarded to the
 * mediator as events.
 */
using System;
using UnityEngine;

using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKClient;
using GKServer;
using GKView;

[SELSAVIO.MVC.RegisterAttribute(typeof(AllianceCommentViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
[ContentID("alliance_comment_content")]
public class AllianceCommentView : GKContent
{
    public event Action OnDelCommentHandler;
    public event Action<long[]> OnBlockUserHandler;
    public event Action<long, int, GameObject> OnGetCommentListHandler;
    public event Action<long,string> OnAddCommentHandler;
    public event Action<string[]> OnClickTranslaiton;


    public GKListView listView;
    public AllianceCommentViewCell alianceCommentCell;
    public ListViewItemMore itemMoreTemplate;
    public GameObject empty;

    /// <summary>
    /// This is the server-side total reported with each page. It is compared with CommentList.Count
    /// to decide whether a load-more row is shown.
    /// </summary>
    public int CommentTotal;
    public List<AllianceComment> CommentList = new List<AllianceComment>();

    /// <summary>
    /// Page size that getPage uses to turn the loaded count into the next page index.
    /// </summary>
    private const int Limit = 10;
    public const int LIMIT_CHARACTER = 150;

    public UILabel lblPostButton;
    
    public UIButton postButton;

    /// <summary>
    /// When true, the next updateComment replaces the list and scrolls to the top; when false, it
    /// appends. The mediator sets it before each request.
    /// </summary>
    public bool isFirstMsg = true;


    public long AllianceID;
    public List<AllianceComment> Data
    {
        get { return CommentList; }
    }

    void Start()
    {
        empty.gameObject.SetActive(false);
        listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;
        listView.numOfRows = GetTotalNum;
        listView.GetTotalHeight = _GetTotalHeight; 
    }

    public void initData(object data)
    {
        AllianceID = (long)data;
        window.head.lblTitle.text = I18n.T("alliance.comment");
    }

    public void postMsg()
    {
        TopWindow.instance.Show("sendmessage_content", new SendMessageVO(I18n.T("alliance.comment.msg"),
            (message) =>
            {
                // An empty message returns false and raises no event. A real message clears the
                // list before it is posted.
                if (message.Length <= 0)
                    return false;
                CommentList.Clear();
                OnAddCommentHandler(AllianceID, message);
                return true;
            }
            , I18n.T("common.characterlimit", new Dictionary<string, object> { { "num", LIMIT_CHARACTER } }), string.Empty, string.Empty, LIMIT_CHARACTER));

    }

    public void OnDelComment()
    {
        if (OnDelCommentHandler != null)
            OnDelCommentHandler();
    }

    public void OnBlockUser(long[] data)
    {
        if (OnBlockUserHandler != null)
            OnBlockUserHandler(data);
    }

    /// <summary>
    /// Rows below CommentList.Count get a recycled or new comment cell. The single extra row
    /// reported by GetTotalNum becomes the load-more item.
    /// </summary>
    IListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        if (index < CommentList.Count)
        {
            IListItem item = listView.DequeueReusableItem(AllianceCommentViewCell.TypeName);
            if (item == null)
            {
                item = listView.CreateNewItem(alianceCommentCell) as AllianceCommentViewCell;
            }
            item.Data = CommentList[index];
            return item;
        }
        else
        {
            // The template is active only while it is being cloned, then it is hidden again. The
            // click handler is attached only to newly created items, so a recycled item never gets
            // a second subscription.
            itemMoreTemplate.gameObject.SetActive(true);
            ListViewItemMore item = listView.DequeueReusableItem(ListViewItemMore.TypeName) as ListViewItemMore;
            if (item == null)
            {
                item = listView.CreateNewItem(itemMoreTemplate) as ListViewItemMore;
                item.clickItemHandler += OnClickLoadMoreHandler;
            }
            item.state = ListViewItemMore.State.Normal;
            itemMoreTemplate.gameObject.SetActive(false);
            return item;
        }
    }

    void OnClickLoadMoreHandler(object sender, ViewListItem.ItemEventArgs e)
    {
        // Once every comment is loaded, further load-more clicks do nothing.
        if (CommentList.Count >= CommentTotal) return;
        if (OnGetCommentListHandler!=null) { OnGetCommentListHandler(AllianceID, getPage(), ((ListViewItemMore)sender).gameObject); }
    }

    /// <summary>
    /// With a total of 35 and 10 loaded, there are 11 rows, the last one being load-more. With 35
    /// of 35 loaded, there are 35 rows. If nothing is loaded, or the total is 0, there are 0 rows.
    /// </summary>
    int GetTotalNum(GKListView listView)
    {
        if (CommentTotal <= CommentList.Count)
        {
            return CommentList.Count;
        }
        else
        {
            return (CommentList.Count == 0 || CommentTotal == 0) ? 0 : (CommentList.Count + 1);
        }
    }

    /// <summary>
    /// The page is counted from the loaded comments in pages of 10: with 35 total and 10 loaded,
    /// 10 / 10 = 1.
    /// </summary>
    private int getPage()
    {
        return CommentList.Count / Limit;
    }

    /// <summary>
    /// Counts the pages still to fetch, rounded up. For example, a total of 35 with 10 loaded gives
    /// ceil(25 / 10) = 3.
    /// </summary>
    private int getPage(int count)
    {
        return Mathf.CeilToInt((CommentTotal - count) / 10f);
    }

    public void RefreshCommentList(ApiAddOrDeleteBlackResponse response)
    {
        // Only channel 2 results for this alliance change the list.
        if (response.channel == 2 && AllianceID == response.uid)
        {
            // Subchannel 2 marks every comment from the blocked alliance. Subchannel 1 marks the
            // blocked player's comments that were not posted under an alliance. These match the
            // kinds that cells send from OnClickBlock.
            if (response.subchannel == 2)
            {
                List<AllianceComment> updList = CommentList.FindAll((list) =>
                {
                    return list.from_allianceid == response.blockid;
                });
                foreach (AllianceComment au in updList)
                {
                    au.IsInBlackList = true;
                }
                ToasterProxy.Instance.ShowToaster(string.Format(I18n.T("toaster.blacklist.lock"), "Alliance", updList[0].GetName()));
            }

            if (response.subchannel == 1)
            {
                List<AllianceComment> updList = CommentList.FindAll((list) =>
                {
                    return list.playerid == response.blockid && list.from_allianceid == 0;
                });
                foreach (AllianceComment au in updList)
                {
                    au.IsInBlackList = true;
                }
                ToasterProxy.Instance.ShowToaster(string.Format(I18n.T("toaster.blacklist.lock"), "Player", updList[0].GetName()));
            }
        }
        // The list is reloaded in every case, so cells redraw their blacklist overlay.
        listView.ReloadData();
    }

    public void updateComment(List<AllianceComment> _list,int Total)
    {
        CommentTotal = Total;
        if (isFirstMsg)
            CommentList = _list;
        else
            CommentList.AddRange(_list);
        if (isFirstMsg) listView.ResetPosition();
        listView.ReloadData();
        if (CommentList.Count == 0)
        {
            empty.SetActive(true);
        }
        else
        {
            empty.SetActive(false);
        }
    }

    /// <summary>
    /// Resets to first-page mode, so the next result replaces the list.
    /// </summary>
    public void ClearCommentList()
    {
        CommentList.Clear();
        listView.ReloadData();
        isFirstMsg = true;
    }

    /// <summary>
    /// Closes the edit pop-up on every visible cell. A cell calls this before opening its own
    /// pop-up, so only one stays open.
    /// </summary>
    public void HideAllEdit()
    {
        List<IListItem> list = listView.ItemList;
        foreach (IListItem item in list)
        {
            if (item is AllianceCommentViewCell)
            {
                ((AllianceCommentViewCell)item).HideEdit();
            }
        }
    }

    float _GetTotalHeight()
    {
        // The estimate is 125 units per comment plus a fixed 80. For example, 10 comments give 10
        // × 125 + 80 = 1330.
        const float spaceY = 5, heiitem = 120;
        return CommentList.Count * (heiitem + spaceY) + 80f;
    }

    /// <summary>
    /// The array holds source text, md5Key and source language, in that order, as built by the
    /// cell.
    /// </summary>
    public void ClickTranslation(string[] arr)
    {
        if(OnClickTranslaiton != null)
        {
            OnClickTranslaiton(arr);
        }
    }
}
