/*
 * Tests for the alliance, task, activity, VIP, payment, equipment and dragon proxies, together
 * with the shared setup of the partial test class. The constructor stores the StartedGame that
 * xUnit's class fixture creates once for the class. Every test in both parts of the class
 * therefore runs against one running game and leaves its state behind for the next, which is why
 * tests close the windows they open. Now reads the server clock that the replies use for start and
 * end times. Alliance builds the records that the 16003 and 16002 replies return.
 */
using System.Collections.Generic;
using System.Linq;
using GKServer;
using UnityEngine.Purchasing;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// One job of each proxy family (alliance, tasks, activities, VIP, payment, equipment, dragons)
    /// as the program runs it: a request through NetProxy, the server stand-in's reply in the
    /// server's form, the proxy's state that the views read.
    /// </summary>
    public partial class ProxyJobTests : IClassFixture<StartedGame>
    {
        /// <summary>
        /// The shared started game, used to register replies, pump the game and collect logged
        /// faults.
        /// </summary>
        private readonly StartedGame game;

        public ProxyJobTests(StartedGame game)
        {
            this.game = game;
        }

        /// <summary>
        /// Server time in seconds, as the game keeps it; replies add offsets such as 60, 3600 or 30
        /// * 86400 to it.
        /// </summary>
        private static int Now()
        {
            return Settings.ServerTime;
        }

        private static AllianceInfoVO Alliance(long id, int members)
        {
            // Id 77 gets the name Lions and any other id gets Wolves, so the test can tell the
            // player's alliance apart from alliance 88 fetched later.
            return new AllianceInfoVO { id = id, name = id == 77 ? "Lions" : "Wolves", tag = "LIO", icon = "010203", member_count = members, max_member_count = 50 };
        }

        [Fact]
        public void CreatedAllianceBecomesThePlayersAndItsInfoIsFetched()
        {
            PlayerVO me = PlayerProxy.Instance.playerVO;
            // The create reply reports one member and sets alliance_id 77 on the player block.
            game.Answer(16003, body => new CreateAllianceInfoVO {
                alliance = Alliance(77, 1),
                player_config = new ApiPlayerConfig { fte_step = PlayerProxy.Instance.playerVO.fte_step, id = me.id, name = me.name, level = me.level, alliance_id = 77 } });
            // The info reply echoes alliance_id from the request and reports 3 members with
            // apply_count 2. The member count of 3 asserted below can only come from this fetch,
            // not from the create reply's 1.
            game.Answer(16002, body => new AllianceInfoResponseVO { alliance = Alliance(body.GetProperty("alliance_id").GetInt64(), 3), apply_count = 2, comment_count = 4 });
            bool created = false;

            NetProxy.Instance.OnCreateAlliance("Lions", "LIO", "en", "010203", () => created = true);
            // apply_count 2 exists only in the info reply, so the pump waits for the fetch that
            // follows creation and not just for the create callback.
            game.Pump(() => created && AllianceProxy.Instance.alliance.apply_count == 2);

            GKClient.AllianceVO alliance = AllianceProxy.Instance.alliance;
            Assert.Equal(77, PlayerProxy.Instance.allianceID);
            Assert.Equal(new object[] { 77L, "Lions", "LIO", 3 }, new object[] { alliance.Id, alliance.Name, alliance.tag, alliance.MemberCount });
            // The badge encodes back to the icon string the alliance was created with.
            Assert.Equal("010203", alliance.badge.Encode());

            // Another alliance's info is the caller's alone: the player's stays.
            GKClient.AllianceVO other = null;
            // Fetching alliance 88 hands the result to the callback only.
            NetProxy.Instance.OnGetAllianceInfo(88, a => other = a);
            game.Pump(() => other != null);
            Assert.Equal("Wolves", other.Name);
            // The player's alliance is still the same instance, and its id, name and apply_count
            // are unchanged.
            Assert.Same(alliance, AllianceProxy.Instance.alliance);
            Assert.Equal(new object[] { 77L, "Lions", 2 }, new object[] { alliance.Id, alliance.Name, alliance.apply_count });
        }

        [Fact]
        public void AcceptedTaskListReplacesTheTasksWithTheirTableRows()
        {
            // mission_id from the request becomes the task id. current_gds carries the task's
            // table row and prize_gds the prize's row.
            game.Answer(13152, body => new AcceptTaskVO { mission_list = new List<ApiTaskVO> {
                new ApiTaskVO { id = body.GetProperty("mission_id").GetInt32(), type = 1, count = 2, prize_id = 102,
                    current_gds = new TaskGDS { mission_id = 101, mission_name = "task.build", count = 5 },
                    prize_gds = new TaskGDS { mission_id = 102, mission_name = "task.train" } } } });
            bool accepted = false;

            NetProxy.Instance.OnAcceptTask(101, () => accepted = true, null);
            game.Pump(() => accepted);

            GKClient.TaskVO task = Assert.Single(TaskProxy.Instance.getPlayerTasks());
            // The table count 5 is read through TaskGDS, while the progress count 2 stays on
            // ApiTaskVO.
            Assert.Equal(new[] { 101, 5, 102 }, new[] { task.id, task.TaskGDS.count, task.PrizeTaskGDS.mission_id });
            Assert.Equal(2, task.ApiTaskVO.count);
        }

        [Fact]
        public void ActivityListIsSortedAndNamesTheRunningAndTopUpActivities()
        {
            // Three activities: event 5 ended 60 seconds ago, the top-up event ends in two hours,
            // and event 3 ends in one hour and carries ext key_id 9 and point 40.
            game.Answer(NetAPI.SendAPI.GET_ACTIVITY_LIST, body => new ActivityListServerVO { list = new List<ActivityServerVO> {
                new ActivityServerVO { event_id = 5, end_time = Now() - 60 },
                new ActivityServerVO { event_id = ACTIVITY_STAGE.TOP_UP_ID, end_time = Now() + 7200 },
                new ActivityServerVO { event_id = 3, end_time = Now() + 3600, ext = new ActivityServerVO.Ext { key_id = 9, point = 40 } } } });
            List<ActivityVO> shown = null;

            // The list callback receives the list that the views show.
            NetProxy.Instance.OnGetActivityList(null, list => shown = list);
            game.Pump(() => shown != null);

            // The expected order is running event 3, then ended event 5, then top-up, although the
            // reply sent them as 5, top-up, 3.
            Assert.Equal(new[] { 3, 5, ACTIVITY_STAGE.TOP_UP_ID }, shown.Select(a => a.event_id));
            Assert.Equal(3, ActivityProxy.Instance.mainActivity.event_id);
            // mainActivity takes its id and event_point from ext: key_id 9 and point 40.
            Assert.Equal(new long[] { 9, 40 }, new long[] { ActivityProxy.Instance.mainActivity.id, ActivityProxy.Instance.mainActivity.event_point });
            Assert.Equal(ACTIVITY_STAGE.TOP_UP_ID, ActivityProxy.Instance.topupActivity.event_id);
        }

        [Fact]
        public void VipStatusSeedsTheVipWorkerThatMakesVipActive()
        {
            // A busy VIP job that ends an hour from now.
            game.Answer(NetAPI.SendAPI.VIP_GET_STATUS, body => new ReceiveVIPWorkerVO { job = new ApiJobVO {
                id = 9001, player_id = PlayerProxy.Instance.playerId, type = (int)WorkerType.VIP,
                status = (int)WorkerStatus.BUSY, start_time = Now(), end_time = Now() + 3600 } });

            NetProxy.Instance.InitVIPConfig();
            // The pump waits until the job from the VIP_GET_STATUS reply has been seeded as
            // VipWorker.
            game.Pump(() => VIPProxy.Instance.VipWorker != null);

            Assert.Equal(9001, VIPProxy.Instance.VipWorker.id);
            // With that worker in place, isVipActive reports true.
            Assert.True(VIPProxy.Instance.isVipActive());
        }

        [Fact]
        public void PurchaseFailsUnpaidAndAnApprovedOnesReceiptCreditsThePlayer()
        {
            string product = GKPayment.Instance.ProductPrefix + "4.99";
            // Gold before buying. The approved purchase's reply sets gold to this value plus 500.
            int gold = PlayerProxy.Instance.Gold;
            Assert.True(PaymentProxy.Instance.isIAPInitialized());

            // The store stand-in answers unpaid: nothing reaches the server, nothing stays pending.
            PaymentProxy.Instance.BuyProductID(product, 94000002, null);
            Assert.False(game.Asked(NetAPI.SendAPI.VALIDATE_PAYMENT_RECEIPT));
            Assert.Equal(0, PaymentProxy.Instance.getIapIDFromPlayerPrefs(product));

            string receipt = null;
            int iapId = 0;
            // The monthly card ends 30 days of 86400 seconds after now.
            int cardEnd = Now() + 30 * 86400;
            // The handler records the receipt and iap_id that the client sent, for the assertions
            // after the purchase.
            game.Answer(NetAPI.SendAPI.VALIDATE_PAYMENT_RECEIPT, body => {
                receipt = body.GetProperty("receipt_data").GetString();
                iapId = body.GetProperty("iap_id").GetInt32();
                PlayerVO me = PlayerProxy.Instance.playerVO;
                // The other resources copy the player's current values, so only gold moves, by
                // 500.
                return new ReceivePaymentVO { monthly_card_end_time = cardEnd, player_resource = new ApiResourceVO {
                    food = me.food, wood = me.wood, stone = me.stone, ore = me.ore, silver = me.silver, gold = gold + 500 } };
            });
            // This static flag makes the store approve purchases. The finally block resets it so
            // later purchases are unpaid again.
            UnityPurchasing.testPurchasesApproved = true;
            try
            {
                PaymentProxy.Instance.BuyProductID(product, 94000002, null);
                // The pump ends once the receipt reply's gold has been applied.
                game.Pump(() => PlayerProxy.Instance.Gold == gold + 500);
            }
            finally
            {
                UnityPurchasing.testPurchasesApproved = false;
            }

            // The receipt sent to the server names the product, and the iap id 94000002 passed to
            // BuyProductID travels with it.
            Assert.Contains(product, receipt);
            Assert.Equal(94000002, iapId);
            Assert.Equal(cardEnd, PaymentProxy.Instance.monthly_card_end_time);
            // After validation no iap id is left stored for the product.
            Assert.Equal(0, PaymentProxy.Instance.getIapIDFromPlayerPrefs(product));
        }

        [Fact]
        public void EquipmentListKeepsTheItemsTheTableKnows()
        {
            // Two items: 501 has a table row (its class 5 is asserted below) and 999 does not.
            game.Answer(13621, body => new ApiEquipmentListVO { equip_list = new List<PlayerEqupment> {
                new PlayerEqupment { id = 7001, e_type_id = 501, status = 3 },
                new PlayerEqupment { id = 7002, e_type_id = 999, status = 3 } } });
            bool listed = false;

            NetProxy.Instance.OnEquipmentList(() => listed = true);
            game.Pump(() => listed);

            EquipVO equip = Assert.Single(EquipProxy.Instance.GetPlayerEquipments());
            // PlayerEquipID is the player's own item id 7001, and ID is the table id 501.
            Assert.Equal(new long[] { 7001, 501, 5 }, new long[] { equip.PlayerEquipID, equip.ID, equip.equipmentGDS.EQUIP_CLASS });
            // The one the table lacks is the error that the game logs (and shows as its fatal-error alert, closed).
            Assert.StartsWith("Player Equip: 999 is not exists in gds!", Assert.Single(game.TakeFaults()));
            // The error alert would stay open in the shared game unless it is closed here.
            GKFrameManager.Instance.Hide(WindowID.ALERT);
        }

        [Fact]
        public void DragonInfoSeedsTheDragonAndItsSevenDayGift()
        {
            // One object backs both replies. The lambdas capture it, so changing it later changes
            // the next reply.
            var info = new DragonInfoApi { dragon_type = 1, dragon_id = 8001, power = 500, friendship = 3, max_friendship = 10 };
            game.Answer(13408, body => new DragonInfoList { player_dragons = new List<DragonInfoApi> { info } });
            // Three reward entries with the statuses claimed, can't and waiting.
            game.Answer(13410, body => new DragonSevenDaysReward { player_dragon = info, summon_rewards = new List<SummonRewardApi> {
                new SummonRewardApi { reward_status = (int)DragonRewardItemStatus.CLAIMED },
                new SummonRewardApi { reward_status = (int)DragonRewardItemStatus.CANT },
                new SummonRewardApi { reward_status = (int)DragonRewardItemStatus.WAIT } } });

            DragonProxy.Instance.GetDragonInfo();
            // The pump waits until the gift from the 13410 reply has been attached for dragon type
            // 1.
            game.Pump(() => DragonProxy.Instance.getDragonGiftVOByType(1) != null);

            DragonVO dragon = DragonProxy.Instance.getDragonVOByType(1);
            Assert.Equal(new long[] { 8001, 500 }, new long[] { dragon.id, dragon.power });
            DragonGiftVO gift = DragonProxy.Instance.getDragonGiftVOByType(1);
            Assert.Same(dragon, gift.dragon);
            // The three entries give an itemList.Count of 3, and the day is 1.
            Assert.Equal(new[] { 3, 1 }, new[] { gift.itemList.Count, gift.day });
            Assert.True(gift.HasGift);

            // A full refresh keeps each dragon's object, so what the views hold follows it.
            info.power = 600;
            // The second fetch replies with power 600 through the captured info object.
            DragonProxy.Instance.GetDragonInfo();
            game.Pump(() => dragon.power == 600);
            // The list still holds one dragon, and it is the very object read before.
            Assert.Same(dragon, Assert.Single(DragonProxy.Instance.dragonList));
        }
    }
}
