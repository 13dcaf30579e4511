/*
 * Keeps the list of kingdom servers received from the server, links each one to its neighbours by
 * map position, and answers lookups by id or world coordinate. A world coordinate belongs to the
 * first server whose inclusive x_min..x_max, y_min..y_max box contains it. Int32.MinValue is the
 * internal "no kingdom" result, which the public wrappers turn into 0 or the player's own kid.
 * EnterKingDom and quitKingDomSocket use the same list to open or close a guest socket to another
 * kingdom. currentKingDom remembers which foreign kingdom that socket belongs to.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.Net;
using GKClient;
using GKServer;
using GKView;
using System.Linq;

public class ServerProxy : SELSAVIO.MVC.Proxy
{
    public const string NAME = "ServerProxy";

    private List<ServerVO> servers = new List<ServerVO>();

    /// <summary>
    /// The foreign kingdom whose guest socket is open. It is set only in the success callback of
    /// OpenGuestSocket and cleared whenever EnterKingDom closes that socket.
    /// </summary>
    private ServerVO currentKingDom;

    private List<int> cross_servers = new List<int>();

    public ServerProxy()
        : base(NAME, null)
    {
    }

    public override void OnRegister()
    {

    }

    public override void OnRemove()
    {

    }

    public static ServerProxy Instance
    {
        get
        {
            return Facade.Instance.RetrieveProxy(NAME) as ServerProxy;
        }
    }

    /// <summary>
    /// Rebuilds the list from scratch, so a null or empty vo.servers leaves it empty. Neighbour ids
    /// can only be found once every server is in the list, which is why there is a second pass.
    /// </summary>
    public void SeedServers(ReceiveKingDomVO vo)
    {
        servers.Clear();
        if (vo.servers != null && vo.servers.Count > 0)
        {
            foreach (var king in vo.servers)
            {
                ServerVO server = new ServerVO()
                {
                    world_id = king.world_id,
                    world_name = king.world_name,
                    open_status = king.open_status,
                    population = king.population,
                    age = king.age,
                    ip = king.ip,
                    port = king.port,
                    x_min = king.x_min,
                    y_min = king.y_min,
                    x_max = king.x_max,
                    y_max = king.y_max,
                    maintenance_time = king.maintaince_time,
                    king_flag = king.kingdom_flag,
                    king_player_id = king.king_player_id,
                    hasKing = king.has_throne_contest,
                    king_alliance_name = king.king_alliance_name,
                    king_alliance_tag = king.king_alliance_tag,
                    king_player_name = king.king_player_name,
                    king_city_x = king.king_city_x,
                    king_city_y = king.king_city_y,
                };

                servers.Add(server);
            }
            foreach (var server in servers)
            {
                // Each neighbour is the kingdom that owns a point one tile outside an edge, or 0
                // when no kingdom covers that point. For a server spanning x 0..99 and y 0..99,
                // top probes (1,-1), bottom (98,100), left (-1,1) and right (100,98).
                server.top = GetKingDomByWorldCoord(server.x_min + 1, server.y_min - 1);
                server.bottom = GetKingDomByWorldCoord(server.x_max - 1, server.y_max + 1);
                server.left = GetKingDomByWorldCoord(server.x_min - 1, server.y_min + 1);
                server.right = GetKingDomByWorldCoord(server.x_max + 1, server.y_max - 1);
            }
        }
    }
    
    /// <summary>
    /// Overwrites the king fields of the player's own server in place, then sends
    /// update_server_flag. The own server must already be seeded.
    /// </summary>
    public void SeedServerFlag(ApiServerKingFlag kingFlag)
    {
        ServerVO self = GetSelfServerVO();

        self.hasKing = kingFlag.has_throne_contest;
        self.king_flag = kingFlag.flag;
        self.king_alliance_name = kingFlag.alliance_name;
        self.king_alliance_tag = kingFlag.alliance_tag;
        self.king_player_name = kingFlag.player_name;
        self.king_player_id = kingFlag.player_id;
        self.king_city_x = kingFlag.x;
        self.king_city_y = kingFlag.y;

        SendNotification(new DefaultNotication("update_server_flag"));
    }

    /// <summary>
    /// Returns the live list, not a copy; SeedServers clears and refills this same list.
    /// </summary>
    public List<ServerVO> GetAllServers()
    {
        return servers;
    }

    public bool HasKingDom(Int32 kid)
    {
        return servers.FindIndex((ServerVO s) => s.world_id == kid) >= 0;
    }

    /// <summary>
    /// Builds a new list holding every server except selfKid, in seeded order.
    /// </summary>
    public List<ServerVO> getOtherServers(int selfKid)
    {
        var otherServers = from item in servers
                           where item.world_id != selfKid
                           select item;

        List<ServerVO> filterlist = new List<ServerVO>();
        foreach (var server in otherServers)
        {
            filterlist.Add(server);
        }
        return filterlist;
    }

    /// <summary>
    /// Does nothing for a kid that is not in the list. The caller is left to reset currentKingDom.
    /// </summary>
    public void quitKingDomSocket(Int32 kid)
    {
        ServerVO kingdom = servers.Find((ServerVO s) => s.world_id == kid);
        if(kingdom != null)
        {
            GKNet.Instance.Close(kingdom.Address, true, false);
        }
    }

    /// <summary>
    /// An unknown kid is ignored and callBack is never called. Entering the own kid closes any open
    /// guest socket and answers at once. Entering the current foreign kingdom reuses its socket.
    /// Any other kingdom closes the old guest socket before opening a new one.
    /// </summary>
    public void EnterKingDom(Int32 kid, Action<ServerVO> callBack)
    {
        ServerVO kingdom = servers.Find((ServerVO s) => s.world_id == kid);
        if (kingdom != null)
        {
            if (kingdom.world_id != GKGameVO.kid)
            {
                if (currentKingDom != null && currentKingDom.world_id == kingdom.world_id)
                {
                    callBack(kingdom);
                }
                else
                {
                    if (currentKingDom != null && currentKingDom.world_id != GKGameVO.kid)
                    {
                        quitKingDomSocket(currentKingDom.world_id); 
                        currentKingDom = null;
                    }

                    // currentKingDom is only set once the socket has opened. If the open fails,
                    // it stays null, because the old kingdom's socket was closed above.
                    NetProxy.Instance.OpenGuestSocket(kingdom.Address, kid, () =>
                    {
                        currentKingDom = kingdom;
                        if (callBack != null)
                        {
                            callBack(kingdom);
                        }
                    });
                }
            }
            else
            {
                if (currentKingDom != null && currentKingDom.world_id != GKGameVO.kid)
                {
                    quitKingDomSocket(currentKingDom.world_id);
                    currentKingDom = null;
                }
                
                callBack(kingdom);
            }
        }
    }

    /// <summary>
    /// The kingdom's minimum corner serves as its origin; returns MapCoord.zero for an unknown kid.
    /// </summary>
    public MapCoord GetOffsetCoordByKid(Int32 kid)
    {
        MapCoord filter = MapCoord.zero;
        ServerVO kingdom = servers.Find((ServerVO s) => s.world_id == kid);
        if (kingdom != null)
        {
            filter = new MapCoord(kingdom.x_min, kingdom.y_min);
        }
        return filter;
    }

    /// <summary>
    /// Falls back to the player's own kid when no kingdom covers the point. The Int32 overload
    /// below falls back to 0 instead.
    /// </summary>
    public Int32 GetKingDomByWorldCoord(MapCoord center)
    {
        var kingId = GetKingIDByWorldCoord(center.x, center.y);
        if (kingId == Int32.MinValue)
        {
            kingId = GKGameVO.kid;
        }
        return kingId;
    }

    /// <summary>
    /// Returns 0 for an uncovered point; SeedServers relies on this to mark an edge with no
    /// neighbour.
    /// </summary>
    public Int32 GetKingDomByWorldCoord(Int32 x, Int32 y)
    {
        var kingId = GetKingIDByWorldCoord(x, y);
        if (kingId == Int32.MinValue)
        {
            kingId = 0;
        }
        return kingId;
    }

    public Int32 GetKingDomOrOwnByWorldCoord(Int32 x, Int32 y)
    {
        var kingId = GetKingIDByWorldCoord(x, y);
        if (kingId == Int32.MinValue)
        {
            kingId = GKGameVO.kid;
        }
        return kingId;
    }

    public bool HaveKingDomByWorldCoord(Int32 x, Int32 y)
    {
        var kingId = GetKingIDByWorldCoord(x, y);
        return kingId == Int32.MinValue ? false : true;
    }

    /// <summary>
    /// Bounds are inclusive on every side. If boxes overlap, the first seeded server wins, because
    /// Find stops at the first match.
    /// </summary>
    public Int32 GetKingIDByWorldCoord(Int32 x, Int32 y)
    {
        Int32 kingId = Int32.MinValue;
        ServerVO king = servers.Find((s) => x >= s.x_min && x <= s.x_max && y >= s.y_min && y <= s.y_max);
        if (king != null)
        {
            kingId = king.world_id;
        }

        return kingId;
    }

    /// <summary>
    /// Prefers the kingdom being viewed and falls back to the own server when CurrentKid is not
    /// seeded. Returns null if neither is found.
    /// </summary>
    public ServerVO GetCurrentServerVO()
    {
        var svo = servers.Find((s) => s.world_id == GKGameVO.CurrentKid);
        if (svo == null)
        {
            svo = GetSelfServerVO();
        }

        return svo;
    }

    public ServerVO GetSelfServerVO()
    {
        return servers.Find((s) => s.world_id == GKGameVO.kid);
    }

    /// <summary>
    /// serverid must be present in the list.
    /// </summary>
    public string GetAddressByKid(Int32 serverid)
    {
        return servers.Find((s) => s.world_id == serverid).Address;
    }

    public ServerVO GetServerById(Int32 serverid)
    {
        // Returns null for an unknown id.
        return servers.Find((s) => s.world_id == serverid);
    }
}
