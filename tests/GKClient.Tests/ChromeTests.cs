using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GKClient.Host;
using GKServer;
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
}
