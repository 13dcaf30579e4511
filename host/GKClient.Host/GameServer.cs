// Stand-in for the game's servers (not the servers): the line server, the game server and the
// download (GDS/version/bundle) server, answering on 127.0.0.1 what the program's start asks.
// Two WebSocket ports, line and game, speak the client's packets: {"header":{"no","cmd","ver"},
// "body":{...}} in, {"header":{"no","cmd","succ":1},"body":{...}} out, each reply built from the
// request and the game's own reply types, or by the reply a test set for the command (Replies). A
// command it has no reply for is answered with an empty body, which the client reads as the reply
// type's defaults. What the game server sends by itself is pushed: a packet with no request number
// ("no": 0) on the player's open game connection, by a test or the host (Push), and by the stand-in
// as the player enters: the throne's towers (ThroneTowers), once on a connection, after its reply
// to the main scene's first ask for the map's view points (GET_PLAYER_MAP_VIEWS), when the client
// listens to the state push (it subscribes as the main scene loads). Plain HTTP GET on either port
// serves the game data tables: the version request (13000) lists every table that GDS names (the
// localization table in the game's language), at the version of the file <table>_v<version>.csv
// in DataFolder, or empty at version 0 where DataFolder doesn't hold it (the stand-in holds no
// game data of its own), so that a client that cached the empty table downloads the data once a
// server holds it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using GKServer;

namespace GKClient.Host
{
    public sealed class GameServer : IDisposable
    {
        private readonly TcpListener line = new TcpListener(IPAddress.Loopback, 0);
        private readonly TcpListener game = new TcpListener(IPAddress.Loopback, 0);
        private readonly CancellationTokenSource stop = new CancellationTokenSource();
        private int nextUserId = 1000;
        // When the player signed in: its action (campsite_action 0) regenerates from then on.
        private int actionTime;
        // The player's open game connection, which pushes go to, and the one send at a time on a connection.
        private WebSocket player;
        private readonly SemaphoreSlim sending = new SemaphoreSlim(1, 1);

        /// <summary>The commands received, in order, as "line:10000" or "game:13001".</summary>
        public readonly List<string> Received = new List<string>();

        /// <summary>
        /// Replies a test sets, by command: the body to answer with, built from the request's body.
        /// </summary>
        public readonly ConcurrentDictionary<int, Func<JsonElement, string>> Replies = new ConcurrentDictionary<int, Func<JsonElement, string>>();

        /// <summary>The folder whose files the HTTP side serves; null serves nothing.</summary>
        public string DataFolder;

        /// <summary>The players' tutorial step: 0, new players; 100, the tutorial done.</summary>
        public int FteStep;

        /// <summary>The players' level.</summary>
        public int Level = 1;

        public GameServer()
        {
            line.Start();
            game.Start();
            Task.Run(() => Accept(line, "line"));
            Task.Run(() => Accept(game, "game"));
        }

        public int LinePort { get { return ((IPEndPoint)line.LocalEndpoint).Port; } }
        public int GamePort { get { return ((IPEndPoint)game.LocalEndpoint).Port; } }
        public string HttpUrl { get { return "http://127.0.0.1:" + LinePort + "/"; } }

        private async Task Accept(TcpListener listener, string name)
        {
            while (!stop.IsCancellationRequested)
            {
                TcpClient tcp;
                try { tcp = await listener.AcceptTcpClientAsync(stop.Token); }
                catch (Exception) { return; }
                _ = Task.Run(() => Serve(tcp, name));
            }
        }

        // Reads and writes never block a thread: the start downloads every table at once, and pool
        // threads held by waiting connections starve the client's own replies (on two cores).
        private async Task Serve(TcpClient tcp, string name)
        {
            using (tcp)
            {
                try
                {
                    NetworkStream stream = tcp.GetStream();
                    string request = await ReadHeaders(stream);
                    Match key = Regex.Match(request, @"Sec-WebSocket-Key:\s*(\S+)", RegexOptions.IgnoreCase);
                    if (key.Success) await ServeSocket(stream, key.Groups[1].Value, name);
                    else await ServeFile(stream, request);
                }
                catch (Exception) { }
            }
        }

        private async Task ServeSocket(NetworkStream stream, string key, string name)
        {
            string accept = Convert.ToBase64String(SHA1.HashData(Encoding.ASCII.GetBytes(key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n\r\n");
            await stream.WriteAsync(head, 0, head.Length);
            WebSocket ws = WebSocket.CreateFromStream(stream, true, null, TimeSpan.FromSeconds(30));
            var buffer = new byte[1 << 16];
            // The user this connection verified as (game server), who is also the player.
            int userId = 0;
            bool towersPushed = false;
            while (!stop.IsCancellationRequested)
            {
                var message = new MemoryStream();
                WebSocketReceiveResult r;
                do
                {
                    r = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), stop.Token);
                    if (r.MessageType == WebSocketMessageType.Close) return;
                    message.Write(buffer, 0, r.Count);
                } while (!r.EndOfMessage);

                using (JsonDocument packet = JsonDocument.Parse(message.ToArray()))
                {
                    JsonElement header = packet.RootElement.GetProperty("header");
                    int no = header.GetProperty("no").GetInt32();
                    int cmd = header.GetProperty("cmd").GetInt32();
                    JsonElement body;
                    if (!packet.RootElement.TryGetProperty("body", out body)) body = default(JsonElement);
                    if (cmd != GKPacketHeartBeat) lock (Received) Received.Add(name + ":" + cmd);
                    if (cmd == NetAPI.SendAPI.VERIFY_GAME_SERVER)
                    {
                        userId = Int(body, "user_id");
                        player = ws;
                    }
                    await Send(ws, no, cmd, Reply(cmd, body, userId));
                    if (cmd == NetAPI.SendAPI.GET_PLAYER_MAP_VIEWS && !towersPushed)
                    {
                        towersPushed = true;
                        await Send(ws, 0, 0, JsonUtil.ToJson(new ServerResponseVO { guard_towers = ThroneTowers }));
                    }
                }
            }
        }

        private async Task Send(WebSocket ws, int no, int cmd, string body)
        {
            byte[] packet = Encoding.UTF8.GetBytes("{\"header\":{\"no\":" + no + ",\"cmd\":" + cmd + ",\"succ\":1},\"body\":" + body + "}");
            await sending.WaitAsync();
            try { await ws.SendAsync(new ArraySegment<byte>(packet), WebSocketMessageType.Text, true, stop.Token); }
            finally { sending.Release(); }
        }

        /// <summary>
        /// Pushes the command with its body (one of the game's reply types) to the player's open game
        /// connection, as the game server sends what it sends by itself.
        /// </summary>
        public void Push(int cmd, object body)
        {
            Send(player, 0, cmd, JsonUtil.ToJson(body)).Wait();
        }

        /// <summary>
        /// The throne's towers: two of each kind that the table field_building in DataFolder names (none
        /// where it doesn't hold it), facing each other across the throne (399, 399), six cells from it.
        /// </summary>
        public List<ApiThroneTowerVO> ThroneTowers
        {
            get
            {
                var towers = new List<ApiThroneTowerVO>();
                int version = Tables()[GDS.GDS_field_building];
                if (version == 0) return towers;
                string[] rows = File.ReadAllLines(Path.Combine(DataFolder, GDS.GDS_field_building + "_v" + version + ".csv"));
                int id = Array.IndexOf(rows[0].Split(','), "FIELD_BUILDING_ID");
                for (int kind = 1; kind < rows.Length; kind++)
                {
                    double angle = Math.PI * kind / (rows.Length - 1);
                    int x = (int)Math.Round(6 * Math.Cos(angle)), y = (int)Math.Round(6 * Math.Sin(angle));
                    int type = int.Parse(rows[kind].Split(',')[id]);
                    towers.Add(new ApiThroneTowerVO { id = 2 * kind - 1, obj_typeid = type, x = 399 + x, y = 399 + y });
                    towers.Add(new ApiThroneTowerVO { id = 2 * kind, obj_typeid = type, x = 399 - x, y = 399 - y });
                }
                return towers;
            }
        }

        private const int GKPacketHeartBeat = 11003;
        private const int World = 1;

        /// <summary>The body of the reply to one request of the given user.</summary>
        private string Reply(int cmd, JsonElement body, int userId)
        {
            Func<JsonElement, string> set;
            if (Replies.TryGetValue(cmd, out set)) return set(body);
            switch (cmd)
            {
                case NetAPI.SendAPI.VERIFY_LINE_SERVER:
                    {
                        // A client the line server doesn't know yet (user_id 0) gets a new user id.
                        userId = Int(body, "user_id");
                        bool isNew = userId == 0;
                        if (isNew) userId = Interlocked.Increment(ref nextUserId);
                        return JsonUtil.ToJson(new ReceiveVerifyLineServerVO {
                            succ = 1, userid = userId, ip = "127.0.0.1", port = GamePort,
                            org_mobile_id = Str(body, "org_mobile_id"), token = Guid.NewGuid().ToString("N"),
                            current_world = World, gds_url = HttpUrl, bundle_url = HttpUrl, upgrade_url = HttpUrl,
                            new_user = isNew ? 1 : 0 });
                    }
                case NetAPI.SendAPI.VERIFY_GAME_SERVER:
                    return JsonUtil.ToJson(new ReceiveVerifyGameServerVO { code = 1, server_time = Now() });
                case GKPacketHeartBeat:
                    return JsonUtil.ToJson(new TimeSycVO { server_time = Now() });
                case NetAPI.SendAPI.CHECK_PLAYER:
                    return JsonUtil.ToJson(new ReceiveCheckPlayerVO { succ = 1 });
                case NetAPI.SendAPI.START_GAME:
                    return JsonUtil.ToJson(new ReceiveStartGameVO { succ = 1 });
                case NetAPI.SendAPI.REQUEST_VERSION:
                    return JsonUtil.ToJson(new VersionStruct { gds = Tables() });
                case NetAPI.SendAPI.INIT_PLAYER_INFO:
                    actionTime = Now();
                    return JsonUtil.ToJson(new ReceiveInitPlayerVO { player_id = userId, player_name = "player" + userId, level = Level, avatar = 1, fte_step = FteStep, campsite_action_time = actionTime });
                case NetAPI.SendAPI.SAVE_FTE_COMPLETE:
                    // The tutorial done: the players' step is 100 from now on.
                    FteStep = 100;
                    return JsonUtil.ToJson(new FTEServerVO { inventory = new Dictionary<string, int>(),
                        player_config = new ApiPlayerConfig { id = userId, name = "player" + userId, level = Level, avatar = 1, fte_step = FteStep, campsite_action_time = actionTime } });
                case NetAPI.SendAPI.INIT_CITY_INFO:
                    // A new player's city: the six areas outside its walls locked (0).
                    return JsonUtil.ToJson(new ReceiveInitCityVO { city_id = userId, name = "city" + userId, level = 1, states = new List<int>(), filtered_states = new List<int>(),
                        lock_slot = new Dictionary<string, int> { { "1", 0 }, { "2", 0 }, { "3", 0 }, { "4", 0 }, { "5", 0 }, { "6", 0 } } });
                case NetAPI.SendAPI.INIT_TROOPS_INFO:
                    return JsonUtil.ToJson(new ApiPlayerTroops { troops = new Dictionary<string, int>(), traps = new Dictionary<string, int>() });
                case NetAPI.SendAPI.INIT_BUILDING_INFO:
                    // A new player's city, the castle, the walls and the drill grounds on their slots (0, 1,
                    // 3) at level 1, where the server serves the game's tables, which buildings need; none
                    // without them.
                    return JsonUtil.ToJson(new ReceiveInitBuildingVO { succ = 1, list = DataFolder == null ? new List<ApiBuildingVO>() : new List<ApiBuildingVO> {
                        new ApiBuildingVO { building_id = 1, type_id = 1, level = 1, slot = 0 },
                        new ApiBuildingVO { building_id = 2, type_id = 2, level = 1, slot = 1 },
                        new ApiBuildingVO { building_id = 3, type_id = 13, level = 1, slot = 3 } } });
                case NetAPI.SendAPI.GET_SERVER_LIST:
                    // The one kingdom this server runs, the world the line server hands out, over the whole
                    // 800 by 800 map.
                    return JsonUtil.ToJson(new ReceiveKingDomVO { servers = new List<ReceiveKingDomVO.Kingdom> {
                        new ReceiveKingDomVO.Kingdom { world_id = World, world_name = World.ToString(), open_status = 1, ip = "127.0.0.1", port = GamePort,
                        x_min = 0, y_min = 0, x_max = 799, y_max = 799 } } });
                case NetAPI.SendAPI.INIT_JOB_INFO:
                    return JsonUtil.ToJson(new ReceiveInitJobListVO { list = new List<ApiJobVO>(), alliance_list = new List<ApiJobVO>() });
                case NetAPI.SendAPI.INIT_PLAYER_ITEM:
                    return JsonUtil.ToJson(new ReceiveInitItemVO { inventory = new Dictionary<string, int>() });
                case NetAPI.SendAPI.INIT_PLAYER_BUFF:
                    return JsonUtil.ToJson(new ReceiveInitBuffVO { buff_list = new List<ApiBuffVO>() });
                case NetAPI.SendAPI.INIT_PLAYER_SKILL:
                    return JsonUtil.ToJson(new ReceiveInitSkillVO { skills = new Dictionary<string, int>() });
                case NetAPI.SendAPI.RESEARCH_INIT:
                    return JsonUtil.ToJson(new ReceiveInitResearchVO { techs = new Dictionary<string, int>() });
                case NetAPI.SendAPI.GET_TASK_LIST:
                    return JsonUtil.ToJson(new ReceiveInitTaskVO { mission_list = new List<ApiTaskVO>() });
                case NetAPI.SendAPI.ALLIANCE_QUEST_GET_LIST:
                    // No time-limited tasks of the asked type, none to refresh.
                    return JsonUtil.ToJson(new GetAllianceTaskListVO { list = new List<ApiAllianceTaskVO>(), gds_list = new List<GDSAllianceTaskVO>() });
                case NetAPI.SendAPI.GET_PLAYER_MAP_VIEWS:
                    return JsonUtil.ToJson(new MapViewPointVO { views = new List<ApiMapViewPoint>() });
                case NetAPI.SendAPI.REQUEST_MESSAGE_MAX_ID:
                    // No mail yet in any channel.
                    return JsonUtil.ToJson(new ReceiveMessageMaxID { channel_max = new Dictionary<string, long>() });
                case NetAPI.SendAPI.REQUEST_MESSAGE:
                    // The mail of a channel after the given id: none; the channel's newest id is at least 1,
                    // as the client counts a channel without mail (MessageProxy.CheckNewMessage).
                    return JsonUtil.ToJson(new ReceiveMessageVO { list = new List<ApiMessageVO>(), max_id = Math.Max(1, Int(body, "message_id")) });
                case NetAPI.SendAPI.ALLIANCE_INVITE_REPLY:
                    // An alliance's invite answered from its mail: its status as the player chose (1 accepted, 2 rejected).
                    return JsonUtil.ToJson(new AllianceAcceptResponseVO { alliance_invite = new AllianceAcceptResponseVO.AllianceInvite { status = Int(body, "status") } });
                case NetAPI.SendAPI.ALLIANCE_MEMBER_LIST_MAP_POS:
                    // The player's alliance members and merchants on the map: none.
                    return JsonUtil.ToJson(new AllianceMemberListMapPosVO { member_pos_list = new List<AllianceMemberMapPosVO>(), merchant_xys = new List<ApiMapViewPoint>() });
                case 13408:
                    // The player's dragons (DragonProxy.GetDragonInfo at the main scene's load): none yet.
                    return JsonUtil.ToJson(new DragonInfoList { player_dragons = new List<DragonInfoApi>() });
                case NetAPI.SendAPI.GET_LOGIN_CHEST_LIST:
                    // The bronze, silver and gold chests, each to open in an hour, none opened of the day's five (the gold one's one).
                    return JsonUtil.ToJson(new ReceiveLoginChestVO { chest_list = new List<ApiLoginChestVO> {
                        new ApiLoginChestVO { chest_type = 1, end_time = Now() + 3600, max_count = 5 }, new ApiLoginChestVO { chest_type = 2, end_time = Now() + 3600, max_count = 5 },
                        new ApiLoginChestVO { chest_type = 3, end_time = Now() + 3600, max_count = 1 } } });
                case NetAPI.SendAPI.GET_SEVENDAYS_LIST:
                    // The seven-day login (asked at the main scene's load past the tutorial): its first day to claim.
                    return JsonUtil.ToJson(new SevenDaysServerVO { day = 0, can_cliam = 1, itemlist = new List<SevenDaysItemVO>() });
                case NetAPI.SendAPI.GET_THRONE_DETAIL:
                    // The kingdom's throne (asked once the tutorial is done): no king.
                    return JsonUtil.ToJson(new ReceiveThroneDetailsVO { throne_detail = new ApiThroneDetailsVO() });
                case NetAPI.SendAPI.GET_BLACK_LIST:
                    // Nobody blocked.
                    return JsonUtil.ToJson(new Dictionary<string, object> { { "player", new List<object>() } });
                case NetAPI.SendAPI.GET_PEDDLER_ITEMS:
                    return JsonUtil.ToJson(new GetPeddlerItemsVO { time_limit_shop = new TimeLimitShop { next_refresh_time = Now() + 3600, item_list = new List<PeddlerItem>() } });
                case 13106:
                    // The city's wishing tree (NetProxy.OnGetWishInfo as it wakes): a new player's, at level 1
                    // with its five kinds of wish.
                    return JsonUtil.ToJson(new WishTreeResultVO { player_wish = new WishTreeVO { wish_level = 1,
                        wish_content = new List<WishTypeVO> { new WishTypeVO { t = 1 }, new WishTypeVO { t = 2 }, new WishTypeVO { t = 3 }, new WishTypeVO { t = 4 }, new WishTypeVO { t = 5 } } } });
                case NetAPI.SendAPI.MERCHANT_SALE_LIST:
                    // No merchant in the city or at the asked place, nothing sold.
                    return JsonUtil.ToJson(new ReceiveMerchantItemListVO { merchant_status_in_city = new ApiMerchantInCityVO(), merchant_saled_list = new List<ApiMerchantItemVO>() });
                default:
                    return "{}";
            }
        }

        /// <summary>The game data tables by name, with their versions.</summary>
        private Dictionary<string, int> Tables()
        {
            var tables = new Dictionary<string, int>();
            foreach (System.Reflection.FieldInfo f in typeof(GDS).GetFields())
                if (f.IsLiteral && f.FieldType == typeof(string)) tables[(string)f.GetValue(null)] = 0;
            // The localization table of the game's language.
            tables[GDS.GDS_language] = 0;
            if (DataFolder == null || !Directory.Exists(DataFolder)) return tables;
            foreach (string file in Directory.GetFiles(DataFolder, "*_v*.csv"))
            {
                Match m = Regex.Match(Path.GetFileName(file), @"^(.+)_v(\d+)\.csv$");
                if (m.Success) tables[m.Groups[1].Value] = int.Parse(m.Groups[2].Value);
            }
            return tables;
        }

        private async Task ServeFile(NetworkStream stream, string request)
        {
            string path = Uri.UnescapeDataString(Regex.Match(request, @"^GET /([^ ?]*)").Groups[1].Value);
            string file = DataFolder == null || path.Contains("..") ? null : Path.Combine(DataFolder, path);
            byte[] data = file != null && File.Exists(file) ? File.ReadAllBytes(file) : null;
            Match table = Regex.Match(path, @"^(.+)_v(\d+)\.csv$");
            int version;
            if (data == null && table.Success && Tables().TryGetValue(table.Groups[1].Value, out version) && version.ToString() == table.Groups[2].Value)
                data = new byte[0];
            string status = data != null ? "200 OK" : "404 Not Found";
            if (data == null) data = new byte[0];
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + data.Length + "\r\nConnection: close\r\n\r\n");
            await stream.WriteAsync(head, 0, head.Length);
            await stream.WriteAsync(data, 0, data.Length);
        }

        private static async Task<string> ReadHeaders(Stream stream)
        {
            var headers = new StringBuilder();
            var b = new byte[1];
            while (!headers.ToString().EndsWith("\r\n\r\n"))
            {
                if (await stream.ReadAsync(b, 0, 1) < 1) break;
                headers.Append((char)b[0]);
            }
            return headers.ToString();
        }

        private static int Now()
        {
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        private static int Int(JsonElement body, string name)
        {
            JsonElement v;
            if (body.ValueKind != JsonValueKind.Object || !body.TryGetProperty(name, out v)) return 0;
            int i;
            return v.ValueKind == JsonValueKind.Number ? v.GetInt32() : int.TryParse(v.ToString(), out i) ? i : 0;
        }

        private static string Str(JsonElement body, string name)
        {
            JsonElement v;
            return body.ValueKind == JsonValueKind.Object && body.TryGetProperty(name, out v) ? v.ToString() : string.Empty;
        }

        public void Dispose()
        {
            stop.Cancel();
            line.Stop();
            game.Stop();
        }
    }
}
