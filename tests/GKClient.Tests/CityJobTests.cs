/*
 * Drives the started main scene through the city's job windows, acting as a player would and
 * checking both sides of each exchange. Each fact follows the same steps. It seeds the proxies
 * with server-shaped records and registers a canned reply for a command with game.Answer. It opens
 * a window by tapping a slot, a building's circle menu or the chrome, and presses buttons with
 * Click. Then it pumps until the reply's effect reaches the proxies and the city. All facts of the
 * class share one StartedGame, so the city and proxies carry over between them. That is why most
 * facts seed the workers, resources and buildings they rely on, and many hide their window at the
 * end. Sent counts logged requests before and after an action, which proves a refused action sent
 * nothing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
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
        /// <summary>
        /// The fixture xUnit shares across the class: Answer registers a reply builder per command,
        /// Pump takes the condition the next steps depend on, Server.Received logs what the client
        /// sent and Server.Push delivers an unrequested update.
        /// </summary>
        private readonly StartedGame game;

        /// <summary>
        /// xUnit passes in the single StartedGame created for this class.
        /// </summary>
        public CityJobTests(StartedGame game)
        {
            this.game = game;
        }

        /// <summary>
        /// Read through MainGame.Instance on every use, so it always follows the current city view
        /// rather than a copy taken at construction.
        /// </summary>
        private static City City
        {
            get { return MainGame.Instance.city; }
        }

        /// <summary>
        /// Asserts use Assert.Null on this result to prove a window has closed, and read .content
        /// from it once it is open.
        /// </summary>
        private static GKWindow Window(string id)
        {
            return GKFrameManager.Instance.GKFrame.getOpenWindow(id);
        }

        /// <summary>
        /// Each logged request is the string "game:" followed by the command number. The lock takes
        /// the list's own monitor while counting. Facts compare a count taken before an action with
        /// one taken after, so requests from earlier facts on the shared server cancel out. For
        /// example, 2 before and 2 after means the action sent nothing.
        /// </summary>
        private int Sent(int cmd)
        {
            lock (game.Server.Received) return game.Server.Received.Count(r => r == "game:" + cmd);
        }

        private static void Click(Component button)
        {
            // SendMessage calls OnClick on every component of the button's object that has one.
            // The single engine frame after it lets the handler's changes land before the caller
            // asserts.
            button.gameObject.SendMessage("OnClick");
            EngineLoop.RunFrame();
        }

        /// <summary>The builder idle again, as the server's update at the end of its job leaves it.</summary>
        private static void FreeBuilder()
        {
            // Replaces whatever job the worker with the Builder id holds with an idle building
            // job. Build and upgrade flows then find the builder free even after an earlier fact
            // left it busy.
            CityProxy.Instance.SeedWorker(new ApiJobVO { id = Builder, type = (int)WorkerType.BUILDING, status = (int)WorkerStatus.IDLE });
        }

        /// <summary>
        /// The one builder id that every building reply uses. Replies must carry this id so the
        /// proxy applies them to the worker seeded by FreeBuilder.
        /// </summary>
        private const long Builder = 500;

        /// <summary>The first field area outside the walls opened as its lock flag opens it.</summary>
        private void OpenFields()
        {
            // Slot 100 already present means the area is open. The early return makes the method
            // safe to call from any fact in any order.
            if (City.Slots.Any(s => s.Id == 100)) return;
            // The proxy's own city id and name go into the reply, so the answer describes the city
            // the client holds.
            CityVO city = CityProxy.Instance.City;
            // Registered before UnLockSlots so the request it triggers finds a reply. The reply's
            // lock_slot maps key "1" to 1, and its state lists are empty rather than null.
            game.Answer(13085, body => new ApiResourceHelpCheck { city = new ReceiveInitCityVO { city_id = city.id, name = city.name, level = 1,
                states = new List<int>(), filtered_states = new List<int>(), lock_slot = new Dictionary<string, int> { { "1", 1 } } } });
            // Starting the unlock raises an alert first; the OK on the next line confirms it, and
            // only then is the area requested.
            City.UnLockSlots(1);
            Click(Window(WindowID.ALERT).content.GetComponentInChildren<GKAlert>().btnOk);
            // Done only once slot 100 exists and is ground, that is, an empty field slot ready for
            // the build list.
            game.Pump(() => City.Slots.Any(s => s.Id == 100 && s.isGround));
        }

        /// <summary>
        /// Used for empty slots, whose tap goes straight to a window. It opens the field area first
        /// because slots 100 and above lie there. It then waits for the building on slot 0, the
        /// castle, as a sign the city's buildings are placed, taps the slot and returns the first T
        /// inside the window.
        /// </summary>
        private T Open<T>(string windowId, int slotId) where T : GKContent
        {
            OpenFields();
            game.Pump(() => City.buildings.FindBuilding(0) != null);
            StartedGame.TapCity(City.buildings.FindBuilding(slotId));
            game.Pump(() => Window(windowId) != null);
            return Window(windowId).content.GetComponentInChildren<T>();
        }

        /// <summary>A tap on the building of the slot, then on its menu's item of the given icon.</summary>
        private void Menu(int slotId, string ico)
        {
            // Pumps until the slot's building exists, since seeding a building may place it only
            // on a later frame.
            game.Pump(() => City.buildings.FindBuilding(slotId) != null);
            // The same MenuList object serves every building, so its Visible flag and content
            // state are the test for an open menu.
            MenuList menu = MainGame.Instance.currentMenuList;
            // A tap on a building whose menu still stands (an earlier tap's) closes it: tapped again.
            int tap = 0;
            do
            {
                StartedGame.TapCity(City.buildings.FindBuilding(slotId));
                // A short bounded run after each tap gives the menu time to appear before the loop
                // decides whether to tap again.
                GKClient.Host.Program.RunUntil(() => menu.Visible && menu.content.activeSelf, 100);
            } while (++tap < 3 && !(menu.Visible && menu.content.activeSelf));
            game.Pump(() => menu.Visible && menu.content.activeSelf);
            // Single throws when no item, or more than one, has the sprite name, so the icon name
            // must pick out exactly one menu entry.
            menu.GetComponentsInChildren<MenuListItem>().Single(i => i.ico.spriteName == ico).SendMessage("OnClick");
        }

        /// <summary>
        /// Unlike Open, this opens nothing itself; the caller has already clicked whatever brings
        /// the window up.
        /// </summary>
        private T Content<T>(string windowId) where T : GKContent
        {
            game.Pump(() => Window(windowId) != null);
            return Window(windowId).content.GetComponentInChildren<T>();
        }

        /// <summary>
        /// Constructs a farm on empty field slot 100. The detail window shows its cost, effects and
        /// time, and the reply's building, food and busy builder appear in the proxies and the
        /// city.
        /// </summary>
        [Fact]
        public void BuildOnAnEmptySlotShowsItsCostsAndTheConstructionInTheCity()
        {
            // Builder free and 1000 food and wood, more than the farm's 100-food cost asserted
            // below.
            FreeBuilder();
            PlayerProxy.Instance.SeedResource(new ApiResourceVO { food = 1000, wood = 1000 });
            // The reply puts building 20 of type 16 at level 0 on slot 100 and makes the builder
            // busy for 60 seconds towards level 1. It also drops food from 1000 to 900, the values
            // checked after the click.
            game.Answer(NetAPI.SendAPI.BUILDING_CONSTRUCT, body => new ReceiveBuildingConstructVO {
                building = new ApiBuildingVO { building_id = 20, type_id = 16, level = 0, slot = 100 },
                job = new ApiJobVO { id = Builder, type = (int)WorkerType.BUILDING, status = (int)WorkerStatus.BUSY,
                    start_time = Settings.ServerTime, end_time = Settings.ServerTime + 60,
                    content = new Dictionary<string, object> { { "b_id", 20 }, { "b_type", 16 }, { "to_level", 1 }, { "slot", 100 } } },
                player_resource = new ApiResourceVO { food = 900, wood = 1000 } });

            // Slot 100 is empty, so its tap opens the build list rather than a menu.
            BuildList list = Open<BuildList>(WindowID.CREATE_BUILDING, 100);
            // The medical tent's detail first, which has no effect bars, and back to the list.
            Click(list.GetComponentsInChildren<BuildListItem>().Single(i => i._BuildingVO.type_id == 22).group.GetComponentsInChildren<UIButton>().Last());
            Click(Window(WindowID.CREATE_BUILDING).head.backButton);
            // Items are found by their building record's type_id; Single fails unless exactly one
            // farm entry is listed.
            BuildListItem farm = list.GetComponentsInChildren<BuildListItem>().Single(i => i._BuildingVO.type_id == 16);
            Click(farm.group.GetComponentsInChildren<UIButton>().Last());

            // Going to the detail keeps the same window; only its content switches to BuildDetail.
            BuildDetail detail = Window(WindowID.CREATE_BUILDING).content.GetComponentInChildren<BuildDetail>();
            Assert.True(detail.gameObject.activeSelf);
            // The farm's two effects (food income and capacity) each show their bar.
            Assert.Equal(2, detail.effect.GetComponentsInChildren<ExtProgressbar>().Length);
            BuildCost cost = detail.GetComponentInChildren<BuildCost>();
            Assert.Equal("100", cost.lblFood.text);
            // The build time is shown as hours, minutes and seconds.
            Assert.Equal("00:01:00", detail.lblBuildTime.text);
            Click(detail.btnBuild);

            // The proxy holds a building on slot 100 only once the construct reply has been
            // applied.
            game.Pump(() => CityProxy.Instance.City.FindBuildingBySlot(100) != null);
            Assert.Null(Window(WindowID.CREATE_BUILDING));
            // 900 is the reply's player_resource.food; the local 1000 is overwritten, not reduced
            // by the shown cost.
            Assert.Equal(900, PlayerProxy.Instance.playerVO.food);
            // The busy builder's job puts a worker bar into the city UI.
            game.Pump(() => City.cityUI.GetComponentInChildren<CityWorkerBar>() != null);
            // The city view's building on slot 100 takes the reply's type 16.
            Assert.Equal(16, City.buildings.FindBuilding(100).type_id);
        }

        /// <summary>
        /// With no resources, Build on the farm opens the quick way to get the missing food and
        /// sends no construct request.
        /// </summary>
        [Fact]
        public void TooFewResourcesToBuildShowsTheMessageAndSendsNothing()
        {
            FreeBuilder();
            // An empty resource record replaces the earlier amounts, so the farm's food cost is no
            // longer covered.
            PlayerProxy.Instance.SeedResource(new ApiResourceVO());
            // Taken before the window opens; the later equality shows that nothing was sent in
            // between.
            int sent = Sent(NetAPI.SendAPI.BUILDING_CONSTRUCT);

            // Slot 101 instead of 100, which the construct fact's reply may already have filled on
            // the shared fixture.
            BuildList list = Open<BuildList>(WindowID.CREATE_BUILDING, 101);
            Click(list.GetComponentsInChildren<BuildListItem>().Single(i => i._BuildingVO.type_id == 16).group.GetComponentsInChildren<UIButton>().Last());
            BuildDetail detail = Window(WindowID.CREATE_BUILDING).content.GetComponentInChildren<BuildDetail>();
            Click(detail.btnBuild);

            // The quick way to get the food opens (the toaster waits for the end of the tutorial).
            ResQuickGetListView quickGet = MainGame.Instance.chrome.floating.resQuickGet;
            // FODDER is the tab the quick-get view is expected to show for the farm's food
            // shortage.
            Assert.Equal(ItemTypeConstants.FODDER, quickGet.tab);
            // An extra frame, so a request deferred to the next frame would still be counted by
            // the check below.
            EngineLoop.RunFrame();
            Assert.Equal(sent, Sent(NetAPI.SendAPI.BUILDING_CONSTRUCT));
            // The build window stays open after a refused build, so it is hidden here for the
            // facts that follow.
            GKFrameManager.Instance.Hide(WindowID.CREATE_BUILDING);
        }
    
        /// <summary>
        /// Upgrade from the castle's menu sends the next level and the reply starts the work. A
        /// second upgrade while the builder is busy goes through the quick shop's free button with
        /// no gold paid.
        /// </summary>
        [Fact]
        public void UpgradeFromTheMenuSendsTheNextLevelAndTheReplyStartsTheWork()
        {
            FreeBuilder();
            PlayerProxy.Instance.SeedResource(new ApiResourceVO { food = 1000 });
            // Captured from the request body inside the reply builder, so the test can assert what
            // the client asked for.
            int toLevel = 0;
            game.Answer(NetAPI.SendAPI.BUILDING_CONSTRUCT, body => {
                toLevel = body.GetProperty("to_level").GetInt32();
                // The reply reports building 1 on slot 0 at level 1 and a job towards level 2. The
                // request's to_level is expected to be 2 as well, one above level 1.
                return new ReceiveBuildingConstructVO { building = new ApiBuildingVO { building_id = 1, type_id = 1, level = 1, slot = 0 },
                    job = new ApiJobVO { id = Builder, type = (int)WorkerType.BUILDING, sub_type = 2, status = (int)WorkerStatus.BUSY,
                        start_time = Settings.ServerTime, end_time = Settings.ServerTime + 120,
                        content = new Dictionary<string, object> { { "b_id", 1 }, { "b_type", 1 }, { "to_level", 2 }, { "slot", 0 } } },
                    player_resource = new ApiResourceVO { food = 800 } };
            });

            // Slot 0 holds the castle, which stands in the city from the start.
            Menu(0, "ico_upgrade");
            BuildDetail detail = Content<BuildDetail>(WindowID.UPGRADE_BUILDING);
            // The upgrade's food cost, 200, is shown in the detail's cost block.
            Assert.Equal("200", detail.GetComponentInChildren<BuildCost>().lblFood.text);
            Click(detail.btnBuild);

            // The proxy ties a worker to the slot-0 building only after the reply's busy job has
            // been applied.
            game.Pump(() => CityProxy.Instance.GetWorkerByBuilding(CityProxy.Instance.City.FindBuildingBySlot(0)) != null);
            Assert.Equal(2, toLevel);
            // Food comes from the reply: 800.
            Assert.Equal(800, PlayerProxy.Instance.playerVO.food);
            Assert.Null(Window(WindowID.UPGRADE_BUILDING));

            // Another upgrade while the builder works: the quick shop shows the builder's time left, free under the free time, and its free button sends the upgrade.
            PlayerProxy.Instance.SeedResource(new ApiResourceVO { food = 800, gold = 1000 });
            // Default until the reply builder runs; reading it before then would throw.
            JsonElement paid = default(JsonElement);
            game.Answer(13011, body => {
                // Clone detaches the element from the request's JsonDocument, so it stays readable
                // after the reply builder returns.
                paid = body.GetProperty("resource").Clone();
                // Gold in the reply is 1000 minus the gold the request paid. With the expected 0
                // paid, gold stays 1000 and food goes to 600.
                return new ReceiveBuildingConstructVO { building = new ApiBuildingVO { building_id = 32, type_id = 16, level = 1, slot = 104 },
                    player_resource = new ApiResourceVO { food = 600, gold = 1000 - paid.GetProperty("gold").GetInt32() } };
            });
            // Slot 104 is in the field area, which has to be open before a farm can be seeded
            // there.
            OpenFields();
            // A level-1 farm seeded directly, so its menu can be opened without a build.
            CityProxy.Instance.SeedBuilding(new ApiBuildingVO { building_id = 32, type_id = 16, level = 1, slot = 104 });
            Menu(104, "ico_upgrade");
            // The builder is still busy with the castle job, so Build opens the quick shop instead
            // of sending.
            Click(Content<BuildDetail>(WindowID.UPGRADE_BUILDING).btnBuild);
            QuickShop shop = QuickWindow.instance.content.GetComponentInChildren<QuickShop>();
            // The shop shows the builder's remaining time and no food panel, and offers the free
            // button because the remaining time is under the free limit.
            Assert.True(shop.time.activeSelf);
            Assert.False(shop.food.activeSelf);
            Assert.True(shop.btnFree.activeSelf);
            // A Transform is a Component, so the button's transform serves as Click's target.
            Click(shop.btnFree.transform);
            // Food reaches 600 only when the reply to command 13011 has been applied.
            game.Pump(() => PlayerProxy.Instance.playerVO.food == 600);
            // The resource object sent with the request holds zero gold, since the free button
            // pays nothing.
            Assert.Equal(0, paid.GetProperty("gold").GetInt32());
            Assert.Null(Window(WindowID.UPGRADE_BUILDING));
            // The builder is left busy by the castle job; idling it keeps later building facts
            // from finding it occupied.
            FreeBuilder();
        }

        /// <summary>
        /// A level-2 farm's info shows its level and the 21-row levels table, and demolishing it
        /// asks first. The builder's bar and free mark appear over the slot, and the server's
        /// end-of-job push removes the farm and leaves ground. A military tent on the same slot
        /// then shows its training speed.
        /// </summary>
        [Fact]
        public void InfoShowsTheLevelsTableAndDemolishingAResourceBuildingAsksThenSendsItAndItsEndLeavesGround()
        {
            FreeBuilder();
            OpenFields();
            // A farm that the server's updates brought to level 2.
            CityProxy.Instance.SeedBuilding(new ApiBuildingVO { building_id = 30, type_id = 16, level = 1, slot = 102 });
            // Two seeds, level 1 then 2, so the proxy receives a level change on an existing
            // building id rather than a building already at level 2.
            CityProxy.Instance.SeedBuilding(new ApiBuildingVO { building_id = 30, type_id = 16, level = 2, slot = 102 });
            long demolished = 0;
            // The demolish reply makes the builder busy for 30 seconds with sub_type 3 and
            // to_level 0 for building 30 on slot 102.
            game.Answer(NetAPI.SendAPI.BUILDING_DESTRUCT, body => {
                demolished = body.GetProperty("building_id").GetInt64();
                return new ReceiveBuildingConstructVO { job = new ApiJobVO { id = Builder, type = (int)WorkerType.BUILDING, sub_type = 3, status = (int)WorkerStatus.BUSY,
                    start_time = Settings.ServerTime, end_time = Settings.ServerTime + 30,
                    content = new Dictionary<string, object> { { "b_id", 30 }, { "b_type", 16 }, { "to_level", 0 }, { "slot", 102 } } } };
            });

            Menu(102, "ico_building_info");
            BuildInfo info = Content<BuildInfo>(WindowID.BUILDING_INFO);
            // Shows the current and maximum levels as 2 of 21.
            Assert.Equal("2/21", info.lblLevel.text);
            // The destroy button is present for this farm, a resource building.
            Assert.True(info.btnDestory.gameObject.activeSelf);
            info.GetComponentsInChildren<UIButton>().Single(b => b.name == "btnInfo").SendMessage("OnClick");
            BuildInfoDetails details = Window(WindowID.BUILDING_INFO).content.GetComponentInChildren<BuildInfoDetails>();
            // One row per level, 21, the same maximum that the level label shows.
            Assert.Equal(21, details.listView.ItemList.Count);

            // Back returns to the info page whose destroy button is clicked next; the frame after
            // it lets the page come back.
            Window(WindowID.BUILDING_INFO).head.backButton.SendMessage("OnClick");
            EngineLoop.RunFrame();
            // Destroy only raises the confirming alert; the request goes when OK is clicked.
            Click(info.btnDestory);
            GKAlert alert = Window(WindowID.ALERT).content.GetComponentInChildren<GKAlert>();
            Click(alert.btnOk);
            // The job's worker bar over the farm (InCityUI puts it 1.66 below the slot) and its free mark.
            Vector3 under = City.cityUI.transform.InverseTransformPoint(City.Slots.Single(s => s.Id == 102).transform.position) - new Vector3(0, 1.66f, 0);
            // A local function so the same check can be pumped on now and asserted false after the
            // push; a 0.01 distance allows for float rounding.
            bool Bar() => City.cityUI.GetComponentsInChildren<CityWorkerBar>().Any(b => Vector3.Distance(b.transform.localPosition, under) < 0.01f);
            // A flag only counts when its worker is the builder, so flags for other jobs are
            // ignored.
            bool Marks() => City.cityUI.GetComponentsInChildren<CollectionFlag>().Any(f => f.worker != null && f.worker.id == Builder);
            // All three are needed at once: the request carried building 30, and both the bar and
            // the mark stand.
            game.Pump(() => demolished == 30 && Bar() && Marks());
            // The info window closes once the demolish reply is applied.
            Assert.Null(Window(WindowID.BUILDING_INFO));

            // The server's push of its end: the builder idle with the job's content, the farm removed;
            // the bar and the marks go, the builder is idled and the slot is ground.
            game.Server.Push(0, new ServerResponseVO { job = new ApiJobVO { id = Builder, type = (int)WorkerType.BUILDING, sub_type = 3, status = (int)WorkerStatus.IDLE,
                    content = new Dictionary<string, object> { { "b_id", 30 }, { "b_type", 16 }, { "to_level", 0 }, { "slot", 102 } } },
                building = new ApiBuildingVO { building_id = 30, type_id = 16, level = 2, slot = 102, status = -1 } });
            // The builder's buildingWorker is cleared only after the pushed idle job has been
            // applied, so the checks below run after the push has taken effect.
            game.Pump(() => CityProxy.Instance.City.FindWorker(Builder).buildingWorker == null);
            Assert.False(Bar() || Marks());
            // The demolished slot turns back into ground.
            Assert.True(City.Slots.Single(s => s.Id == 102).isGround);
            // The pushed building's status of -1 removes it from the proxy's city.
            Assert.Null(CityProxy.Instance.City.FindBuildingBySlot(102));

            // A military tent built there: its info shows its own training speed.
            CityProxy.Instance.SeedBuilding(new ApiBuildingVO { building_id = 33, type_id = 20, level = 1, slot = 102 });
            // Type 20 seeded on slot 102 right after the push, so the info read next is that
            // tent's.
            Menu(102, "ico_building_info");
            // The third title in the effect template is expected to end with ": 5%".
            Assert.EndsWith(": 5%", Content<BuildInfo>(WindowID.BUILDING_INFO).effect.template0Titles[2].text);
            Click(Window(WindowID.BUILDING_INFO).head.closeButton);
            // Seeding the same building with status -1, as the demolish push did, takes the tent
            // off slot 102 again.
            CityProxy.Instance.SeedBuilding(new ApiBuildingVO { building_id = 33, type_id = 20, level = 1, slot = 102, status = -1 });
        }
    
        /// <summary>
        /// The speed-up window closes on a tap of its mask and reopens. With no gold, instant
        /// finish sends nothing. With gold, it sends the shown price as gems and the reply finishes
        /// the upgrade.
        /// </summary>
        [Fact]
        public void ConstructionSpedUpWithGoldFinishesAndTooLittleGoldSendsNothing()
        {
            // The builder is busy for an hour upgrading building 3, type 13, on slot 3 to level 2.
            CityProxy.Instance.SeedWorker(new ApiJobVO { id = Builder, type = (int)WorkerType.BUILDING, sub_type = 2, status = (int)WorkerStatus.BUSY,
                start_time = Settings.ServerTime, end_time = Settings.ServerTime + 3600,
                content = new Dictionary<string, object> { { "b_id", 3 }, { "b_type", 13 }, { "to_level", 2 }, { "slot", 3 } } });
            int gems = 0;
            // The reply idles the builder, sets building 3 to level 2 and leaves 1 gold; the
            // request's gems field is captured for comparison with the label.
            game.Answer(13051, body => {
                gems = body.GetProperty("gems").GetInt32();
                return new ReceiveInstantJobVO { job = new ApiJobVO { id = Builder, type = (int)WorkerType.BUILDING, status = (int)WorkerStatus.IDLE },
                    building = new ApiBuildingVO { building_id = 3, type_id = 13, level = 2, slot = 3 }, player_resource = new ApiResourceVO { gold = 1 } };
            });

            // No gold at first, so the first instant finish has to be refused.
            PlayerProxy.Instance.SeedResource(new ApiResourceVO());
            // The speed-up window closed by a tap beside it (the quick window's mask), then opened again.
            Menu(3, "ico_speedup");
            Click(QuickWindow.instance.mask.transform);
            // No SpeedupItemWindow remains under the quick window after the mask tap.
            Assert.Null(QuickWindow.instance.GetComponentInChildren<SpeedupItemWindow>());
            Menu(3, "ico_speedup");
            SpeedupItemWindow speedup = QuickWindow.instance.GetComponentInChildren<SpeedupItemWindow>();
            // Instant finish stays shown without gold; the refusal happens on click.
            Assert.True(speedup.instantFinish.gameObject.activeSelf);
            int sent = Sent(13051);
            Click(speedup.instantFinish);
            // An unchanged count shows the click without gold sent nothing.
            Assert.Equal(sent, Sent(13051));

            PlayerProxy.Instance.SeedResource(new ApiResourceVO { gold = 1000 });
            Menu(3, "ico_speedup");
            speedup = QuickWindow.instance.GetComponentInChildren<SpeedupItemWindow>();
            // The label is read before the click, since the window may change or close once the
            // reply lands.
            string price = speedup.instantFinishGold.text;
            Click(speedup.instantFinish);
            // Level 2 on slot 3 comes only from the reply's building record.
            game.Pump(() => CityProxy.Instance.City.FindBuildingBySlot(3).level == 2);
            // The gems in the request equal the price the window showed, compared as text.
            Assert.Equal(price, gems.ToString());
            Assert.False(CityProxy.Instance.City.FindWorker(Builder).isBusy);
            // Gold is the reply's 1, not 1000 minus the price.
            Assert.Equal(1, PlayerProxy.Instance.playerVO.gold);
        }
    
        /// <summary>
        /// The barracks' troop list and info pages show the counts and stats. With no resources,
        /// Train opens the wood quick-get and sends nothing. With them, the chosen kind and count
        /// are sent, and the reply makes the trainer busy.
        /// </summary>
        [Fact]
        public void TrainingInTheBarracksSendsTheChosenTroopsAndTooFewResourcesSendNothing()
        {
            // A barracks just raised to level 2 on slot 4, the troops the server counts and its idle trainer.
            CityProxy.Instance.SeedBuilding(new ApiBuildingVO { building_id = 40, type_id = 5, level = 0, slot = 4 });
            // Level 0 then 2, so the proxy sees the barracks rise to level 2.
            CityProxy.Instance.SeedBuilding(new ApiBuildingVO { building_id = 40, type_id = 5, level = 2, slot = 4 });
            // Kind 101 with 5 troops and 102 with 0; the list's rows are expected in this order.
            CityProxy.Instance.SeedTroops(new Dictionary<string, int> { { "101", 5 }, { "102", 0 } });
            // Trainer 600 is idle, so the barracks offers training instead of a busy bar.
            CityProxy.Instance.SeedWorker(new ApiJobVO { id = 600, type = (int)WorkerType.BARRACKS, status = (int)WorkerStatus.IDLE });
            PlayerProxy.Instance.SeedResource(new ApiResourceVO { food = 1000, wood = 1000 });
            int troop = 0, count = 0;
            // The reply copies the requested kind and count into the job's content, so the busy
            // job describes exactly what was sent.
            game.Answer(NetAPI.SendAPI.TROOP_TRAIN, body => {
                troop = body.GetProperty("troop_type").GetInt32();
                count = body.GetProperty("troop_count").GetInt32();
                return new ReceiveTrainVO { player_resource = new ApiResourceVO { food = 900, wood = 900 },
                    job = new ApiJobVO { id = 600, type = (int)WorkerType.BARRACKS, status = (int)WorkerStatus.BUSY, start_time = Settings.ServerTime, end_time = Settings.ServerTime + 50,
                        content = new Dictionary<string, object> { { "t_type", troop }, { "t_count", count } } } };
            });

            Menu(4, "ico_train");
            TroopList list = Content<TroopList>(WindowID.TRAIN_TROOPS);
            TroopListItem[] items = list.GetComponentsInChildren<TroopListItem>();
            // Counts as text, one per row: "5" for 101, "0" for 102.
            Assert.Equal(new[] { "5", "0" }, items.Select(i => i.lblTroopCount.text));
            // The second row's info button opens the info page on that kind.
            items[1].GetComponentsInChildren<UIButton>().Single(b => b.name == "btnInfo").SendMessage("OnClick");
            TroopInfoPage info = Window(WindowID.TRAIN_TROOPS).content.GetComponentInChildren<TroopInfoPage>();
            // Attack 20 and hp 200 are the second kind's stats.
            Assert.Equal(new[] { "20", "200" }, new[] { info.txtAttack.text, info.txtHp.text });
            // The first page's dot shows the first kind's stats and name.
            Click(Window(WindowID.TRAIN_TROOPS).content.GetComponentInChildren<TroopInfo>().points[0]);
            Assert.Equal(new[] { "10", "100" }, new[] { info.txtAttack.text, info.txtHp.text });
            Assert.Equal(items[0].TroopVO.name, Window(WindowID.TRAIN_TROOPS).head.title);
            // Back is sent directly, and one frame follows before the list is used again.
            Window(WindowID.TRAIN_TROOPS).head.backButton.SendMessage("OnClick");
            EngineLoop.RunFrame();
            // The first kind chosen (the list opens on the best one it trains, the second): the panel
            // turns, shows the kind's train controls and turns back.
            Click(items[0].btnBuild);
            // The list's group turns with this tween when a kind is chosen.
            TweenRotation turn = list.group.GetComponent<TweenRotation>();
            // The turn counts as finished only when the tween has stopped and its direction is
            // Reverse, meaning the panel has turned back.
            game.Pump(() => !turn.enabled && turn.direction == AnimationOrTween.Direction.Reverse);
            int sent = Sent(NetAPI.SendAPI.TROOP_TRAIN);
            // Resources are emptied after the kind is chosen, so the typed count can't be paid
            // for.
            PlayerProxy.Instance.SeedResource(new ApiResourceVO());
            list.txtTroopNum.value = "5";
            // Submit applies the typed value; without it the field's text would not reach the
            // list.
            list.txtTroopNum.Submit();
            Click(list.btnTrain);
            // The wood tab opens on the quick-get view, the resource the list reports short first.
            Assert.Equal(ItemTypeConstants.WOOD, MainGame.Instance.chrome.floating.resQuickGet.tab);
            Assert.Equal(sent, Sent(NetAPI.SendAPI.TROOP_TRAIN));

            PlayerProxy.Instance.SeedResource(new ApiResourceVO { food = 1000, wood = 1000 });
            // Submitted again with the new resources, so the cost labels are worked out against
            // 1000 food and wood.
            list.txtTroopNum.Submit();
            // The food cost of 5 troops of the chosen kind.
            Assert.Equal("100", list.lblFood.text);
            Click(list.btnTrain);
            // Food 900 comes from the reply, so the request was sent and answered.
            game.Pump(() => PlayerProxy.Instance.playerVO.food == 900);
            // Kind 101 and count 5, the first row's kind and the typed count.
            Assert.Equal(new[] { 101, 5 }, new[] { troop, count });
            Assert.True(CityProxy.Instance.City.FindWorker(600).isBusy);
        }
    
        /// <summary>
        /// Healing in the hospital. A count of 0 raises the not-selected notice and sends nothing;
        /// half the wounded chosen on the row's slider are sent as cure_troops and make the healer
        /// busy.
        /// </summary>
        [Fact]
        public void HealingTheWoundedChosenOnTheirRowSendsThemAndNoneChosenShowsTheNotice()
        {
            // A hospital raised to level 2 on slot 5 (past the small tutorial a new one brings over the city), its idle healer.
            CityProxy.Instance.SeedBuilding(new ApiBuildingVO { building_id = 50, type_id = 15, level = 0, slot = 5 });
            CityProxy.Instance.SeedBuilding(new ApiBuildingVO { building_id = 50, type_id = 15, level = 2, slot = 5 });
            // Healer 700 idle, so the hospital offers healing.
            CityProxy.Instance.SeedWorker(new ApiJobVO { id = 700, type = (int)WorkerType.HOSPITAL, status = (int)WorkerStatus.IDLE });
            PlayerProxy.Instance.SeedResource(new ApiResourceVO { food = 1000, wood = 1000 });
            JsonElement cured = default(JsonElement);
            // cure_troops is cloned so the map of kinds to counts stays readable after the reply
            // builder returns.
            game.Answer(13071, body => {
                cured = body.GetProperty("cure_troops").Clone();
                return new ReceiveHealTroopVO { job = new ApiJobVO { id = 700, type = (int)WorkerType.HOSPITAL, status = (int)WorkerStatus.BUSY, start_time = Settings.ServerTime, end_time = Settings.ServerTime + 50 },
                    hold_troops = new Dictionary<string, int> { { "101", 2 } }, cure_troops = new Dictionary<string, int> { { "101", 2 } }, player_resource = new ApiResourceVO { food = 960, wood = 960 } };
            });

            CityProxy.Instance.SeedTroops(new Dictionary<string, int> { { "101", 5 } });
            // Four wounded of kind 101; the second argument is passed as null.
            HospitalProxy.Instance.SeedHospital(new Dictionary<string, int> { { "101", 4 } }, null);
            Menu(5, "ico_hospital_arabic");
            HospitalListView hospital = Content<HospitalListView>(WindowID.HOSPITALLISTVIEW_DIALOG);
            HospitalItem wounded = hospital.GetComponentInChildren<HospitalItem>();
            // The row's count starts at every wounded troop of the kind: 4.
            Assert.Equal("4", wounded.countInput.value);

            // None of them chosen: the notice, nothing sent.
            int sent = Sent(13071);
            // A count of 0 typed and submitted.
            wounded.countInput.value = "0";
            wounded.countInput.Submit();
            Click(hospital.btnHeal);
            // The alert's text is compared with the localized string for the key, not with a fixed
            // wording.
            Assert.Equal(SELSAVIO.I18N.I18n.T("alert.notice.not.select.troop"), Window(WindowID.ALERT).content.GetComponentInChildren<GKAlert>().lblContent.text);
            Assert.Equal(sent, Sent(13071));
            // The alert is hidden directly so the hospital window can be used again.
            GKFrameManager.Instance.Hide(WindowID.ALERT);

            // Half of them chosen on the row's slider.
            wounded.sliderTroopCountSelect.value = 0.5f;
            // Half of 4 wounded: the slider at 0.5 sets the count field to "2".
            Assert.Equal("2", wounded.countInput.value);
            Click(hospital.btnHeal);
            game.Pump(() => PlayerProxy.Instance.playerVO.food == 960);
            // Kind "101" carries 2 in the request's cure map.
            Assert.Equal(2, cured.GetProperty("101").GetInt32());
            Assert.True(CityProxy.Instance.City.FindWorker(700).isBusy);
        }
    
        /// <summary>
        /// The college's board starts a research from its military tree. Without wood, the wood
        /// quick-get opens and nothing is sent; with it, the reply makes the researcher busy and
        /// the reopened board shows the worker bar and the research's name.
        /// </summary>
        [Fact]
        public void ResearchFromTheCollegesBoardStartsAndShowsOnItsWorkerBar()
        {
            // A college just built on slot 6, its idle researcher; the college's tutorial, which a first college starts, done before.
            UnityEngine.PlayerPrefs.SetString(PlayerProxy.Instance.playerId + "_collegeFte", "1");
            CityProxy.Instance.SeedBuilding(new ApiBuildingVO { building_id = 60, type_id = 14, level = 0, slot = 6 });
            CityProxy.Instance.SeedBuilding(new ApiBuildingVO { building_id = 60, type_id = 14, level = 1, slot = 6 });
            // Researcher 800 idle, so the board opens without a worker group.
            CityProxy.Instance.SeedWorker(new ApiJobVO { id = 800, type = (int)WorkerType.RESEARCH, status = (int)WorkerStatus.IDLE });
            PlayerProxy.Instance.SeedResource(new ApiResourceVO());
            long tech = 0;
            // The reply makes the researcher busy on research 20101 towards level 1 and sets wood
            // to 900.
            game.Answer(13121, body => {
                tech = body.GetProperty("tech_id").GetInt64();
                return new ReceiveStudyResearchVO { player_resource = new ApiResourceVO { wood = 900 },
                    job = new ApiJobVO { id = 800, type = (int)WorkerType.RESEARCH, status = (int)WorkerStatus.BUSY, start_time = Settings.ServerTime, end_time = Settings.ServerTime + 200,
                        content = new Dictionary<string, object> { { "t_id", 20101 }, { "to_level", 1 } } } };
            });

            Menu(6, "ico_research");
            ResearchBoardView board = Content<ResearchBoardView>(WindowID.RESEARCHBOARDVIEW_DIALOG);
            // No worker group while the researcher is idle.
            Assert.False(board.workerGroup.activeSelf);
            board.GetComponentsInChildren<UIButton>().Single(b => b.name == "military").SendMessage("OnClick");
            GKWindow window = Window(WindowID.RESEARCHBOARDVIEW_DIALOG);
            // The first node under the military view is the one started below.
            ResearchNode node = window.content.GetComponentInChildren<ResearchMilitaryView>().GetComponentInChildren<ResearchNode>();
            // The node shows level 0 of 10.
            Assert.Equal("0/10", node.lblLevel.text);
            Click(node);
            ResearchInfoView info = window.content.GetComponentInChildren<ResearchInfoView>();
            // A wood cost of 100 is shown on the research info.
            Assert.Equal("100", info.GetComponentInChildren<BuildCost>().lblWood.text);

            // Too little wood: the quick get for it, nothing sent.
            int sent = Sent(13121);
            // The time container is the control that starts the research here.
            Click(info.timeContainer);
            Assert.Equal(ItemTypeConstants.WOOD, MainGame.Instance.chrome.floating.resQuickGet.tab);
            Assert.Equal(sent, Sent(13121));

            PlayerProxy.Instance.SeedResource(new ApiResourceVO { wood = 1000 });
            Click(info.timeContainer);
            // researchWorker is set only once the reply's busy job has been applied.
            game.Pump(() => CityProxy.Instance.City.FindWorker(800).researchWorker != null);
            // The first military node sends tech id 20101.
            Assert.Equal(20101, tech);
            // The board is hidden and a frame run, so the next menu tap opens a board built with
            // the busy researcher.
            GKFrameManager.Instance.Hide(WindowID.RESEARCHBOARDVIEW_DIALOG);
            EngineLoop.RunFrame();
            Menu(6, "ico_research");
            board = Content<ResearchBoardView>(WindowID.RESEARCHBOARDVIEW_DIALOG);
            // The worker group shows while the researcher is busy.
            Assert.True(board.workerGroup.activeSelf);
            // The board's description is the name the research proxy gives for id "20101".
            Assert.Equal(ResearchProxy.Instance.getResearchName("20101"), board.lblDesc.text);
        }
            /// <summary>
            /// A training job past its end puts a flag over the barracks. Tapping it sends the
            /// worker id, adds the reply's troops to the city's count and brings the troops onto
            /// the drill grounds.
            /// </summary>
            [Fact]
        public void TrainedTroopsAreCollectedFromTheBarracksFlag()
        {
            CityProxy.Instance.SeedBuilding(new ApiBuildingVO { building_id = 40, type_id = 5, level = 0, slot = 4 });
            // Barracks 40 on slot 4 at level 1, seeded through level 0 so the proxy sees a level
            // change.
            CityProxy.Instance.SeedBuilding(new ApiBuildingVO { building_id = 40, type_id = 5, level = 1, slot = 4 });
            CityProxy.Instance.SeedTroops(new Dictionary<string, int> { { "101", 5 } });
            long collected = 0;
            // The reply idles trainer 600 and sets kind 101 to 9 troops, the 5 held plus the job's
            // 4.
            game.Answer(13024, body => {
                collected = body.GetProperty("jw_id").GetInt64();
                return new ReceiveTrainCollectVO { job = new ApiJobVO { id = 600, type = (int)WorkerType.BARRACKS, status = (int)WorkerStatus.IDLE },
                    troops = new Dictionary<string, int> { { "101", 9 } } };
            });
            // The training the server started has reached its end: the flag shows over the barracks.
            CityProxy.Instance.SeedWorker(new ApiJobVO { id = 600, type = (int)WorkerType.BARRACKS, status = (int)WorkerStatus.BUSY,
                start_time = Settings.ServerTime - 50, end_time = Settings.ServerTime - 1,
                content = new Dictionary<string, object> { { "t_type", 101 }, { "t_count", 4 } } });
            // The flag is matched by its building record's id, 40, not by its position.
            game.Pump(() => City.cityUI.GetComponentsInChildren<CollectionFlag>().Any(f => f.buildVO != null && f.buildVO.id == 40));

            // A finger on the flag and lifted (the city's touch collects it once the tutorial is done).
            StartedGame.TapCity(City.cityUI.GetComponentsInChildren<CollectionFlag>().Single(f => f.buildVO != null && f.buildVO.id == 40));
            // Pumps until the reply has idled trainer 600.
            game.Pump(() => !CityProxy.Instance.City.FindWorker(600).isBusy);
            // The request's jw_id is the trainer's worker id.
            Assert.Equal(600, collected);
            // 9 is the reply's total for kind 101.
            Assert.Equal(9, CityProxy.Instance.getAllTroops()[101]);
            // No collection flag remains over the barracks on slot 4.
            Assert.False(City.cityUI.HaveCollectFlag(CityProxy.Instance.City.FindBuildingBySlot(4)));
            // The city's troops stand on the drill grounds, a figure a thousand, its trail hidden at its walk's end.
            DrillgroundsTroop[] figures = City.drillgroundsTroops.troops;
            // With 9 troops, the first figure shows and the second stays hidden; the first
            // figure's trail is off once its walk has ended.
            game.Pump(() => figures[0].gameObject.activeSelf && !figures[1].gameObject.activeSelf && !figures[0].transform.Find("trail").gameObject.activeSelf);
        }

        /// <summary>
        /// A finger dragged from the castle across the screen shows building names while it lasts,
        /// moves the camera and leaves no menu open.
        /// </summary>
        [Fact]
        public void AFingerDraggedAcrossTheCityMovesItAndShowsTheBuildingsNamesWhileItLastsButOpensNoMenu()
        {
            MenuList menu = MainGame.Instance.currentMenuList;
            // A menu left open by an earlier fact is hidden, so the final assert concerns only
            // this drag.
            if (menu.Visible) CircleMenuProxy.Instance.HideMenu();
            // The finger comes down on the castle, whose menu a tap would open, and goes 100 pixels across, the city moving towards its middle.
            BaseBuilding castle = City.buildings.FindBuilding(0);
            BoxCollider box = castle.GetComponentInChildren<BoxCollider>();
            Camera camera = City.cityCamera.GetComponent<Camera>();
            // The collider centre's screen point, taken through a function so it can be worked out
            // against the camera's current state.
            Vector2 from = StartedGame.OnScreen(camera, () => box.transform.TransformPoint(box.center));
            // The camera's position before the drag, compared with its position afterwards.
            Vector3 place = camera.transform.position;
            // The step's sign depends on which side of x 0 the camera stands: 10 pixels towards
            // the middle on each step.
            Vector2 way = new Vector2(place.x > 0 ? 10 : -10, 0);
            // Eleven touches from 0 to 100 pixels away, one per frame, so the input reads as a
            // drag rather than a tap.
            for (int step = 0; step <= 10; step++)
            {
                Input.RaiseTouch(from + way * step);
                EngineLoop.RunFrame();
            }
            // Nameplates show while the finger is still down.
            Assert.True(castle.nameplate.activeSelf);
            // RaiseTouch with no point lifts the finger.
            Input.RaiseTouch();
            // The condition is never true, so this always runs to its bound of 30 and gives the
            // release time to settle.
            GKClient.Host.Program.RunUntil(() => false, 30);
            Assert.False(castle.nameplate.activeSelf);
            // The camera's x changed, so the drag moved the city.
            Assert.NotEqual(place.x, camera.transform.position.x);
            Assert.False(menu.Visible);
        }
            /// <summary>
            /// Cancelling a training job from its worker bar raises an alert and sends nothing
            /// until OK. The reply then idles the trainer and returns food.
            /// </summary>
            [Fact]
        public void TrainingCancelledFromItsWorkerBarAsksThenGivesTheResourcesBack()
        {
            CityProxy.Instance.SeedBuilding(new ApiBuildingVO { building_id = 40, type_id = 5, level = 0, slot = 4 });
            CityProxy.Instance.SeedBuilding(new ApiBuildingVO { building_id = 40, type_id = 5, level = 1, slot = 4 });
            CityProxy.Instance.SeedTroops(new Dictionary<string, int> { { "101", 5 } });
            // A busy 500-second job for 4 troops of kind 101, so the train window opens with the
            // worker bar.
            CityProxy.Instance.SeedWorker(new ApiJobVO { id = 600, type = (int)WorkerType.BARRACKS, status = (int)WorkerStatus.BUSY,
                start_time = Settings.ServerTime, end_time = Settings.ServerTime + 500,
                content = new Dictionary<string, object> { { "t_type", 101 }, { "t_count", 4 } } });
            PlayerProxy.Instance.SeedResource(new ApiResourceVO());
            long cancelled = 0;
            // The reply idles trainer 600 and sets food and wood to 80 each.
            game.Answer(13023, body => {
                cancelled = body.GetProperty("jw_id").GetInt64();
                return new ReceiveTrainCancelVO { job = new ApiJobVO { id = 600, type = (int)WorkerType.BARRACKS, status = (int)WorkerStatus.IDLE },
                    player_resource = new ApiResourceVO { food = 80, wood = 80 } };
            });

            Menu(4, "ico_train");
            TroopList list = Content<TroopList>(WindowID.TRAIN_TROOPS);
            // The bar sits in the troop list while the trainer is busy.
            WorkerSpeedAndCancelBar bar = list.GetComponentInChildren<WorkerSpeedAndCancelBar>();
            int sent = Sent(13023);
            Click(bar.btnCancel);
            // The alert's text is the cancel-training notice.
            Assert.Equal(SELSAVIO.I18N.I18n.T("alert.notice.cancel_train"), Window(WindowID.ALERT).content.GetComponentInChildren<GKAlert>().lblContent.text);
            // The cancel button alone sends nothing; only the alert's OK does.
            Assert.Equal(sent, Sent(13023));
            Click(Window(WindowID.ALERT).content.GetComponentInChildren<GKAlert>().btnOk);
            game.Pump(() => !CityProxy.Instance.City.FindWorker(600).isBusy);
            Assert.Equal(600, cancelled);
            // Food is the reply's 80.
            Assert.Equal(80, PlayerProxy.Instance.playerVO.food);
            // The bar's job is over: its one-second tick closes the list's window (whether or not the
            // heartbeat's finishworker has shown the train controls in its place first).
            game.Pump(() => Window(WindowID.TRAIN_TROOPS) == null);
        }
            /// <summary>
            /// Speed-up with an item. With none held and no gold, the buy-and-use button sends
            /// nothing. With two held, using one sends its id and count, and the reply leaves one
            /// held and the job shorter.
            /// </summary>
            [Fact]
        public void ConstructionSpedUpWithAnItemSendsItAndBuyingOneWithoutGoldSendsNothing()
        {
            CityProxy.Instance.SeedWorker(new ApiJobVO { id = Builder, type = (int)WorkerType.BUILDING, sub_type = 2, status = (int)WorkerStatus.BUSY,
                start_time = Settings.ServerTime, end_time = Settings.ServerTime + 3600,
                content = new Dictionary<string, object> { { "b_id", 3 }, { "b_type", 13 }, { "to_level", 2 }, { "slot", 3 } } });
            PlayerProxy.Instance.SeedResource(new ApiResourceVO());
            // Item 10001 with a count of 0.
            ItemProxy.Instance.SeedPlayerItems(new Dictionary<string, int> { { "10001", 0 } });
            int item = 0, count = 0;
            // The reply leaves one 10001 held and moves the job's end to 3540 seconds from now, 60
            // fewer than the 3600 it had.
            game.Answer(13050, body => {
                item = body.GetProperty("item_id").GetInt32();
                count = body.GetProperty("item_count").GetInt32();
                return new ReceiveMarchSpeedupByItems { item = new Dictionary<string, int> { { "10001", 1 } },
                    job = new ApiJobVO { id = Builder, type = (int)WorkerType.BUILDING, sub_type = 2, status = (int)WorkerStatus.BUSY,
                        start_time = Settings.ServerTime, end_time = Settings.ServerTime + 3540,
                        content = new Dictionary<string, object> { { "b_id", 3 }, { "b_type", 13 }, { "to_level", 2 }, { "slot", 3 } } } };
            });

            // None held and no gold to buy one: nothing sent.
            int sent = Sent(13050);
            Menu(3, "ico_speedup");
            SpeedupItemWindow speedup = QuickWindow.instance.GetComponentInChildren<SpeedupItemWindow>();
            // getUse buys an item before using it; with no gold and none held it sends nothing.
            Click(speedup.getUse);
            Assert.Equal(sent, Sent(13050));
            // The quick window is hidden so the next menu tap opens a fresh speed-up window.
            QuickWindow.instance.Hide();

            // Two held now, so the plain use button applies.
            ItemProxy.Instance.SeedPlayerItems(new Dictionary<string, int> { { "10001", 2 } });
            Menu(3, "ico_speedup");
            speedup = QuickWindow.instance.GetComponentInChildren<SpeedupItemWindow>();
            Click(speedup.use);
            // Both parts are needed. item is set when the request was answered, and Lefttime at or
            // under 3540 shows the shorter job has been applied.
            game.Pump(() => item != 0 && CityProxy.Instance.City.FindWorker(Builder).Lefttime <= 3540);
            Assert.Equal(new[] { 10001, 1 }, new[] { item, count });
            // The held count is the reply's 1, down from the 2 seeded.
            Assert.Equal(1, ItemProxy.Instance.getPlayerItemCount(10001));
        }
            /// <summary>
            /// Traps built from the walls' trap board. The count offered depends on resources,
            /// Build without resources sends nothing, a build makes the trap worker busy and shows
            /// its bar, and full walls show the max warning with no Build.
            /// </summary>
            [Fact]
        public void TrapsBuiltFromTheWallsTrapBoardWhileTheyHaveRoomAndTooFewResourcesSendNothing()
        {
            // The walls' trap worker idle, the research that unlocks the trap done; the walls have room.
            CityProxy.Instance.SeedWorker(new ApiJobVO { id = 900, type = (int)WorkerType.TRAP, status = (int)WorkerStatus.IDLE });
            // Research "40101" is seeded at level 1; the third argument is passed as false.
            ResearchProxy.Instance.SeedPlayerResearch("40101", 1, false);
            PlayerProxy.Instance.SeedResource(new ApiResourceVO());
            int trap = 0, count = 0;
            // Traps go through the same train command as troops, with troop_type and troop_count.
            game.Answer(NetAPI.SendAPI.TROOP_TRAIN, body => {
                trap = body.GetProperty("troop_type").GetInt32();
                count = body.GetProperty("troop_count").GetInt32();
                return new ReceiveTrainVO { player_resource = new ApiResourceVO { food = 960, wood = 960 },
                    job = new ApiJobVO { id = 900, type = (int)WorkerType.TRAP, status = (int)WorkerStatus.BUSY, start_time = Settings.ServerTime, end_time = Settings.ServerTime + 20,
                        content = new Dictionary<string, object> { { "t_type", trap }, { "t_count", count } } } };
            });

            // Slot 1 holds the walls; their menu's trap item opens the trap board.
            Menu(1, "ico_trap_collect");
            TrapView board = Content<TrapView>(WindowID.TRAP_DIALOG);
            // Single: the board must list exactly one trap cell.
            TrapCellItem cell = board.GetComponentsInChildren<TrapCellItem>().Single();
            Click(cell);
            TrapInfoView info = Window(WindowID.TRAP_DIALOG).content.GetComponentInChildren<TrapInfoView>();
            Assert.True(info.btnTrain.gameObject.activeInHierarchy);
            Assert.False(info.warningGroup.activeSelf);
            info.txtTroopNum.value = "1";
            info.txtTroopNum.Submit();
            // One trap costs 20 food.
            Assert.Equal("20", info.lblFood.text);

            int sent = Sent(NetAPI.SendAPI.TROOP_TRAIN);
            Click(info.btnTrain);
            // Short of resources, the wood quick-get opens.
            Assert.Equal(ItemTypeConstants.WOOD, MainGame.Instance.chrome.floating.resQuickGet.tab);
            Assert.Equal(sent, Sent(NetAPI.SendAPI.TROOP_TRAIN));

            // With the resources, the count offered is what they pay for, up to the walls' build number.
            PlayerProxy.Instance.SeedResource(new ApiResourceVO { food = 1000, wood = 1000 });
            // At 20 food a trap, 1000 food covers 50, the count the field is expected to offer.
            Assert.Equal("50", info.txtTroopNum.value);
            info.txtTroopNum.value = "2";
            info.txtTroopNum.Submit();
            // Two traps at 20 food each: 40.
            Assert.Equal("40", info.lblFood.text);
            Click(info.btnTrain);
            game.Pump(() => PlayerProxy.Instance.playerVO.food == 960);
            // Trap kind 1001 and count 2 were sent.
            Assert.Equal(new[] { 1001, 2 }, new[] { trap, count });
            Assert.True(CityProxy.Instance.City.FindWorker(900).isBusy);
            // While it builds, its bar stands in Build's place (once the board's turn has ended).
            TweenRotation turn = info.group.GetComponent<TweenRotation>();
            // Pumps until the bar exists under workerGroup and the info group's turn has stopped.
            game.Pump(() => info.workerGroup.GetComponentInChildren<WorkerSpeedAndCancelBar>() != null && !turn.enabled);
            Assert.False(info.btnTrain.gameObject.activeInHierarchy);

            // The server's update at the build's end fills the walls (its bar's end closes the board):
            // opened again, the trap shows the warning that no room is left, and no Build.
            CityProxy.Instance.SeedWorker(new ApiJobVO { id = 900, type = (int)WorkerType.TRAP, status = (int)WorkerStatus.IDLE });
            // Traps set to the walls' total capacity, cast to int for the map, so no room is left.
            CityProxy.Instance.SeedTraps(new Dictionary<string, int> { { "1001", (int)CityProxy.Instance.getTotalTrapCapacity() } });
            // The bar's end closes the board; it is reopened below.
            game.Pump(() => Window(WindowID.TRAP_DIALOG) == null);
            Menu(1, "ico_trap_collect");
            Click(Content<TrapView>(WindowID.TRAP_DIALOG).GetComponentsInChildren<TrapCellItem>().Single());
            info = Window(WindowID.TRAP_DIALOG).content.GetComponentInChildren<TrapInfoView>();
            Assert.True(info.warningGroup.activeSelf);
            // The warning label shows the localized text for "train.trap.max".
            Assert.Equal(SELSAVIO.I18N.I18n.T("train.trap.max"), info.lblWaringInfo.text);
            // Build stays hidden while the walls are full.
            Assert.False(info.btnTrain.gameObject.activeInHierarchy);
            GKFrameManager.Instance.Hide(WindowID.TRAP_DIALOG);
        }
    

        /// <summary>
        /// Repair from the walls' defense window sends the city's id, and the reply's defence moves
        /// the slider to half. The trap board's repair button sends the same request.
        /// </summary>
        [Fact]
        public void WallRepairedFromItsDefenseWindowSendsTheCityAndShowsTheNewDefense()
        {
            // The walls at level 4, whose defence is 1000; the city's at 0.
            CityProxy.Instance.SeedBuilding(new ApiBuildingVO { building_id = 2, type_id = 2, level = 4, slot = 1 });
            // Defence is set on the proxy's city directly, so the window opens at 0.
            CityProxy.Instance.City.defence = 0;
            long city = 0;
            // The reply sets defence to 500.
            game.Answer(13082, body => {
                city = body.GetProperty("city_id").GetInt64();
                return new ReceiveInitCityVO { defence = 500, update_time = Settings.ServerTime };
            });

            Menu(1, "ico_defense");
            WallDefenseView wall = Content<WallDefenseView>(WindowID.WALL_DEFENSE_DIALOG);
            // With defence 0 the slider starts at 0.
            Assert.Equal(0f, wall.slider.value);
            Click(wall.repairButton);
            game.Pump(() => CityProxy.Instance.City.defence == 500);
            Assert.Equal(CityProxy.Instance.City.id, city);
            // 500 of the walls' 1000 defence puts the slider at 0.5.
            game.Pump(() => wall.slider.value == 0.5f);
            GKFrameManager.Instance.Hide(WindowID.WALL_DEFENSE_DIALOG);
            // The trap board's repair sends it too.
            CityProxy.Instance.City.defence = 0;
            // The captured id is cleared, so the next assert checks the second request.
            city = 0;
            Menu(1, "ico_trap_collect");
            // The trap board has its own repair button.
            Click(Content<TrapView>(WindowID.TRAP_DIALOG).repairButton);
            game.Pump(() => CityProxy.Instance.City.defence == 500);
            Assert.Equal(CityProxy.Instance.City.id, city);
            GKFrameManager.Instance.Hide(WindowID.TRAP_DIALOG);
        }
    

        /// <summary>
        /// Cancelling a construction and a research from their worker bars. Each raises an alert
        /// first, and OK sends the worker's ids; each reply idles the worker and sets a resource.
        /// </summary>
        [Fact]
        public void ConstructionAndResearchCancelledFromTheirWorkerBarsAskThenSendTheWorker()
        {
            // Builder busy for an hour on building 3 of type 13 on slot 3.
            CityProxy.Instance.SeedWorker(new ApiJobVO { id = Builder, type = (int)WorkerType.BUILDING, sub_type = 2, status = (int)WorkerStatus.BUSY,
                start_time = Settings.ServerTime, end_time = Settings.ServerTime + 3600,
                content = new Dictionary<string, object> { { "b_id", 3 }, { "b_type", 13 }, { "to_level", 2 }, { "slot", 3 } } });
            PlayerProxy.Instance.SeedResource(new ApiResourceVO());
            JsonElement sent = default(JsonElement);
            // The whole body is cloned so several fields can be read after the reply.
            game.Answer(13014, body => {
                sent = body.Clone();
                return new ReceiveBuildingConstructVO { job = new ApiJobVO { id = Builder, type = (int)WorkerType.BUILDING, status = (int)WorkerStatus.IDLE },
                    building = new ApiBuildingVO { building_id = 3, type_id = 13, level = 1, slot = 3 }, player_resource = new ApiResourceVO { food = 100 } };
            });

            // While the builder is busy, the building's info shows the worker bar.
            Menu(3, "ico_building_info");
            WorkerSpeedAndCancelBar bar = Content<BuildInfo>(WindowID.BUILDING_INFO).GetComponentInChildren<WorkerSpeedAndCancelBar>();
            int asked = Sent(13014);
            Click(bar.btnCancel);
            // No request before the alert's OK.
            Assert.Equal(asked, Sent(13014));
            Click(Window(WindowID.ALERT).content.GetComponentInChildren<GKAlert>().btnOk);
            game.Pump(() => !CityProxy.Instance.City.FindWorker(Builder).isBusy);
            // The request carries building_id 3 and the builder's id as jw_id.
            Assert.Equal(new long[] { 3, Builder }, new[] { sent.GetProperty("building_id").GetInt64(), sent.GetProperty("jw_id").GetInt64() });
            // Food is the reply's 100.
            Assert.Equal(100, PlayerProxy.Instance.playerVO.food);
            GKFrameManager.Instance.Hide(WindowID.BUILDING_INFO);

            // A research of the college on slot 6 under way (the college's tutorial done before).
            UnityEngine.PlayerPrefs.SetString(PlayerProxy.Instance.playerId + "_collegeFte", "1");
            // The college on slot 6, seeded from level 0 to level 1.
            CityProxy.Instance.SeedBuilding(new ApiBuildingVO { building_id = 60, type_id = 14, level = 0, slot = 6 });
            CityProxy.Instance.SeedBuilding(new ApiBuildingVO { building_id = 60, type_id = 14, level = 1, slot = 6 });
            // Researcher 800 busy on research 20101 for 200 seconds.
            CityProxy.Instance.SeedWorker(new ApiJobVO { id = 800, type = (int)WorkerType.RESEARCH, status = (int)WorkerStatus.BUSY, start_time = Settings.ServerTime, end_time = Settings.ServerTime + 200,
                content = new Dictionary<string, object> { { "t_id", 20101 }, { "to_level", 1 } } });
            long work = 0;
            // The reply idles researcher 800 and sets wood to 100.
            game.Answer(13123, body => {
                work = body.GetProperty("work_id").GetInt64();
                return new ReceiveCancelResearchVO { job = new ApiJobVO { id = 800, type = (int)WorkerType.RESEARCH, status = (int)WorkerStatus.IDLE },
                    player_resource = new ApiResourceVO { wood = 100 } };
            });
            Menu(6, "ico_research");
            ResearchBoardView board = Content<ResearchBoardView>(WindowID.RESEARCHBOARDVIEW_DIALOG);
            board.GetComponentsInChildren<UIButton>().Single(b => b.name == "military").SendMessage("OnClick");
            GKWindow window = Window(WindowID.RESEARCHBOARDVIEW_DIALOG);
            Click(window.content.GetComponentInChildren<ResearchMilitaryView>().GetComponentInChildren<ResearchNode>());
            // The bar sits inside the research info view of the node.
            bar = window.content.GetComponentInChildren<ResearchInfoView>().GetComponentInChildren<WorkerSpeedAndCancelBar>();
            asked = Sent(13123);
            Click(bar.btnCancel);
            // No request before the OK.
            Assert.Equal(asked, Sent(13123));
            Click(Window(WindowID.ALERT).content.GetComponentInChildren<GKAlert>().btnOk);
            game.Pump(() => !CityProxy.Instance.City.FindWorker(800).isBusy);
            // The request's work_id is the researcher's id, 800.
            Assert.Equal(800, work);
            Assert.Equal(100, PlayerProxy.Instance.playerVO.wood);
            GKFrameManager.Instance.Hide(WindowID.RESEARCHBOARDVIEW_DIALOG);
        }
    

        /// <summary>
        /// Builds eight peddler offers with iid 1 to 8, each limit 1. Only offer 1 takes the given
        /// buy count, so Peddler(1) shows offer 1 bought up to its limit and the rest untouched.
        /// The asserts read 100 from price and 200 from old_price.
        /// </summary>
        private static TimeLimitShop Peddler(int bought)
        {
            return new TimeLimitShop { next_refresh_time = Settings.ServerTime + 3600, item_list = Enumerable.Range(1, 8).Select(i => new PeddlerItem {
                iid = i, limit = 1, buy_count = i == 1 ? bought : 0, item_reward = "[[3,10001,2]]", price = "[[2,6,100]]", old_price = 200 }).ToList() };
        }

        /// <summary>
        /// Buying the peddler's first offer from the city market marks it sold, adds its item and
        /// sets gold from the reply.
        /// </summary>
        [Fact]
        public void ThePeddlersOfferBoughtFromTheCityMarketIsSoldOut()
        {
            // No items held, so the count of 10001 after the purchase comes only from the reply.
            ItemProxy.Instance.SeedPlayerItems(new Dictionary<string, int>());
            // The shop list reply, with nothing bought.
            game.Answer(13043, body => new GetPeddlerItemsVO { time_limit_shop = Peddler(0) });
            int bought = 0;
            // The purchase reply returns the shop with offer 1 sold, two of item 10001 and gold
            // 900.
            game.Answer(13044, body => {
                bought = body.GetProperty("item_id").GetInt32();
                return new BuyPeddlerItemVO { time_limit_shop = Peddler(1), rewards = new ApiReceiveRewardsVO {
                    inventory = new Dictionary<string, int> { { "10001", 2 } }, player_resource = new ApiResourceVO { gold = 900 } } };
            });

            // The merchant building is tapped directly, not through a slot's menu.
            StartedGame.TapCity(City.merchantBuilding);
            CityWhiteMarket peddler = Content<CityMarket>(WindowID.CITY_MARKET_DIALOG).GetComponentInChildren<CityWhiteMarket>();
            // The grid is activated once the offers have arrived.
            game.Pump(() => peddler.grid.gameObject.activeSelf);
            CityWhiteMarketItem offer = peddler.GetComponentsInChildren<CityWhiteMarketItem>().First();
            Assert.Equal(8, peddler.GetComponentsInChildren<CityWhiteMarketItem>().Length);
            // 100 is the price and 200 the old price shown beside it.
            Assert.Equal(new[] { "100", "200" }, new[] { offer.lblPrice.text, offer.lblResPrice.text });
            Assert.False(offer.goSold.activeSelf);

            // The button is found upwards from the gold group.
            Click(offer.btnGoldGroup.GetComponentInParent<UIButton>());
            game.Pump(() => offer.goSold.activeSelf);
            // Offer 1's iid is sent as item_id.
            Assert.Equal(1, bought);
            Assert.Equal(2, ItemProxy.Instance.getPlayerItemCount(10001));
            Assert.Equal(900, PlayerProxy.Instance.playerVO.gold);
            GKFrameManager.Instance.Hide(WindowID.CITY_MARKET_DIALOG);
        }

        /// <summary>
        /// The elite tab lists the merchant's good and exchanges it for two held 10001. The reply
        /// marks it bought; with no 10001 left, a second exchange sends nothing.
        /// </summary>
        [Fact]
        public void TheEliteShopListsTheCityMerchantsGoodsSellsOneAndTooFewItemsSendNothing()
        {
            // The merchant in the city, open, selling its elite good for two of item 10001, both held.
            int now = Settings.ServerTime;
            ItemProxy.Instance.SeedPlayerItems(new Dictionary<string, int> { { "10001", 2 } });
            // (The peddler's page beside it shows its offers.)
            game.Answer(13043, body => new GetPeddlerItemsVO { time_limit_shop = Peddler(0) });
            // The merchant is open from 60 seconds ago to an hour ahead and sells good 3.
            game.Answer(13700, body => new ReceiveMerchantItemListVO { merchant_saled_list = new List<ApiMerchantItemVO> { new ApiMerchantItemVO { id = 3, s = 1 } },
                merchant_status_in_city = new ApiMerchantInCityVO { coc_id = 2, gen_id = 5, status = (int)MapMerchantStatus.OPEN, start_time = now - 60, end_time = now + 3600 } });
            JsonElement sent = default(JsonElement);
            // The exchange reply leaves 0 of 10001 and one of 10002.
            game.Answer(13701, body => {
                sent = body.Clone();
                return new ReceiveExchangeMerchantItemVO { merchant_saled_list = new List<ApiMerchantItemVO> { new ApiMerchantItemVO { id = 3, c = 1, s = 0 } },
                    rewards = new ApiReceiveRewardsVO { inventory = new Dictionary<string, int> { { "10001", 0 }, { "10002", 1 } } } };
            });

            StartedGame.TapCity(City.merchantBuilding);
            CityMarket market = Content<CityMarket>(WindowID.CITY_MARKET_DIALOG);
            // Tab "2" is the elite page.
            Click(market.tabPage.tab.GetTabById("2"));
            CityBlackMarket elite = market.GetComponentInChildren<CityBlackMarket>();
            CityBlackMarketItem good = null;
            // The item is assigned inside the condition, so good holds it once it appears.
            game.Pump(() => (good = elite.GetComponentInChildren<CityBlackMarketItem>()) != null);
            // The label shows the held count, 2, of the 2 needed.
            Assert.Equal("[242217]2[242217]/2", good.resItem1.lblNumber.text);
            // The button is found upwards from the status label.
            Click(good.lblStatus.GetComponentInParent<UIButton>());
            // Once bought, the status text becomes the localized "common.havepurchase".
            game.Pump(() => good.lblStatus.text == SELSAVIO.I18N.I18n.T("common.havepurchase"));
            // monster_id -1 and merchant_item_id 3 are sent.
            Assert.Equal(new long[] { -1, 3 }, new[] { sent.GetProperty("monster_id").GetInt64(), sent.GetProperty("merchant_item_id").GetInt64() });
            // One 10002 is held after the reply.
            Assert.Equal(1, ItemProxy.Instance.getPlayerItemCount(10002));

            // None of 10001 left: the count shows short and the exchange sends nothing.
            Assert.Equal("[9D1E00]0[242217]/2", good.resItem1.lblNumber.text);
            // Taken after the first exchange, so only the second click is judged.
            int asked = Sent(13701);
            Click(good.lblStatus.GetComponentInParent<UIButton>());
            // Short of 10001, nothing is sent.
            Assert.Equal(asked, Sent(13701));
            GKFrameManager.Instance.Hide(WindowID.CITY_MARKET_DIALOG);
        }
    

        /// <summary>
        /// Dismissing troops from the city's troop list clamps the count to what is held and sends
        /// the kind and count; the reply sets the remaining troops and closes the dismiss view.
        /// </summary>
        [Fact]
        public void TroopsDismissedFromTheCitysTroopListSendTheTypeAndCount()
        {
            CityProxy.Instance.SeedTroops(new Dictionary<string, int> { { "101", 5 } });
            JsonElement sent = default(JsonElement);
            // The reply leaves 2 troops of kind 101.
            game.Answer(13025, body => {
                sent = body.Clone();
                return new ReceiveDismissTroopInCityVO { troops = new Dictionary<string, int> { { "101", 2 } }, traps = new Dictionary<string, int>(),
                    player_resource = new ApiResourceVO() };
            });

            // The sword image on the chrome's resource bar opens the troop list.
            game.TapChrome(MainGame.Instance.chrome.resource.imgSword.gameObject);
            CityTroopInfoView troops = Content<CityTroopInfoView>(WindowID.CITY_TROOP_INFO_VIEW_DIALOG);
            // The first row's dismiss button opens the dismiss view in the quick window.
            Click(troops.GetComponentInChildren<CityTroopInfoItem>().dismiss);
            DismissTroopView dismiss = QuickWindow.instance.GetComponentInChildren<DismissTroopView>();
            // The count starts at every troop held: 5.
            Assert.Equal("5", dismiss.txtNum.value);
            // More than the city holds, typed and returned: the count comes back to what it holds.
            dismiss.txtNum.value = "9";
            // Submitting 9 returns the field to 5, the number held.
            dismiss.txtNum.Submit();
            Assert.Equal("5", dismiss.txtNum.value);
            // The value 3 is not submitted: the click reads the field as it stands.
            dismiss.txtNum.value = "3";
            Click(dismiss.btnDismiss);
            game.Pump(() => CityProxy.Instance.getAllTroops()[101] == 2);
            // Kind 101 sent as utype and 3 as ucount.
            Assert.Equal(new[] { 101, 3 }, new[] { sent.GetProperty("utype").GetInt32(), sent.GetProperty("ucount").GetInt32() });
            // The dismiss view closes after the reply.
            Assert.Null(QuickWindow.instance.GetComponentInChildren<DismissTroopView>());
            GKFrameManager.Instance.Hide(WindowID.CITY_TROOP_INFO_VIEW_DIALOG);
        }
    

        /// <summary>
        /// A level gained shows the level-up view; its claim closes it and stores the new level.
        /// </summary>
        [Fact]
        public void ALevelGainedShowsTheLevelUpViewAndItsClaimClosesIt()
        {
            // Level 2 shown already; the server's update brings the player to level 3.
            PlayerProxy player = PlayerProxy.Instance;
            // Level 2 is stored as already shown.
            player.savePlayerLevel(2);
            // Only the level changes, to 3; id, name, avatar and tutorial step come from the
            // current player record.
            player.SeedConfig(new ApiPlayerConfig { id = player.playerVO.id, name = player.playerVO.name, avatar = player.playerVO.avatar,
                fte_step = player.playerVO.fte_step, level = 3 });

            PlayerLevelupView levelup = MainGame.Instance.chrome.floating.playerLevelup;
            // The view must be showing and its mask active.
            game.Pump(() => levelup.isShow() && levelup.mask.activeSelf);
            // Level "3" and a power gain of "+10".
            Assert.Equal(new[] { "3", "+10" }, new[] { levelup.levelLabel.text, levelup.powerValueLabel.text });
            Click(levelup.lblClaim.GetComponentInParent<UIButton>());
            game.Pump(() => !levelup.isShow());
            // The claim stores 3 as the shown level.
            Assert.Equal(3, player.getSavedPlayerLevel());
        }
    

        /// <summary>
        /// The food tab of the resource window lists every farm and shows their income; the stone
        /// tab stays shut.
        /// </summary>
        [Fact]
        public void TheCitysFoodIncomeShowsInItsResourceWindowAndALockedResourceStaysShut()
        {
            // The player's dragon (the window adds its skills' bonus), as the server gives it, and a farm at level 1.
            var dragon = new DragonInfoApi { dragon_type = 0, dragon_id = 8001, state = (int)DragonStatus.IDLE, level = 1, skill = new int[0][], talent = new long[0][] };
            game.Answer(13408, body => new DragonInfoList { player_dragons = new List<DragonInfoApi> { dragon } });
            game.Answer(13410, body => new DragonSevenDaysReward { player_dragon = dragon, summon_rewards = new List<SummonRewardApi>() });
            // Requests the dragon list through the proxy, so the answers registered above are
            // used.
            DragonProxy.Instance.GetDragonInfo();
            // Pumps until the proxy holds the type-0 dragon.
            game.Pump(() => DragonProxy.Instance.getDragonGiftVOByType(0) != null);
            OpenFields();
            // Farm 31 seeded at level 1 on slot 103.
            CityProxy.Instance.SeedBuilding(new ApiBuildingVO { building_id = 31, type_id = 16, level = 1, slot = 103 });

            // Tapping the resource bar opens the navigation window.
            game.TapChrome(MainGame.Instance.chrome.resource.gameObject);
            CityRssNavigation rss = Content<CityRssNavigation>(WindowID.CITYRSS_NAVIGATION_DIALOG);
            Click(rss.tabPage.tab.GetTabById(ItemTypeConstants.FOOD.ToString()));
            CityRssInfoList food = Window(WindowID.CITYRSS_NAVIGATION_DIALOG).content.GetComponentInChildren<CityRssInfoList>();
            // Farms are read from the proxy, so the expected values cover whatever farms earlier
            // facts left on the shared city.
            List<GKClient.BuildingVO> farms = CityProxy.Instance.City.FindBuildingsByType(16);
            Assert.Equal(ItemTypeConstants.FOOD, food.tab);
            Assert.Equal(farms.Count, food.GetComponentsInChildren<CityRssInfoItem>().Length);
            // Income is the sum of level times 100 per hour. One level-1 farm gives "100/h"; farms
            // at levels 1 and 2 give "300/h".
            Assert.Equal(farms.Sum(f => f.level * 100) + "/h", food.baseIncomeValue.text);
            // The upkeep value shows on the food tab.
            Assert.True(food.upkeepValue.gameObject.activeInHierarchy);

            // Stone opens at castle level 10: its tab stays shut.
            Click(rss.tabPage.tab.GetTabById(ItemTypeConstants.STONE.ToString()));
            // The food tab is still current after the stone tab is clicked.
            Assert.Equal(ItemTypeConstants.FOOD, food.tab);
            GKFrameManager.Instance.Hide(WindowID.CITYRSS_NAVIGATION_DIALOG);
        }

        /// <summary>
        /// A hospital built in a game of its own: a new building's small tutorial starts only in a city
        /// with no window open, where the player hasn't seen it yet.
        /// </summary>
        public class NewHospital : IClassFixture<StartedGame>
        {
            /// <summary>
            /// The fixture xUnit gives this nested class, separate from the outer class's.
            /// </summary>
            private readonly StartedGame game;

            /// <summary>
            /// xUnit passes in this class's own StartedGame.
            /// </summary>
            public NewHospital(StartedGame game)
            {
                this.game = game;
            }

            [Fact]
            public void AHospitalBuiltOnAnEmptySlotShowsItsCapacityAndBringsItsSmallTutorial()
            {
                // FreeBuilder and Builder belong to the outer class and are used through it.
                FreeBuilder();
                PlayerProxy.Instance.SeedResource(new ApiResourceVO { food = 1000, wood = 1000 });
                // The reply puts building 50 of type 15 at level 0 on slot 5 and makes the builder
                // busy for 60 seconds.
                game.Answer(NetAPI.SendAPI.BUILDING_CONSTRUCT, body => new ReceiveBuildingConstructVO {
                    building = new ApiBuildingVO { building_id = 50, type_id = 15, level = 0, slot = 5 },
                    job = new ApiJobVO { id = Builder, type = (int)WorkerType.BUILDING, status = (int)WorkerStatus.BUSY,
                        start_time = Settings.ServerTime, end_time = Settings.ServerTime + 60,
                        content = new Dictionary<string, object> { { "b_id", 50 }, { "b_type", 15 }, { "to_level", 1 }, { "slot", 5 } } },
                    player_resource = new ApiResourceVO { food = 900, wood = 1000 } });

                // Slot 5 is empty in this fresh game, so its tap opens the build list.
                game.Pump(() => City.buildings.FindBuilding(5) != null);
                StartedGame.TapCity(City.buildings.FindBuilding(5));
                game.Pump(() => Window(WindowID.CREATE_BUILDING) != null);
                BuildList list = Window(WindowID.CREATE_BUILDING).content.GetComponentInChildren<BuildList>();
                // The hospital entry is the one of type 15, opened through its group's last
                // button.
                Click(list.GetComponentsInChildren<BuildListItem>().Single(i => i._BuildingVO.type_id == 15).group.GetComponentsInChildren<UIButton>().Last());
                BuildDetail detail = Window(WindowID.CREATE_BUILDING).content.GetComponentInChildren<BuildDetail>();
                // The hospital's effect bar shows a suffix of "+100".
                Assert.Equal("+100", detail.effect.GetComponentInChildren<ExtProgressbar>().lblSuffix.text);
                Click(detail.btnBuild);
                // Both are needed: the building exists and the build window has closed.
                game.Pump(() => CityProxy.Instance.City.FindBuildingBySlot(5) != null && Window(WindowID.CREATE_BUILDING) == null);

                // The server's update at the job's end brings it to level 1: its small tutorial speaks.
                CityProxy.Instance.SeedBuilding(new ApiBuildingVO { building_id = 50, type_id = 15, level = 1, slot = 5 });
                // The builder is idled as the job's end would leave it.
                FreeBuilder();
                TutorialSpeechBoxQuickWindow box = null;
                // The box is assigned inside the condition; its label has to carry the hospital's
                // localized tutorial line.
                game.Pump(() => (box = QuickWindow.instance.GetComponentInChildren<TutorialSpeechBoxQuickWindow>()) != null
                    && box.Label.text == SELSAVIO.I18N.I18n.T("fte.unlock.dialogue.hospital"));
            }
        }
    }
}
