/*
 * Tests of the messages the server pushes unasked, checked through the main scene's views. Each
 * test pushes a code with game.Server.Push. Some first register a reply with game.Answer for a
 * request the view makes in turn. The test then runs game.Pump until a view shows the result; taps
 * go through SendMessage("OnClick") or TapChrome. The class shares one StartedGame through its
 * fixture, so tests close the windows they open and collapse the mini map again.
 */
using System.Collections.Generic;
using System.Linq;
using GKServer;
using SELSAVIO.I18N;
using UnityEngine;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// What the game server sends by itself (the stand-in's push) seen in the started main scene: map
    /// objects, the watch tower's marches, the state push's parts and the server's code.
    /// </summary>
    public class PushTests : IClassFixture<StartedGame>
    {
        private readonly StartedGame game;

        public PushTests(StartedGame game)
        {
            this.game = game;
        }

        /// <summary>
        /// Returns the open window with the given id; the pumps below treat null as not yet open.
        /// </summary>
        private static GKWindow Window(string id)
        {
            return GKFrameManager.Instance.GKFrame.getOpenWindow(id);
        }

        [Fact]
        public void AnotherPlayersMarchPushedOntoTheMapShowsAtItsCellAndGoesWhenRemoved()
        {
            // GoTo returns the map shown around 400,400, and the march below runs in cells near
            // that point.
            Map map = game.GoTo(400, 400);
            int now = Settings.ServerTime;
            // A march by player 97 from 402,403 via the corner 402,398 to 398,398, started now and
            // lasting an hour.
            ApiSceneObj march = new ApiSceneObj { obj_type = (int)SceneObjTypeConstants.MARCH_LINE, obj_id = 51, job_id = 61, player_id = 97, player_name = "raider",
                march_type = (int)MarchSubType.ATTACK, start_x = 402, start_y = 403, corner_x = 402, corner_y = 398, end_x = 398, end_y = 398, start_time = now, end_time = now + 3600 };
            // 15002 adds the scene object, and its line is keyed by obj_id 51.
            game.Server.Push(15002, new ServerResponseMap { scene_obj = march });
            MarchLine line = null;
            game.Pump(() => map.hexLayer.marchLine.marchLineDic.TryGetValue(51, out line));
            Assert.True(line.gameObject.activeInHierarchy);
            // Just started, the troop stands within one unit of its start cell 402,403.
            Assert.True(Vector3.Distance(map.hexLayer.FindCell(402, 403).transform.position, line.troop.position) < 1);
            // 15003 with the same object removes the line again.
            game.Server.Push(15003, new ServerResponseMap { scene_obj = march });
            game.Pump(() => !map.hexLayer.marchLine.marchLineDic.ContainsKey(51));
        }

        [Fact]
        public void AnIncomingMarchShowsOnTheChromesTowerAndInTheWatchTowersList()
        {
            // The server holds the march on the player's city, pushes it and the city's warning state
            // (with the city's watchtower).
            ApiMarchInfo march = new ApiMarchInfo { march_type = (int)MarchSubType.ATTACK, target_objtype = 2, attacker_name = "raider", attacker_x = 5, attacker_y = 6,
                start_time = Settings.ServerTime, end_time = Settings.ServerTime + 600, troops = new Dictionary<string, int> { { "101", 50 } } };
            // Registered first so that the watch tower dialog's request returns this march.
            game.Answer(NetAPI.SendAPI.WATER_TOWER_GET_MARCH_INFO, body => new ReceiveWatcherTowerVO { march_infos = new List<ApiMarchInfo> { march } });
            game.Server.Push(13060, march);
            // Code 0 is the state push. This one carries a level-1 watchtower in slot 7 and the
            // WARNING city state.
            game.Server.Push(0, new ServerResponseVO { building = new ApiBuildingVO { building_id = 50, type_id = (int)BuildingConstants.WATCHTOWER, level = 1, slot = 7 },
                city_states = new ApiCityState { filtered_states = new List<int> { (int)CityStatesConstants.WARNING }, states = new List<int> { (int)CityStatesConstants.WARNING } } });
            WatchTowerGlow tower = MainGame.Instance.chrome.floating.watchTower;
            // The chrome's tower shows once the warning has been applied.
            game.Pump(() => tower.gameObject.activeInHierarchy);
            tower.btnWatchTower.gameObject.SendMessage("OnClick");
            GKWindow window = null;
            // The pump waits both for the dialog and for its list to show the raider, since the
            // list fills only after the answer arrives.
            game.Pump(() => (window = Window(WindowID.WATER_TOWER_DIALOG)) != null
                && window.content.GetComponentsInChildren<WatchtowerItem>().Any(i => i.lblLordName.text == "raider"));
            // With one march listed, the empty warning stays hidden.
            Assert.False(window.content.GetComponentInChildren<WatchtowerList>().emptyWarning.activeSelf);
            // Closed so that later tests in the shared game don't find the dialog open.
            GKFrameManager.Instance.Hide(WindowID.WATER_TOWER_DIALOG);
        }

        [Fact]
        public void TheThronesTowersPushedShowOnTheMiniMapAndATapGoesToOne()
        {
            // The server pushed them by itself as the player entered.
            game.GoTo(400, 400);
            MiniMapView mini = MainGame.Instance.chrome.floating.miniMapView;
            game.TapChrome(mini.transform.Find("extend").gameObject, SceneState.MAP);
            // Each marker at its tower's cell of the mini map (840 wide, 20 of it a margin each side).
            float cell = (840 - 40) / 799f;
            // Waits until the expanded view shows its resource button and the sixth marker has
            // left y 0.
            game.Pump(() => mini.showResourceBtn.gameObject.activeSelf && mini.towers[5].transform.localPosition.y != 0);
            List<ApiThroneTowerVO> towers = game.Server.ThroneTowers;
            // All six markers are compared as formatted strings, so float noise below the print
            // precision does not fail the test.
            for (int i = 0; i < 6; i++)
                Assert.Equal(new Vector3(20 + towers[i].x * cell + cell / 2, -20 - towers[i].y * cell - cell / 2).ToString(), mini.towers[i].transform.localPosition.ToString());
            ApiThroneTowerVO life = towers[5];
            // Tapping the sixth marker moves the view to that tower, and the bottom coordinate
            // label then reads its x,y.
            mini.towers[5].gameObject.SendMessage("OnClick");
            game.Pump(() => MainGame.Instance.chrome.bottom.lblCoord.text == CoordUtils.FormatCoord2D(life.x, life.y));
            // Collapses the mini map again for later tests.
            mini.transform.Find("extend").gameObject.SendMessage("OnClick");
            game.Pump(() => !mini.showResourceBtn.gameObject.activeSelf);
        }

        [Fact]
        public void ServersCodeOfAnotherLoginShowsItsAlert()
        {
            // 11004 is pushed with an empty body.
            game.Server.Push(11004, new Dictionary<string, string>());
            GKWindow alert = null;
            game.Pump(() => (alert = Window(WindowID.ALERT)) != null);
            // The alert text must match the localized another.login.warning string.
            Assert.Equal(I18n.T("another.login.warning"), alert.content.GetComponentInChildren<GKAlert>().lblContent.text);
            GKFrameManager.Instance.Hide(WindowID.ALERT);
        }

        [Fact]
        public void StatePushesRaiseTheMailCountFinishAConstructionAndShowAFinishedTasksToaster()
        {
            // A new mail: the chrome's mail count.
            game.Answer(NetAPI.SendAPI.REQUEST_MESSAGE, body => new ReceiveMessageVO { max_id = 7, list = body.GetProperty("channel").GetInt32() != 0 ? new List<ApiMessageVO>()
                : new List<ApiMessageVO> { MailTests.Mail(7, 0, 0, "Welcome", "Hello") } });
            // The state push announces channel 0's max id 7. The download request that follows is
            // answered above with mail 7, and only for channel 0.
            game.Server.Push(0, new ServerResponseVO { update_message = new ApiUpdateMessage { channel = 0, max = 7 } });
            GameObject tip = MainGame.Instance.chrome.left.tipIco.gameObject;
            game.Pump(() => tip.activeSelf);
            // One unread mail shows as the count "1".
            Assert.Equal("1", tip.GetComponentInChildren<UILabel>(true).text);

            // The drill grounds' construction, finished by the server, in the city.
            if (MainGame.state != SceneState.CITY) MainGame.Instance.chrome.sceneSwitch.btnMap.gameObject.SendMessage("OnClick");
            game.Pump(() => MainGame.Instance.city.gameObject.activeInHierarchy);
            // Building 3, the drill grounds, is at level 1 before the push.
            BuildingElement grounds = (BuildingElement)MainGame.Instance.city.buildings.FindBuilding(3);
            Assert.Equal("1", grounds.lblLevel.text);
            // An idle building job together with building 3 at level 2 ends the construction, and
            // the level label follows.
            game.Server.Push(0, new ServerResponseVO { job = new ApiJobVO { id = 500, type = (int)WorkerType.BUILDING, status = (int)WorkerStatus.IDLE },
                building = new ApiBuildingVO { building_id = 3, type_id = 13, level = 2, slot = 3 } });
            game.Pump(() => grounds.lblLevel.text == "2");

            // A finished task's toaster.
            game.Server.Push(0, new ServerResponseVO { mission_finish_id = 1 });
            // The toaster is searched for across the whole scene by its localized quest-finished
            // text.
            game.Pump(() => Object.FindObjectsOfType<ToasterView>().Any(t => t.lblMsg.text == I18n.T("toaster.quest.quest_finished")));
        }
    }
}
