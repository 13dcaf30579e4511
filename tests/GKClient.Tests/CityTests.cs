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
    /// The city of the main scene that the host starts: the buildings of the city reply, each on its
    /// slot, and a tap on one that opens its menu list.
    /// </summary>
    public class CityTests
    {
        /// <summary>The program started with the server's replies set, past the tutorial, its city's last building shown.</summary>
        private static City Start(GameServer server, List<ApiBuildingVO> reply)
        {
            Program.Stop();
            server.DataFolder = Path.Combine(AppContext.BaseDirectory, "Data");
            server.Replies[NetAPI.SendAPI.INIT_BUILDING_INFO] = body => JsonUtil.ToJson(new ReceiveInitBuildingVO { succ = 1, list = reply });
            EngineLoop.DataPath = Path.Combine(Path.GetTempPath(), "GKClient-city-" + Guid.NewGuid().ToString("N"));
            Program.Start(server);
            Assert.True(Program.RunUntil(Program.StartDone, 3000), "the start did not reach its end");
            Assert.True(Program.RunUntil(Program.MainSceneShown, 100), "the main scene was not shown");
            StartedGame.EndTutorial();
            City city = MainGame.Instance.city;
            Assert.True(Program.RunUntil(() => city.buildings.FindBuilding(reply.Last().slot) != null, 100), "the city shows no buildings");
            return city;
        }

        [Fact]
        public void CityShowsTheReplysBuildingsAndATapOpensTheBuildingsMenu()
        {
            var reply = new List<ApiBuildingVO> {
                new ApiBuildingVO { building_id = 1, type_id = 1, level = 1, slot = 0 },
                new ApiBuildingVO { building_id = 2, type_id = 2, level = 1, slot = 1 },
                new ApiBuildingVO { building_id = 3, type_id = 13, level = 1, slot = 3 },
                new ApiBuildingVO { building_id = 4, type_id = 5, level = 2, slot = 6 } };
            using (var server = new GameServer())
            {
                try
                {
                    City city = Start(server, reply);

                    foreach (ApiBuildingVO b in reply)
                    {
                        BaseBuilding building = city.buildings.FindBuilding(b.slot);
                        Assert.Equal(b.type_id, building.type_id);
                        UILabel level = building is WallElement ? ((WallElement)building).lblLevel : ((BuildingElement)building).lblLevel;
                        Assert.Equal(b.level.ToString(), level.text);
                    }
                    // The other slots of the city hold the empty ground.
                    Assert.All(city.Slots.Where(s => reply.All(b => b.slot != s.Id)), s => Assert.True(s.isGround));

                    // A finger on the drill grounds opens their menu, then on the barracks the barracks'.
                    MenuList menu = MainGame.Instance.currentMenuList;
                    Func<string[]> buttons = () => menu.GetComponentsInChildren<MenuListItem>().Select(i => i.ico.spriteName).ToArray();
                    BoxCollider drillgrounds = city.buildings.FindBuilding(3).GetComponentInChildren<BoxCollider>();
                    StartedGame.TapCity(drillgrounds);
                    Assert.True(Program.RunUntil(() => menu.Visible && menu.content.activeSelf, 100), "the menu did not open");
                    Assert.Equal(new[] { "ico_building_info", "ico_upgrade", "ico_troop_info" }, buttons());
                    StartedGame.TapCity(city.buildings.FindBuilding(6));
                    Assert.True(Program.RunUntil(() => menu.Visible && buttons().Contains("ico_train"), 100), "the barracks' menu did not open");

                    // A tap beside the drill grounds, on the city's ground between its rows (the mouse pressed and released there), closes it.
                    Vector3 beside = StartedGame.OnScreen(Camera.main, () => drillgrounds.transform.TransformPoint(drillgrounds.center + new Vector3(0, 0, drillgrounds.size.z)));
                    Input.RaiseMouseDown(0, beside);
                    EngineLoop.RunFrame();
                    Input.RaiseMouseUp(0, beside);
                    Assert.True(Program.RunUntil(() => !menu.Visible, 100), "the menu did not close");

                    // Two fingers spread apart zoom the city in, as far as its limit: the buildings look further apart.
                    Camera camera = Camera.main;
                    TouchCamera touch = camera.GetComponent<TouchCamera>();
                    Func<float> apart = () => (camera.WorldToScreenPoint(city.buildings.FindBuilding(0).transform.position)
                        - camera.WorldToScreenPoint(city.buildings.FindBuilding(6).transform.position)).magnitude;
                    float size = camera.orthographicSize, far = apart();
                    StartedGame.Pinch(100, 400);
                    // Let go past the limit, it eases back a little.
                    Program.RunUntil(() => false, 30);
                    Assert.InRange(camera.orthographicSize, touch.MinZoom, size * 0.9f);
                    Assert.Equal(far * size / camera.orthographicSize, apart(), 1);

                    // A small pinch over the drill grounds (each finger moving 20 pixels) zooms the city out and opens no menu and no window; a finger's tap there still opens the menu.
                    Func<int> windows = () => GKFrameManager.Instance.GKFrame.GetComponentsInChildren<GKWindow>().Length;
                    size = camera.orthographicSize;
                    int open = windows();
                    StartedGame.Pinch(240, 200, StartedGame.OnScreen(camera, () => drillgrounds.transform.TransformPoint(drillgrounds.center - new Vector3(0, 0, drillgrounds.size.z / 3))) + new Vector2(120, 0));
                    Program.RunUntil(() => false, 10);
                    Assert.True(camera.orthographicSize > size, "the pinch did not zoom");
                    Assert.False(menu.Visible);
                    Assert.Equal(open, windows());
                    StartedGame.TapCity(drillgrounds);
                    Assert.True(Program.RunUntil(() => menu.Visible, 100), "the menu did not open");
                }
                finally
                {
                    Program.Stop();
                }
            }
        }

        [Fact]
        public void ACityWithLockedAreasShowsItsBuildingsAndTheFlagsOfTheAreasItsCastleCanOpen()
        {
            // The castle at level 3, which can open area 4 (from level 2) but not 5 (from level 5); areas 4 and 5
            // locked, 6 open with barracks on its first slot.
            var reply = new List<ApiBuildingVO> {
                new ApiBuildingVO { building_id = 1, type_id = 1, level = 3, slot = 0 },
                new ApiBuildingVO { building_id = 2, type_id = 2, level = 1, slot = 1 },
                new ApiBuildingVO { building_id = 3, type_id = 5, level = 1, slot = 125 } };
            using (var server = new GameServer())
            {
                try
                {
                    server.Replies[NetAPI.SendAPI.INIT_CITY_INFO] = body => JsonUtil.ToJson(new ReceiveInitCityVO { city_id = 1001, name = "city1001", level = 1,
                        states = new List<int>(), filtered_states = new List<int>(),
                        lock_slot = new Dictionary<string, int> { { "1", 1 }, { "2", 1 }, { "3", 1 }, { "4", 0 }, { "5", 0 }, { "6", 1 } } });
                    City city = Start(server, reply);
                    Assert.Equal(3, CityProxy.Instance.City.getCastleBuilding().level);
                    Assert.Equal(new[] { true, false, false }, city.unlockFlags.Select(f => f.gameObject.activeSelf));
                    Assert.Equal(new[] { true, true, false }, city.blockAreas.Select(a => a.gameObject.activeSelf));
                    Assert.True(city.blockAreas[0].effect.activeSelf);
                    Assert.DoesNotContain(city.Slots, s => s.Id >= 115 && s.Id < 125);

                    // The flag of area 4 tapped: the code asks first, then asks the server to open it.
                    city.unlockFlags[0].gameObject.SendMessage("OnClick");
                    GKWindow confirm = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.ALERT);
                    Assert.Equal(SELSAVIO.I18N.I18n.T("confirm.notice.unlock.slots"), confirm.content.GetComponentInChildren<GKAlert>().lblContent.text);
                    confirm.content.GetComponentInChildren<GKAlert>().btnOk.gameObject.SendMessage("OnClick");
                    Assert.True(Program.RunUntil(() => { lock (server.Received) return server.Received.Contains("game:13085"); }, 100), "the area was not asked for");
                }
                finally
                {
                    Program.Stop();
                }
            }
        }
    }
}
