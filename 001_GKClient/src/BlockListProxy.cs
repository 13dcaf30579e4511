/*
 * Keeps the local chat block list and sends block-list requests to the game server. OnGetBlackList
 * replaces the whole local list. OnAddBlackList and OnDeleteBlackList change the list only for the
 * MESSAGE channel and then post a refresh notification; the ALLIANCE channel only posts a
 * notification carrying the reply. BlockPlayer and UnBlockPlayer wrap these calls with the chat
 * channel, subchannel 0, the current player id and a localized toaster message. The chat filters
 * drop messages from any player IsPlayerBlocked reports.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using GKClient;
using GKServer;
using SELSAVIO.I18N;
using System;
using System.Collections.Generic;
using System.Linq;

public class BlockListProxy : Proxy
{
    public const string NAME = "BlockList";

    private List<PlayerVO> playerBlockList = new List<PlayerVO>();

    public List<PlayerVO> PlayerBlockList
    {
        // Returns a copy, so callers cannot add or remove entries in the internal list.
        get { return new List<PlayerVO>(playerBlockList); }
    }

	public static BlockListProxy Instance { get { return Facade.Instance.RetrieveProxy(NAME) as BlockListProxy; } }

    /// <summary>
    /// Read from PlayerProxy each time it is used.
    /// </summary>
    private int PlayerID { get { return (Facade.RetrieveProxy("PlayerProxy") as PlayerProxy).playerId; } }

    public BlockListProxy() : base(NAME) {}

    public bool IsPlayerBlocked(int playerID)
    {
        // Linear search by player id.
        return playerBlockList.Find(arg => arg.id == playerID) != null;
    }

    public void OnGetBlackList(int channel, int subchannel, int PkID, Action onComplete = null)
    {
        Dictionary<string, object> body = new Dictionary<string, object>();

        body["pk_id"] = PkID;
        body["channel"] = channel;
        body["subchannel"] = subchannel;

        SELSAVIO.Net.GKNet.Instance.Send<Dictionary<string, object>>(NetAPI.GAME_SERVER, 13141, body, (receive) =>
        {
            // Replaces the whole list from the reply's "player" entries. A missing key or a
            // non-numeric value makes int.Parse throw inside the callback, and the previous list
            // is kept.
            playerBlockList = (receive["player"] as System.Collections.IList).Cast<IDictionary<string, object>>().Select(
                arg => new PlayerVO
                    {
                        id = int.Parse(arg["blockid"].ToString()),
                        name = arg["player_name"].ToString(),
                        power = int.Parse(arg["player_power"].ToString()),
                        avatar = int.Parse(arg["player_icon"].ToString())
                    }).ToList();

            if (onComplete != null)
                onComplete();
        });
    }

    public void OnGetAllianceBlackList(long allianceid, NetIndicatorVO vo = null)
    {
        Dictionary<string, object> body = new Dictionary<string, object>();
        body["allianceid"] = allianceid;
        // The indicator is shown here with the given vo; nothing in this method hides it.
        NetIndicatorManager.Instance.ShowIndicator(16041, vo);

        SELSAVIO.Net.GKNet.Instance.Send<ApiBlackListAlliance>(NetAPI.GAME_SERVER, 13145, body, receive =>
        {
            // The reply is handed to CityProxy without being stored here.
            CityProxy.Instance.SeedAllianceBlackList(receive);
        });
    }

    public void BlockPlayer(int playerIDToBlock, string playerNameToBlock)
    {
       string message = I18n.T("toaster.settings.blocklist.player-blocked", new Dictionary<string, object>{ { "player-name", playerNameToBlock }});
       // The toaster message is shown only when the server replies.
       OnAddBlackList(playerIDToBlock, (int)PlayerVO.PlayerBlockedChannel.chat, 0, PlayerID, null, message);
    }

    public void UnBlockPlayer(int playerIDToUnBlock, string playerNameToUnBlock)
    {
        string message = I18n.T("toaster.settings.blocklist.player-unblocked", new Dictionary<string, object> { { "player-name", playerNameToUnBlock } });
        OnDeleteBlackList(playerIDToUnBlock, (int)PlayerVO.PlayerBlockedChannel.chat, 0, PlayerID, null, message);
    }

    public void OnAddBlackList(long BlockID, int channel, int subchannel, long PkID, NetIndicatorVO vo = null, string toasterMessage = null)
    {
        Dictionary<string, object> body = new Dictionary<string, object>();

        body["blockid"] = BlockID;
        body["pk_id"] = PkID;
        body["channel"] = channel;
        body["subchannel"] = subchannel;


        SELSAVIO.Net.GKNet.Instance.Send<ApiAddOrDeleteBlackResponse>(NetAPI.GAME_SERVER, 13140, body, receive =>
        {
            // Shown before the channel branch on every reply; ShowToaster ignores null or empty
            // messages.
            ShowToaster(toasterMessage);
            if (channel == (int)BLACK_LIST_CHANNEL.MESSAGE)
            {
                // The local entry is built from the server reply, not from the arguments; blockid
                // goes through Convert.ToInt32.
                var blockedPlayer = new PlayerVO { id = Convert.ToInt32(receive.blockid), power = receive.player_power, name = receive.player_name, avatar = receive.player_icon };
                this.playerBlockList.Add(blockedPlayer);
                this.SendNotification(new BlackListNotification("REFRESH_MESSAGE_BLACK_LIST"));
            }
            else if (channel == (int)BLACK_LIST_CHANNEL.ALLIANCE)
            {
                this.SendNotification(new BlackListNotification("REFRESH_ALLIANCE_BLACK_LIST", receive));
            }
        });
    }

    public void OnDeleteBlackList(long BlockID, int channel, int subchannel, long PkID, NetIndicatorVO vo = null, string toasterMessage = null)
    {
        Dictionary<string, object> body = new Dictionary<string, object>();

        body["blockid"] = BlockID;
        body["pk_id"] = PkID;
        body["channel"] = channel;
        body["subchannel"] = subchannel;

        SELSAVIO.Net.GKNet.Instance.Send<ApiAddOrDeleteBlackResponse>(NetAPI.GAME_SERVER, 13142, body, receive =>
        {
            ShowToaster(toasterMessage);
            if (channel == (int)BLACK_LIST_CHANNEL.MESSAGE)
            {
                // Removes every entry with the returned id.
                this.playerBlockList.RemoveAll(arg => arg.id == Convert.ToInt32(receive.blockid));
                this.SendNotification(new BlackListNotification("REFRESH_MESSAGE_BLACK_LIST"));
            }
            else if (channel == (int)BLACK_LIST_CHANNEL.ALLIANCE)
            {
                this.SendNotification(new BlackListNotification("REFRESH_ALLIANCE_BLACK_LIST", receive));
            }
        });
    }

    private void ShowToaster(string message)
    {
        if (string.IsNullOrEmpty(message))
            return;

        var toasterProxy = Facade.RetrieveProxy("ToasterProxy") as ToasterProxy;
        // The toaster always uses the "common_tanhao" icon.
        toasterProxy.ShowToaster(message, "common_tanhao");
    }

    public List<GKView.ChatVO> FilterBlockedPlayers(List<GKView.ChatVO> src)
    {
        // FindAll keeps the input order and returns an empty list when nothing passes, so the
        // filtered list is what gets returned.
        var  filtered = src.FindAll(arg => !IsPlayerBlocked(arg.player_id));

        if (filtered == null)
            return new List<GKView.ChatVO>();
        else
            return filtered;
    }

    public GKView.ChatVO FilterBlockedPlayers(GKView.ChatVO src)
    {
        // Returns null when the sender is blocked, so callers must check for null.
        return IsPlayerBlocked(src.player_id) ? null : src;
    }
}
