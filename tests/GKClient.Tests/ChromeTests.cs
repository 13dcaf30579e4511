using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GKClient.Host;
using GKServer;
using GKView;
using UnityEngine;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// The chrome of the main scene that the host starts: it shows the player as the game server's
    /// replies give them.
    /// </summary>
    public class ChromeTests
    {
        [Fact]
        public void ChromeShowsThePlayerResourcesAndWorkersFromTheServer()
        {
            using (var server = new GameServer())
            {
                try
                {
                    Program.Stop();
                    server.DataFolder = Path.Combine(AppContext.BaseDirectory, "Data");
                    EngineLoop.DataPath = Path.Combine(Path.GetTempPath(), "GKClient-chrome-" + Guid.NewGuid().ToString("N"));
                    int now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                    server.Replies[NetAPI.SendAPI.INIT_PLAYER_INFO] = b => JsonUtil.ToJson(new ReceiveInitPlayerVO {
                        player_id = 77, player_name = "Ada", level = 2, avatar = 1, vip_level = 3, power = 1234, food = 1500, wood = 800, gold = 75 });
                    // An upgrade of the castle (slot 0 of the server's city) and a march under way.
                    server.Replies[NetAPI.SendAPI.INIT_JOB_INFO] = b => JsonUtil.ToJson(new ReceiveInitJobListVO { alliance_list = new List<ApiJobVO>(), list = new List<ApiJobVO> {
                        new ApiJobVO { id = 7, type = (int)WorkerType.BUILDING, status = 1, start_time = now, end_time = now + 600,
                            content = new Dictionary<string, object> { { "b_id", 1 }, { "b_type", 1 }, { "to_level", 2 }, { "slot", 0 } } },
                        new ApiJobVO { id = 8, type = (int)WorkerType.MARCH, sub_type = 1, status = 1, start_time = now, end_time = now + 600 } } });
                    Program.Start(server);
                    Assert.True(Program.RunUntil(Program.StartDone, 3000), "the start did not reach its end");
                    Assert.True(Program.RunUntil(Program.MainSceneShown, 100), "the main scene was not shown");

                    Chrome chrome = MainGame.Instance.chrome;
                    Assert.True(Program.RunUntil(() => chrome.workerbarDic.Count > 0, 100), "no march bar");
                    Assert.Equal("2", chrome.avatar.lblLevel.text);
                    Assert.Equal("3", chrome.avatar.lblVIP.text);
                    Assert.Equal("1,234", chrome.resource.lblPower.text);
                    Assert.Equal("1.50 K", chrome.resource.lblFood.text);
                    Assert.Equal("800", chrome.resource.lblWood.text);
                    Assert.Equal("75", chrome.gold.lblGold.text);
                    // The builder bar counts the upgrade down; the march has its bar from the WorkerBar prefab.
                    Assert.Matches(@"^00:(09|10):\d\d$", chrome.rightLayout.freeBuildingWorker.lblTime.text);
                    Assert.StartsWith("1/", chrome.right.workerBarTabelNumber.text);
                }
                finally
                {
                    Program.Stop();
                }
            }
        }
    }

    /// <summary>
    /// The chrome's floating windows in the main scene that the host starts, shown and hidden by taps.
    /// </summary>
    public class ChromeFloatingTests : IClassFixture<StartedGame>
    {
        private readonly StartedGame game;

        public ChromeFloatingTests(StartedGame game)
        {
            this.game = game;
        }

        [Fact]
        public void TheFoodsQuickGetAndALevelUpClaimShowAndHideWithNoError()
        {
            List<string> errors = new List<string>();
            Application.LogCallback logged = (condition, stackTrace, type) => {
                if (type == LogType.Error || type == LogType.Exception) errors.Add(condition + "\n" + stackTrace); };
            Application.logMessageReceived += logged;
            // The game turns its log off outside dev builds: on here to see them.
            Debug.logger.logEnabled = true;
            try
            {
                // The chrome's food: its quick-get list of food items slides in (its mask on); its close slides it out.
                Chrome chrome = MainGame.Instance.chrome;
                ResQuickGetListView quickGet = chrome.floating.resQuickGet;
                game.TapChrome(chrome.resource.toggleFood.gameObject);
                game.Pump(() => quickGet.mask.activeSelf);
                Assert.Equal(ItemTypeConstants.FOOD, quickGet.tab);
                Assert.Equal(30201, quickGet.listView.VisibleItems.Cast<ResQuickGetItem>().First().Id);
                quickGet.transform.Find("btnClose").gameObject.SendMessage("OnClick");
                game.Pump(() => !quickGet.isShow());
                Assert.False(chrome.resource.toggleFood.value);

                // A level gained (2 shown already, the server's update brings 3): the level-up view; its claim closes it.
                PlayerProxy player = PlayerProxy.Instance;
                player.savePlayerLevel(2);
                player.SeedConfig(new ApiPlayerConfig { id = player.playerVO.id, name = player.playerVO.name, avatar = player.playerVO.avatar,
                    fte_step = player.playerVO.fte_step, level = 3 });
                PlayerLevelupView levelup = chrome.floating.playerLevelup;
                game.Pump(() => levelup.isShow() && levelup.mask.activeSelf);
                levelup.lblClaim.transform.parent.gameObject.SendMessage("OnClick");
                game.Pump(() => !levelup.isShow());
                Assert.True(errors.Count == 0, string.Join("\n", errors));
            }
            finally
            {
                Debug.logger.logEnabled = false;
                Application.logMessageReceived -= logged;
            }
        }
    }

    /// <summary>
    /// The chrome's buttons in the main scene that the host starts, tapped as the user taps them.
    /// </summary>
    public class ChromeButtonTests : IClassFixture<StartedGame>
    {
        private readonly StartedGame game;

        public ChromeButtonTests(StartedGame game)
        {
            this.game = game;
        }

        private static GKWindow Open(string id)
        {
            return GKFrameManager.Instance.GKFrame.getOpenWindow(id);
        }

        [Fact]
        public void TheHelperButtonOpensTheHelpersWithTheirCountsAndTheSmallGameButtonTheCaveBoard()
        {
            // The castle reaches the helper's opening level (3): the switch shows its helper button.
            CityProxy.Instance.SeedBuilding(new ApiBuildingVO { building_id = 1, type_id = 1, level = 3, slot = 0, status = 1 });
            // Two builders, one of them upgrading the walls.
            CityProxy.Instance.SeedWorker(new ApiJobVO { id = 501, type = (int)WorkerType.BUILDING, status = (int)WorkerStatus.IDLE });
            CityProxy.Instance.SeedWorker(new ApiJobVO { id = 502, type = (int)WorkerType.BUILDING, status = (int)WorkerStatus.BUSY,
                start_time = Settings.ServerTime, end_time = Settings.ServerTime + 3600,
                content = new Dictionary<string, object> { { "b_id", 2 }, { "b_type", 2 }, { "to_level", 2 }, { "slot", 1 } } });
            GKSwitch sceneSwitch = MainGame.Instance.chrome.sceneSwitch;
            game.TapChrome(sceneSwitch.btnHelper.gameObject);
            game.Pump(() => Open(WindowID.HELPER_DIALOG) != null);
            HelperView helpers = Open(WindowID.HELPER_DIALOG).content.GetComponentInChildren<HelperView>();
            // The builders, free to send, come first with their count; research, training and equipment are locked without their buildings.
            Assert.Equal("1/2", helpers.helperRatio.text);
            HelperViewItem[] rows = helpers.listView.VisibleItems.Cast<HelperViewItem>().ToArray();
            Assert.Equal(SELSAVIO.I18N.I18n.T("helper.desc.building") + "\n1/2", rows[0].lblBodyDesc.text);
            Assert.Equal(SELSAVIO.I18N.I18n.T("helper.detail.building"), rows[0].lblDesc.text);
            Assert.True(rows[0].btnGoto.gameObject.activeSelf);
            Assert.Equal(SELSAVIO.I18N.I18n.T("helper.desc.research"), rows[1].lblBodyDesc.text);
            Assert.Equal(SELSAVIO.I18N.I18n.T("dialog.helper.lock"), rows[1].lblTips.text);
            Open(WindowID.HELPER_DIALOG).CloseWindow();

            // The cave's monster free to attack (as the main scene's load asks for it): the switch shows its small game button.
            game.Answer(13190, body => new ReceiveCaveMonster { cave_mon = new ApiCaveMonsterVO { mon_type_id = 1, mon_hp = 100 }, free_attack_count = 1,
                cfg_monster_game = new List<MonsterGameGDS> { new MonsterGameGDS { monster_type = 1, unlock_level = 1, cost_junior = 10, hp_junior = 100, rewards_display = "{{1,10001,2}}" } } });
            NetProxy.Instance.GetCaveMonsterInfo(0, null, null);
            game.TapChrome(sceneSwitch.btnSmallGame.gameObject);
            game.Pump(() => Open(WindowID.SMALL_GAME_BOARD_DIALOG) != null);
            SmallGameBoard board = Open(WindowID.SMALL_GAME_BOARD_DIALOG).content.GetComponentInChildren<SmallGameBoard>();
            game.Pump(() => board.listView.GetComponentsInChildren<SmallGameBoardItem>().Length == 1);
            Open(WindowID.SMALL_GAME_BOARD_DIALOG).CloseWindow();
            EngineLoop.RunFrame();
        }

        [Fact]
        public void AfterTheRatingGiftsClaimItsButtonGoesAndTheChestsShowsAndOpensTheChest()
        {
            int now = Settings.ServerTime;
            game.Answer(13310, body => new ReceiveLoginChestVO { chest_list = new List<ApiLoginChestVO> { new ApiLoginChestVO { chest_type = 1, end_time = now + 600, max_count = 5 },
                new ApiLoginChestVO { chest_type = 2, end_time = now + 3600 }, new ApiLoginChestVO { chest_type = 3, end_time = now + 3600, max_count = 1 } } });
            ActivityLoginProxy.Instance.CheckResetTime();
            // The rating gift that the server holds for the player (as the main scene's load asks for it).
            game.Answer(13137, body => new EvaGiftDataVO { server_gift = new EvaGiftServerVO { show_time = now, end_time = now + 3600, status = 1,
                content = new Dictionary<string, int> { { "10001", 1 } } } });
            NetProxy.Instance.GetPlayerEvaGift();
            RightButtonList right = MainGame.Instance.chrome.rightLayout;
            // The gift holds the chest's place: the chest's button is hidden.
            game.Pump(() => ActivityLoginProxy.Instance.LoginChests != null && right.btnEvaGift.gameObject.activeInHierarchy);
            Assert.False(right.btnChest.gameObject.activeInHierarchy);

            game.Answer(13138, body => new EvaGiftRewardVO { server_gift = new EvaGiftServerVO { status = 2 }, inventory = new Dictionary<string, int> { { "10001", 1 } } });
            game.TapChrome(right.btnEvaGift.gameObject);
            Open(WindowID.EVAGIFT_DIALOG).content.GetComponentInChildren<EvaGiftView>().transform.Find("Claim").gameObject.SendMessage("OnClick");
            game.Pump(() => Open(WindowID.EVAGIFT_DIALOG) == null);
            // Claimed: its button goes and the chest's shows, which opens the chest.
            game.Pump(() => !right.btnEvaGift.gameObject.activeInHierarchy && right.btnChest.gameObject.activeInHierarchy);
            game.Answer(13601, body => new CastleAchievementListVO { achievement_list = new List<CastleAchievementVO>() });
            game.TapChrome(right.btnChest.gameObject);
            game.Pump(() => Open(WindowID.ACTIVITY_LOGIN_DIALOG) != null);
            Open(WindowID.ACTIVITY_LOGIN_DIALOG).OnClose();
            EngineLoop.RunFrame();
        }
    }
}
