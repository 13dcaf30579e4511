using System.Collections.Generic;
using System.Linq;
using GKServer;
using UnityEngine;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// The city's jobs through their windows in the started main scene: a tap on a slot or a
    /// building's menu opens the window, its content shows the proxy's data, its buttons send the
    /// request through NetProxy and the reply shows in the city.
    /// </summary>
    public class CityJobTests : IClassFixture<StartedGame>
    {
        private readonly StartedGame game;

        public CityJobTests(StartedGame game)
        {
            this.game = game;
        }

        private static City City
        {
            get { return MainGame.Instance.city; }
        }

        private static GKWindow Window(string id)
        {
            return GKFrameManager.Instance.GKFrame.getOpenWindow(id);
        }

        private int Sent(int cmd)
        {
            lock (game.Server.Received) return game.Server.Received.Count(r => r == "game:" + cmd);
        }

        private static void Click(Component button)
        {
            button.gameObject.SendMessage("OnClick");
            EngineLoop.RunFrame();
        }

        /// <summary>A tap on what stands on the slot (EasyTouch's touch up on its collider).</summary>
        private void Tap(int slotId)
        {
            Slot slot = City.Slots.Find(s => s.Id == slotId);
            EasyTouch.RaiseTouchUp(new Gesture { pickedObject = slot.Building.GetComponentInChildren<BoxCollider>().gameObject });
        }

        private T Open<T>(string windowId, int slotId) where T : GKContent
        {
            game.Pump(() => City.buildings.FindBuilding(0) != null);
            Tap(slotId);
            game.Pump(() => Window(windowId) != null);
            return Window(windowId).content.GetComponentInChildren<T>();
        }

        [Fact]
        public void BuildOnAnEmptySlotShowsItsCostsAndTheConstructionInTheCity()
        {
            PlayerProxy.Instance.SeedResource(new ApiResourceVO { food = 1000, wood = 1000 });
            game.Answer(NetAPI.SendAPI.BUILDING_CONSTRUCT, body => new ReceiveBuildingConstructVO {
                building = new ApiBuildingVO { building_id = 20, type_id = 16, level = 0, slot = 100 },
                job = new ApiJobVO { id = 500, type = (int)WorkerType.BUILDING, status = (int)WorkerStatus.BUSY,
                    start_time = Settings.ServerTime, end_time = Settings.ServerTime + 60,
                    content = new Dictionary<string, object> { { "b_id", 20 }, { "b_type", 16 }, { "to_level", 1 }, { "slot", 100 } } },
                player_resource = new ApiResourceVO { food = 900, wood = 1000 } });

            BuildList list = Open<BuildList>(WindowID.CREATE_BUILDING, 100);
            BuildListItem farm = list.GetComponentsInChildren<BuildListItem>().Single(i => i._BuildingVO.type_id == 16);
            Click(farm.group.GetComponentsInChildren<UIButton>().Last());

            BuildDetail detail = Window(WindowID.CREATE_BUILDING).content.GetComponentInChildren<BuildDetail>();
            Assert.True(detail.gameObject.activeSelf);
            BuildCost cost = detail.GetComponentInChildren<BuildCost>();
            Assert.Equal("100", cost.lblFood.text);
            Assert.Equal("00:01:00", detail.lblBuildTime.text);
            Click(detail.btnBuild);

            game.Pump(() => CityProxy.Instance.City.FindBuildingBySlot(100) != null);
            Assert.Null(Window(WindowID.CREATE_BUILDING));
            Assert.Equal(900, PlayerProxy.Instance.playerVO.food);
            game.Pump(() => City.cityUI.GetComponentInChildren<CityWorkerBar>() != null);
            Assert.Equal(16, City.buildings.FindBuilding(100).type_id);
        }

        [Fact]
        public void TooFewResourcesToBuildShowsTheMessageAndSendsNothing()
        {
            PlayerProxy.Instance.SeedResource(new ApiResourceVO());
            int sent = Sent(NetAPI.SendAPI.BUILDING_CONSTRUCT);

            BuildList list = Open<BuildList>(WindowID.CREATE_BUILDING, 101);
            Click(list.GetComponentsInChildren<BuildListItem>().Single(i => i._BuildingVO.type_id == 16).group.GetComponentsInChildren<UIButton>().Last());
            BuildDetail detail = Window(WindowID.CREATE_BUILDING).content.GetComponentInChildren<BuildDetail>();
            Click(detail.btnBuild);

            // The quick way to get the food opens (the toaster waits for the end of the tutorial).
            ResQuickGetListView quickGet = MainGame.Instance.chrome.floating.resQuickGet;
            Assert.True(quickGet.gameObject.activeSelf);
            quickGet.Hide();
            EngineLoop.RunFrame();
            Assert.Equal(sent, Sent(NetAPI.SendAPI.BUILDING_CONSTRUCT));
            GKFrameManager.Instance.Hide(WindowID.CREATE_BUILDING);
        }
    }
}
