/*
 * Tests for the player, city, research, item, mail and chat proxies. Each test registers a reply
 * for a request code with game.Answer, often built from the request's JSON body, and fires the
 * request through NetProxy. It then runs game.Pump until some state shows the reply was applied,
 * and checks what the views read. Config supplies the player block that several replies carry. All
 * tests share the class fixture's started game, so state carries from one test to the next.
 */
using System.Collections.Generic;
using System.Linq;
using GKServer;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// One job of each of the other proxy families (player, city and buildings, troops, research,
    /// items and store, mail, chat), the same way: a request through NetProxy, the server stand-in's
    /// reply in the server's form, the proxy's state that the views read.
    /// </summary>
    public partial class ProxyJobTests
    {
        /// <summary>
        /// Copies the current player's id, level, avatar and fte_step and sets only the name from
        /// the argument, so a reply carrying it holds the player's present values for everything
        /// but the name.
        /// </summary>
        private static ApiPlayerConfig Config(string name)
        {
            PlayerVO me = PlayerProxy.Instance.playerVO;
            return new ApiPlayerConfig { fte_step = PlayerProxy.Instance.playerVO.fte_step, id = me.id, name = name, level = me.level, avatar = me.avatar };
        }

        [Fact]
        public void RenamedPlayerTakesNameAndResourcesFromTheReply()
        {
            // The reply's name is read back from the request body, so the name the pump waits for
            // is the one NetProxy actually sent.
            game.Answer(13100, body => new ReceiveChangePlayerConfigVO {
                player_config = Config(body.GetProperty("name").GetString()),
                player_resource = new ApiResourceVO { gold = 70, food = 500, wood = 400 } });

            NetProxy.Instance.OnChangePlayerName("Renamed", 0);
            // Waiting on the name is enough to know this reply was handled, because the resources
            // asserted next arrive in the same reply.
            game.Pump(() => PlayerProxy.Instance.Name == "Renamed");

            // Gold, food and wood are compared as one array, so a mismatch shows all three values
            // at once.
            Assert.Equal(new long[] { 70, 500, 400 }, new long[] { PlayerProxy.Instance.Gold, PlayerProxy.Instance.Food, PlayerProxy.Instance.Wood });
        }

        [Fact]
        public void ConstructedBuildingAndItsWorkerJoinTheCity()
        {
            // building_id is echoed from the request, so the id 3001 given to the BuildingVO below
            // comes back as the building's id.
            game.Answer(13011, body => new ReceiveBuildingConstructVO {
                building = new ApiBuildingVO { building_id = body.GetProperty("building_id").GetInt64(), type_id = 5, level = 1, slot = 12 },
                job = new ApiJobVO { id = 4001, player_id = PlayerProxy.Instance.playerId, type = (int)WorkerType.BUILDING,
                    status = (int)WorkerStatus.BUSY, start_time = Now(), end_time = Now() + 60 },
                player_resource = new ApiResourceVO { food = 100 },
                player_config = Config(PlayerProxy.Instance.Name) });

            NetProxy.Instance.OnBuildingConstruct(0, new BuildingVO(CityProxy.Instance.City) { id = 3001, type_id = 5, level = 1, slot = 12 });
            // Food 100 is set by this reply's resources, so it marks the moment the reply has been
            // applied.
            game.Pump(() => PlayerProxy.Instance.Food == 100);

            BuildingVO building = CityProxy.Instance.City.FindBuildingById(3001);
            Assert.Equal(new[] { 5, 1, 12 }, new[] { building.type_id, building.level, building.slot });
            // The worker is looked up by the job id 4001 and must keep the end time the reply
            // gave, 60 seconds after Now().
            Assert.Equal(Now() + 60, CityProxy.Instance.City.FindWorker(4001).end_time);
        }

        [Fact]
        public void CollectedTrainingAddsTheTroopsAndTraps()
        {
            // Troop and trap ids arrive as string keys "101" and "301". The assertions look them
            // up as the numbers 101 and 301.
            game.Answer(13024, body => new ReceiveTrainCollectVO {
                troops = new Dictionary<string, int> { { "101", 25 } }, traps = new Dictionary<string, int> { { "301", 4 } } });
            bool collected = false;

            // The success callback sets collected, which is the condition the pump waits on.
            NetProxy.Instance.OnTrainCollect(4002, () => collected = true, null);
            game.Pump(() => collected);

            Assert.Equal(25, CityProxy.Instance.City.FindTroopById(101).count);
            Assert.Equal(4, CityProxy.Instance.City.FindTrapById(301).count);
        }

        [Fact]
        public void InstantResearchLevelIsKeptUnderTheTablesCategory()
        {
            game.Answer(13122, body => new ReceiveInstantStudyResearchVO {
                techs = new Dictionary<string, int> { { body.GetProperty("tech_id").GetInt64().ToString(), body.GetProperty("to_level").GetInt32() } } });
            bool done = false;

            NetProxy.Instance.OnInstantStudyResearch("20101", 2, 0, () => done = true);
            game.Pump(() => done);

            // GDS_research files 20101 under the military researches.
            Assert.Equal(3, ResearchProxy.Instance.getMilitaryResearchLevel("20101"));
            // The general lookup reports the same level, and the tech is not counted as a resource
            // research.
            Assert.Equal(3, ResearchProxy.Instance.getPlayerResearchLevel("20101"));
            Assert.False(ResearchProxy.Instance.isResourceResearch("20101"));
        }

        [Fact]
        public void BoughtItemsAreCountedAndTheBagShowsTheTablesShownItems()
        {
            // Gold 40 in the same reply is checked below too, so the items and the resources are
            // applied from one answer.
            game.Answer(13040, body => new ReceiveBuyItemVO {
                item = new Dictionary<string, int> { { "10001", 3 }, { "10002", 1 }, { "19999", 1 } },
                player_resource = new ApiResourceVO { gold = 40 } });
            bool bought = false;

            NetProxy.Instance.OnBuyItem(10001, 3, () => bought = true);
            game.Pump(() => bought);

            // 10002 is hidden from the bag by its table row (HIDE_PACK); 19999 is in no row.
            Assert.Equal(new[] { 10001, 10002 }, ItemProxy.Instance.getAllPlayerItems().Keys.OrderBy(id => id));
            Assert.Equal(new[] { 10001 }, ItemProxy.Instance.getBackPackShowItems().Keys);
            // The count 3 is the amount the reply gave for 10001.
            Assert.Equal(3, ItemProxy.Instance.getPlayerItemCount(10001));
            Assert.Equal(40, PlayerProxy.Instance.Gold);
        }

        [Fact]
        public void NewMailIsDownloadedIntoTheMessageStore()
        {
            // The reply gives channel 2 a highest id of 5. The 13131 reply below answers the
            // download request that follows.
            game.Answer(13130, body => new ReceiveMessageMaxID { channel_max = new Dictionary<string, long> { { "2", 5 } } });
            // Only channel 2 receives a message. Any other channel that is requested gets an empty
            // list, so it adds no mail.
            game.Answer(13131, body => new ReceiveMessageVO { max_id = 5, list = body.GetProperty("channel").GetInt32() != 2 ? new List<ApiMessageVO>() :
                new List<ApiMessageVO> { new ApiMessageVO { id = 5, channel = 2, type = 1, title = "o", content = "SGk=", from_id = 42, from_name = "Ann", send_time = Now() } } });

            NetProxy.Instance.InitMessageMaxId();
            // The pump also waits for the player channel's new-message flag to clear, so the
            // max-id bookkeeping has settled before anything is asserted.
            game.Pump(() => MessageProxy.Instance.GetMessageListByType(2, 1).Count > 0 && !MessageProxy.Instance.HasNewMessage(MessageProxy.MAX_ID.max_id_player));

            // Player mail (category 2) reads as a private message: titled with the other party, its
            // content decoded.
            MessageContentVO mail = Assert.Single(MessageProxy.Instance.GetMessageListByType(2, 1));
            // The title comes from from_name ("Ann") and not from the title field "o".
            Assert.Equal(new object[] { 5L, "Ann", "Hi" }, new object[] { mail.id, mail.title, mail.summary });
        }

        [Fact]
        public void ChatCacheTakesTheKingdomAndCrossListsWithTheirCounts()
        {
            // The world list feeds the kingdom cache and cross_kingdom feeds the cross cache.
            game.Answer(12010, body => new ChatListVO {
                world = new List<ChatServerVO> { new ChatServerVO { player_id = 42, player_name = "Ann", msg = "hello", time = Now() } }, world_max_count = 9,
                cross_kingdom = new List<ChatServerVO>(), cross_kingdom_max_count = 2 });

            NetProxy.Instance.OnAssignChatCache();
            // The count is the reply's world_max_count of 9, not the length of the one-entry list,
            // so the pump waits for 9.
            game.Pump(() => ChatProxy.Instance.GetMsgCount(ChatProxy.Instance.kingdom) == 9);

            GKView.ChatVO chat = Assert.Single(ChatProxy.Instance.GetChatCacheList(ChatProxy.Instance.kingdom));
            Assert.Equal(new object[] { 42, "Ann", "hello" }, new object[] { chat.player_id, chat.player_name, chat.msg });
            // The cross count of 2 likewise comes from cross_kingdom_max_count, even though its
            // list is empty.
            Assert.Equal(2, ChatProxy.Instance.GetMsgCount(ChatProxy.Instance.cross));
        }
    }
}
