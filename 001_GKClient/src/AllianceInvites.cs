/*
 * Shows the alliance invite search panel: a name input, a paged list of found players shown two
 * per row, and an empty marker. OnSearch checks the trimmed name, resets paging and raises
 * OnSearchHandler for page 1. The subscriber returns results through SetData, which replaces the
 * list on page 1, appends on later pages, and reloads. While fewer players are loaded than
 * totalCount, GetTotal adds one extra row, and GetItems fills it with a "more" item. Clicking that
 * item moves to the next page and raises the search again. Invite and info clicks from either row
 * half are forwarded through this panel's events.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using GKClient;
using GKServer;
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.I18N;

[RequireComponent(typeof(__RegisterMediator))]
[Register(typeof(AllianceInvitesMediator))]
[ContentID("alliance_invites")]
public class AllianceInvites : GKContent
{
    /// <summary>
    /// Receives the player name to search for and the page number to fetch.
    /// </summary>
    public event Action<string, int> OnSearchHandler;

    public event Action<int> OnInvitePlayerHandler;

    public event Action<int> OnCheckPlayerInfoHandler;

    [SerializeField]
    public UIInput txtAllianceName;

    [SerializeField]
    public UILabel lblSearch;

    [SerializeField]
    public UIButton btnSearch;

    [SerializeField]
    public GKListView listView;

    [SerializeField]
    public AllianceInvitesDoubleItem itemTemplate;

    [SerializeField]
    public ListViewItemMore itemMoreTemplate;

    [SerializeField]
    public UISprite empty;

    /// <summary>
    /// Total match count from the last SetData; GetTotal compares it with playerList.Count to
    /// decide whether a "more" row is needed.
    /// </summary>
    private int totalCount;

    public List<PlayerVO> playerList = new List<PlayerVO>();
    /// <summary>
    /// Page numbers start at 1; SetData reads this to choose between replacing and appending.
    /// </summary>
    private int currentPage = 1;

    public void Awake()
    {
        lblSearch.text = I18n.T("common.search");
        txtAllianceName.defaultText = I18n.T("alliance.invites.tip");
        listView.itemForRowAtIndexPath = new GKListView.GetItem(GetItems);
        listView.numOfRows = new GKListView.NumOfRows(GetTotal);
    }

    public void OnSearch()
    {
        string playerName = txtAllianceName.value.Trim();
        // Searches only if the name passes VerifyPlayerName and a subscriber exists; otherwise the
        // click does nothing.
        if (PlayerProxy.Instance.VerifyPlayerName(playerName))
        {
            if (OnSearchHandler != null)
            {
                // ClearList resets the page to 1 first, so the coming results replace the old list
                // instead of being appended.
                ClearList();
                empty.gameObject.SetActive(false);
                OnSearchHandler(playerName, currentPage);
            }
        }
    }

    public void ClearList()
    {
        playerList.Clear();
        totalCount = 0;
        currentPage = 1;
        Refresh();
    }

    private IListItem GetItems(GKListView listView, int index)
    {
        // With 5 players there are 3 player rows, indices 0 to 2; any index past those, such as 3,
        // is the "more" row.
        var playerRows = Mathf.CeilToInt(playerList.Count / 2f);
        IListItem item = null;
        if (index < playerRows)
        {
            item = listView.DequeueReusableItem(AllianceInvitesDoubleItem.TypeName) as AllianceInvitesDoubleItem;
            if (item == null)
            {
                // Row handlers are attached only when a new item is created, so reused rows are
                // not subscribed twice.
                item = listView.CreateNewItem(itemTemplate) as AllianceInvitesDoubleItem;
                (item as AllianceInvitesDoubleItem).left.OnInviteHandler += OnInviteHandler;
                (item as AllianceInvitesDoubleItem).left.OnCheckPlayerInfoHandler += OnCheckInfoHandler;
                (item as AllianceInvitesDoubleItem).right.OnInviteHandler += OnInviteHandler;
                (item as AllianceInvitesDoubleItem).right.OnCheckPlayerInfoHandler += OnCheckInfoHandler;
            }
            item.Visible = true;
            var leftIndex = index * 2;
            (item as AllianceInvitesDoubleItem).left.SetData(playerList[leftIndex]);
            var rightIndex = index * 2 + 1;
            var hasRight = rightIndex < playerList.Count;
            if (hasRight)
            {
                (item as AllianceInvitesDoubleItem).right.SetData(playerList[rightIndex]);
            }
            (item as AllianceInvitesDoubleItem).right.gameObject.SetActive(hasRight);
        }
        else
        {
            // Any index past the player rows is the "more" row that GetTotal adds.
            item = listView.DequeueReusableItem(ListViewItemMore.TypeName) as ListViewItemMore;
            if (item == null)
            {
                item = listView.CreateNewItem(itemMoreTemplate) as ListViewItemMore;
                (item as ListViewItemMore).clickItemHandler += ListEndHandler;
            }
            (item as ListViewItemMore).state = ListViewItemMore.State.Normal;
        }
        return item;
    }

    void ListEndHandler(object sender, ViewListItem.ItemEventArgs e)
    {
        // Moves to the next page before raising the search, so SetData appends the results.
        currentPage++;
        if (OnSearchHandler != null)
        {
            OnSearchHandler.Invoke(txtAllianceName.value, currentPage);
        }
    }

    private void OnInviteHandler(int playerid)
    {
        OnInvitePlayerHandler(playerid);
    }

    private void OnCheckInfoHandler(int playerId)
    {
        OnCheckPlayerInfoHandler(playerId);
    }

    private int GetTotal(GKListView listView)
    {
        int rowCount = 0;
        if (playerList == null)
        {
            rowCount = 0;
        }
        else if (playerList.Count < totalCount)
        {
            // For example, with totalCount 25 and 20 loaded, there are 10 + 1 = 11 rows and the
            // last is "more"; once all 25 are loaded, there are 13 rows and no "more".
            rowCount = Mathf.CeilToInt(playerList.Count / 2f) + 1;
        }
        else
        {
            rowCount = Mathf.CeilToInt(playerList.Count / 2f);
        }
        return rowCount;
    }

    public void SetData(List<PlayerVO> players, int count)
    {
        if (currentPage == 1)
        {
            // On page 1 the list keeps the passed reference; later pages are added into that same
            // list.
            playerList = players;
        }
        else
        {
            playerList.AddRange(players);
        }
        totalCount = count;
        Refresh();
    }

    private void Refresh()
    {
        // The empty marker shows whenever the list has no players, including after ClearList.
        if (playerList.Count == 0)
        {
            empty.gameObject.SetActive(true);
        }
        else
        {
            empty.gameObject.SetActive(false);
        }
        listView.ReloadData();
    }
}
