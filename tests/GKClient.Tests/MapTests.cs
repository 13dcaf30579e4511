using System;
using System.Collections.Generic;
using System.IO;
using GKClient.Host;
using GKServer;
using UnityEngine;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// The world map of the main scene that the host starts, through the chrome's scene switch: the
    /// tiles of the map reply on it, and back to the city.
    /// </summary>
    public class MapTests
    {
        [Fact]
        public void SwitchShowsTheMapWithTheReplysTilesAndGoesBackToTheCity()
        {
            var errors = new List<string>();
            Application.LogCallback log = (condition, stack, type) => {
                if (type == LogType.Error || type == LogType.Exception) errors.Add(condition + "\n" + stack);
            };
            using (var server = new GameServer())
            {
                try
                {
                    Program.Stop();
                    server.DataFolder = Path.Combine(AppContext.BaseDirectory, "Data");
                    // The kingdom over the whole map, and two cities around the player's (0, 0).
                    server.Replies[NetAPI.SendAPI.GET_SERVER_LIST] = body => JsonUtil.ToJson(new ReceiveKingDomVO { servers = new List<ReceiveKingDomVO.Kingdom> {
                        new ReceiveKingDomVO.Kingdom { world_id = 1, open_status = 1, ip = "127.0.0.1", port = server.GamePort, x_max = 799, y_max = 799 } } });
                    server.Replies[NetAPI.SendAPI.GETMAP] = body => JsonUtil.ToJson(new ReceiveMapVO { scene_objs = new List<ApiSceneObj> {
                        new ApiSceneObj { obj_type = (int)MapTypeConstants.CITY, obj_id = 1, x = 0, y = 0, level = 1, player_name = "home" },
                        new ApiSceneObj { obj_type = (int)MapTypeConstants.CITY, obj_id = 2, x = 1, y = 1, level = 3, player_name = "neighbour" } } });
                    // The player's castle at level 3, past the tutorial: its view on the map is its level's (GDS view_config).
                    server.Replies[NetAPI.SendAPI.INIT_BUILDING_INFO] = body => JsonUtil.ToJson(new ReceiveInitBuildingVO { succ = 1, list = new List<ApiBuildingVO> {
                        new ApiBuildingVO { building_id = 1, type_id = 1, level = 3, slot = 0 }, new ApiBuildingVO { building_id = 2, type_id = 2, level = 1, slot = 1 } } });
                    EngineLoop.DataPath = Path.Combine(Path.GetTempPath(), "GKClient-map-" + Guid.NewGuid().ToString("N"));
                    Program.Start(server);
                    Assert.True(Program.RunUntil(Program.StartDone, 3000), "the start did not reach its end");
                    Assert.True(Program.RunUntil(Program.MainSceneShown, 100), "the main scene was not shown");
                    StartedGame.EndTutorial();
                    // The game turns engine logging off outside dev builds.
                    Debug.logger.logEnabled = true;
                    Application.logMessageReceived += log;
                    Map map = MainGame.Instance.map;
                    GKSwitch sceneSwitch = MainGame.Instance.chrome.sceneSwitch;

                    sceneSwitch.btnCity.gameObject.SendMessage("OnClick");
                    Func<int, int, MapCastleObj> castle = (x, y) => {
                        HexCell cell = map.hexLayer.FindCell(x, y);
                        return cell == null ? null : cell.dataLayer.GetComponentInChildren<MapCastleObj>();
                    };
                    Assert.True(Program.RunUntil(() => castle(0, 0) != null && castle(1, 1) != null, 200), "the map shows no cities");
                    Assert.Equal(SceneState.MAP, MainGame.state);
                    Assert.False(MainGame.Instance.city.gameObject.activeSelf);
                    Assert.Equal("neighbour", map.hexLayer.FindCell(1, 1).VO.playerName);
                    // The player's own ground is in view: its city shows its name.
                    Assert.Equal("home", castle(0, 0).lblName.text);

                    sceneSwitch.btnMap.gameObject.SendMessage("OnClick");
                    Assert.True(Program.RunUntil(() => MainGame.Instance.city.gameObject.activeSelf, 200), "the city did not come back");
                    Assert.False(map.gameObject.activeSelf);
                    Assert.Equal(SceneState.CITY, MainGame.state);
                    Assert.Empty(errors);
                }
                finally
                {
                    Application.logMessageReceived -= log;
                    Program.Stop();
                }
            }
        }
    }
}
