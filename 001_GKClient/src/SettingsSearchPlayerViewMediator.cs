/*
 * Runs player search. A trimmed name that passes VerifyPlayerName is remembered and requested as
 * page 1. Results arrive in the "searchPlayerResult" notification: the first page replaces the
 * list and later pages are appended. Load-more reuses the remembered name, and clicking a row
 * fetches that player's info.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

public class SettingsSearchPlayerViewMediator : SimpleListViewMediator
{
    public new const string NAME = "SettingsSearchPlayer";

    /// <summary>
    /// Name from the last search that passed validation; later pages reuse it.
    /// </summary>
    private string currentSearchPlayerName;

    protected SettingsSearchPlayerView SearchPlayerView
    {
        get { return m_viewComponent as SettingsSearchPlayerView; }
    }

    public SettingsSearchPlayerViewMediator(SimpleListView viewComponent) : base(NAME, viewComponent) { }

    public override void OnRegister()
    {
        base.OnRegister();
        SearchPlayerView.OnClickSearch += OnClickSearch;
    }

    public override void OnRemove()
    {
        base.OnRemove();
        SearchPlayerView.OnClickSearch -= OnClickSearch;
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        var result = base.ListNotificationInterests();
        result.Add("searchPlayerResult", OnSearchResultReceived);
        return result;
    }

    private void OnClickSearch(string playerName)
    {
        string realName = playerName.Trim();

        if (PlayerProxy.Instance.VerifyPlayerName(realName))
        {
            SearchPlayer(realName);
        }
    }

    private void OnSearchResultReceived(INotification note)
    {
        SearchPlayerResultNotification realNote = note as SearchPlayerResultNotification;
        // A zero total only shows a notice and leaves the current list unchanged.
        if (realNote.NumSearchTotalResult == 0)
        {
            GKAlert.Show(I18n.T("alert.notice.search.nothing"), I18n.T("common.notice"), GKClient.ALERT_LEVEL.NOTICE);
        }
        else
        {
            if (!realNote.isLoadMoare)
            {
                SearchPlayerView.ClearList();
            }
            SearchPlayerView.AddItemsPage(realNote.Players, realNote.NumSearchTotalResult);
        }
    }

    protected override void OnClickListItem(object itemData)
    {
        NetProxy netProxy = Facade.RetrieveProxy("NetProxy") as NetProxy;
        netProxy.OnGetOtherPlayerInfo((itemData as GKClient.PlayerVO).id, () =>
                {
                });
    }

    /// <summary>
    /// numLoadedPages counts pages already shown, and SearchPlayer adds 1. With one page loaded,
    /// page 2 is requested.
    /// </summary>
    protected override void OnLoadMore(int numLoadedPages)
    {
        SearchPlayer(numLoadedPages);
    }

    // 首次请求搜索 page == 0
    private void SearchPlayer(string playerName, int page = 0)
    {

        PlayerProxy playerProxy = Facade.RetrieveProxy("PlayerProxy") as PlayerProxy;
        currentSearchPlayerName = playerName;
        // Server pages start at 1, so the first search, page 0 here, asks for page 1.
        playerProxy.SearchPlayer(playerName, page + 1);
    }

    private void SearchPlayer(int page)
    {
        SearchPlayer(currentSearchPlayerName, page);
    }
}
