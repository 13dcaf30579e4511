/*
 * Drives the world map of one started game through its menus, windows, fingers and chrome buttons,
 * one scenario per test, all sharing the StartedGame fixture, so server replies, received
 * requests, proxies and the shown scene carry over from test to test. A test usually seeds proxies
 * and registers the replies it needs with Answer, reaches the map with GoTo, which loads the given
 * scene objects around a point, and opens a cell's circle menu with Tap. Open then waits for a
 * window and hands back a component of its content, and Close hides a window and waits until it is
 * gone. Sent counts one command's requests, so a test can show that a click sent nothing by
 * comparing counts taken before and after.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GKClient.Host;
using GKServer;
using UnityEngine;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// The world map's windows in the main scene that the host starts.
    /// </summary>
    public class WorldMapTests : IClassFixture<StartedGame>
    {
        /// <summary>
        /// The one StartedGame that xUnit builds for this class and passes to each test; a reply
        /// registered with Answer stays on its server until another Answer for the same command
        /// replaces it.
        /// </summary>
        private readonly StartedGame game;

        /// <summary>
        /// xUnit builds this class anew for each test, always with the same fixture instance.
        /// </summary>
        public WorldMapTests(StartedGame game)
        {
            this.game = game;
        }

        /// <summary>
        /// Four kinds of cell loaded by one GoTo, then two more loaded by later GoTo calls, each
        /// cell's menu item checked against the window it opens; every window is closed before the
        /// next tap, so Open always finds the window that tap opened.
        /// </summary>
        [Fact]
        public void TappedTilesOpenTheirMenusAndWindows()
        {
            // Around the middle of the map, which is always in view.
            Map map = game.GoTo(400, 400,
                new ApiSceneObj { obj_type = (int)MapTypeConstants.FOOD, obj_id = 11, x = 402, y = 401, level = 1 },
                new ApiSceneObj { obj_type = (int)MapTypeConstants.CITY, obj_id = 12, x = 401, y = 401, level = 3, player_id = 99, player_name = "neighbour" },
                new ApiSceneObj { obj_type = (int)MapTypeConstants.MONSTER, obj_id = 13, obj_typeid = 1, x = 403, y = 402, level = 1, hp = 100,
                    start_time = Settings.ServerTime, end_time = Settings.ServerTime + 3600 });
            // A resource: its details, and the troops to gather it.
            game.Tap(map, 402, 401, "ico_tile_details");
            // Only a non-empty title is required here, so any text the alert builds for the
            // resource passes.
            Assert.False(string.IsNullOrEmpty(Open<FTEMapAlert>(WindowID.FTE_MAP_ALERT_DIALOG).titleLabel.text));
            Close(WindowID.FTE_MAP_ALERT_DIALOG);
            // The same cell tapped again: Tap keeps tapping until the menu is titled with this
            // cell's coordinate, so the previous menu's state does not matter.
            game.Tap(map, 402, 401, "ico_occpy");
            Open<SELSAVIO.SelectTroopList>(WindowID.SELECT_TROOPS);
            Close(WindowID.SELECT_TROOPS);
            // Another city: scouting it costs its level's food (GDS scoutCost).
            game.Tap(map, 401, 401, "ico_scout");
            Assert.Equal("300", Open<ScoutView>(WindowID.SCOUT_VIEW_DIALOG).lblCostNum.text);
            Close(WindowID.SCOUT_VIEW_DIALOG);
            // A monster: its attack window names it.
            game.Tap(map, 403, 402, "ico_attack");
            // The expected text is the key with an @@ prefix, the form in which these tests
            // compare every translated label.
            Assert.Equal("@@monster.name.goblin", Open<AttackMonsterView>(WindowID.ATTACKMONSTERVIEW_DIALOG).monsterNameLabel.text);
            Close(WindowID.ATTACKMONSTERVIEW_DIALOG);
            // A resource a monster dropped: what the monster leaves there (GDS resource_levels).
            game.GoTo(400, 400, new ApiSceneObj { obj_type = (int)MapTypeConstants.FOOD, kind = (int)ResourceKindConstants.MON_DROP, obj_id = 25, x = 398, y = 400, level = 1 });
            // The plain FOOD object above opened FTE_MAP_ALERT_DIALOG for its details, while this
            // one, with its MON_DROP kind, is expected to open FTE_MONSTER_RES_DIALOG.
            game.Tap(map, 398, 400, "ico_tile_details");
            FTEMonsterResAlert dropped = Open<FTEMonsterResAlert>(WindowID.FTE_MONSTER_RES_DIALOG);
            // The window's rows fill in after it opens, so the count is pumped for rather than
            // read at once; exactly one row is required.
            game.Pump(() => dropped.GetComponentsInChildren<AttackMonsterItem>().Length == 1);
            Close(WindowID.FTE_MONSTER_RES_DIALOG);
            // A throne tower: the bonus it gives (GDS field_building).
            game.GoTo(400, 400, new ApiSceneObj { obj_type = (int)MapTypeConstants.THRONE_TOWER, obj_id = 26, obj_typeid = 1, x = 399, y = 401, throne_detail = new ApiThroneDetailsVO() });
            game.Tap(map, 399, 401, "ico_tile_details");
            Assert.Equal("@@common.attacktower.desc", Open<MapResourceInfo>(WindowID.MAP_RESOURCE_INFO).lblContent.text);
            Close(WindowID.MAP_RESOURCE_INFO);
        }

        /// <summary>
        /// Checks what the map's cells draw for a throne with a king and for a titled city, then
        /// for a tower in battle.
        /// </summary>
        [Fact]
        public void TheKingsCastleAndATitledLordsCastleShowOnTheMap()
        {
            // The throne held by an alliance, whose leader is king; a city whose lord holds the first title
            // (its state 6 + the title).
            Map map = game.GoTo(400, 400,
                new ApiSceneObj { obj_type = (int)MapTypeConstants.THRONE, obj_id = 27, x = 396, y = 402,
                    throne_detail = new ApiThroneDetailsVO { alliance_id = 7, alliance_tag = "KNG", alliance_icon = "010203", alliance_leader_name = "king" } },
                new ApiSceneObj { obj_type = (int)MapTypeConstants.CITY, obj_id = 28, x = 397, y = 403, level = 3, player_id = 93, player_name = "lord", states = new List<int> { 7 } });
            // Both are filled inside the pump's predicate and read once it holds.
            MapKingCastleObj king = null;
            MapCastleObj castle = null;
            // The predicate also waits for the title group to be active, since finding the castle
            // component is not enough for the title checks below.
            game.Pump(() => (king = map.hexLayer.FindCell(396, 402).GetComponentInChildren<MapKingCastleObj>()) != null
                && (castle = map.hexLayer.FindCell(397, 403).GetComponentInChildren<MapCastleObj>()) != null && castle.titleGroup.activeSelf);
            // The expected text is built with the same Utils.AddBrackets helper from the tag and
            // the leader's name, so this checks which fields reach the label, not the bracket
            // format.
            Assert.Equal(Utils.AddBrackets("KNG", "king"), king.lblKingName.text);
            // A non-null texture shows that a badge image was set on the king's cell from the
            // alliance's icon string.
            Assert.NotNull(king.badge.ico.mainTexture);
            // Compared through I18n.T, the lookup the game itself uses, rather than a literal key.
            Assert.Equal(SELSAVIO.I18N.I18n.T("title.1.name"), castle.title.lblTitle.text);
            // A throne tower in battle: no peace marker.
            map = game.GoTo(400, 400, new ApiSceneObj { obj_type = (int)MapTypeConstants.THRONE_TOWER, obj_id = 26, x = 398, y = 403, throne_detail = new ApiThroneDetailsVO { state = 1 } });
            MapThroneTowerObj tower = null;
            // The tower cell's component appears only once the new objects are drawn, hence the
            // pump.
            game.Pump(() => (tower = map.hexLayer.FindCell(398, 403).GetComponentInChildren<MapThroneTowerObj>()) != null);
            // state 1 in throne_detail is what this check takes as the tower being in battle.
            Assert.False(tower.peace.activeSelf);
        }

        /// <summary>
        /// A scout from a city's menu is followed from the request it sends, through its march line
        /// and chrome bar, to the march line menu's link.
        /// </summary>
        [Fact]
        public void ScoutSentFromACitysMenuMarchesAsASpyWhoseMenuGoesToItsEnd()
        {
            // A city of another player three cells away; level 3 matches the city of the first
            // test.
            Map map = game.GoTo(400, 400, new ApiSceneObj { obj_type = (int)MapTypeConstants.CITY, obj_id = 14, x = 399, y = 402, level = 3, player_id = 98, player_name = "target" });
            game.Tap(map, 399, 402, "ico_scout");
            ScoutView scout = Open<ScoutView>(WindowID.SCOUT_VIEW_DIALOG);
            // Set by the reply below from the request's march_type, so the test can check which
            // march kind the scout window sent.
            int sent = 0;
            // The reply echoes the sent type as sub_type and gives the job id 32 with an end at
            // the scouted city, which the worker, its bar and its menu below rely on.
            game.Answer(NetAPI.SendAPI.CREATE_MARCH, body => { sent = body.GetProperty("march_type").GetInt32(); return new ReceiveMarchJob { job = new ApiJobVO { id = 32,
                type = (int)WorkerType.MARCH, status = (int)WorkerStatus.BUSY, sub_type = sent, start_time = Settings.ServerTime, end_time = Settings.ServerTime + 3600,
                content = new Dictionary<string, object> { { "end_x", 399 }, { "end_y", 402 } } } }; });
            scout.transform.Find("btnScout").gameObject.SendMessage("OnClick");
            // The worker exists once the reply has been handled and registered under its id.
            game.Pump(() => CityProxy.Instance.getWorkerByID(32) != null);
            Assert.Equal((int)MarchSubType.SPY, sent);
            // The window closes only after the reply, so it is waited for separately.
            game.Pump(() => GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.SCOUT_VIEW_DIALOG) == null);
            // On its way, its bar in the chrome opens its line's menu, whose coordinate goes to its end.
            int now = Settings.ServerTime;
            // GoTo's own wait skips MARCH_LINE objects, which have no cell to check, so the line's
            // arrival is pumped for below.
            game.GoTo(400, 400, new ApiSceneObj { obj_type = (int)SceneObjTypeConstants.MARCH_LINE, obj_id = 42, job_id = 32, player_id = PlayerProxy.Instance.playerId,
                march_type = (int)MarchSubType.SPY, start_x = 300, start_y = 300, corner_x = 399, corner_y = 300, end_x = 399, end_y = 402, start_time = now, end_time = now + 3600 });
            // The line is keyed by its obj_id, 42, not by the worker's id.
            game.Pump(() => map.hexLayer.marchLine.marchLineDic.ContainsKey(42));
            WorkerBar bar = null;
            // The chrome keeps one bar per worker; the bar is found through the worker's id, 32,
            // which ties it to the same march.
            game.Pump(() => (bar = MainGame.Instance.chrome.workerbarDic.Values.FirstOrDefault(b => b.worker.id == 32)) != null);
            bar.gameObject.SendMessage("OnClick");
            MarchLineMenu menu = map.mapUI.circleMenu.marchLineMenu;
            // NGUI's [u] markup appears once the description holds the underlined coordinate,
            // which is what the click below is meant to hit.
            game.Pump(() => menu.gameObject.activeInHierarchy && menu.lblDesc.text.Contains("[u]"));
            menu.lblDesc.gameObject.SendMessage("OnClick");
            // The coordinate is the march's end, 399,402, not its start at 300,300, so the link
            // goes to where the spy is headed.
            game.Pump(() => MainGame.Instance.chrome.bottom.lblCoord.text == CoordUtils.FormatCoord2D(399, 402));
        }

        /// <summary>
        /// A bookmark saved from a city's menu is checked against what the request carried.
        /// </summary>
        [Fact]
        public void BookmarkWindowSavesTheCellUnderItsName()
        {
            // The reply echoes every field of the request under id 7, so the saved bookmark shows
            // exactly what the window sent, with no value of the test's own.
            game.Answer(NetAPI.SendAPI.SAVE_BOOKMARK_INFO, body => new ReceiveBookmarkVO { bookmark_info = new ApiReceiveBookMarkVO {
                id = 7, world_id = body.GetProperty("world_id").GetInt32(), x = body.GetProperty("x").GetInt32(), y = body.GetProperty("y").GetInt32(),
                name = body.GetProperty("name").GetString(), type = body.GetProperty("type").GetInt32() } });
            // The bookmark button of a city's menu, a cell that has none: the city's name offered.
            Map map = game.GoTo(400, 400, new ApiSceneObj { obj_type = (int)MapTypeConstants.CITY, obj_id = 15, x = 402, y = 399, level = 3, player_id = 97, player_name = "camp" });
            // The bookmark item is there because GoTo answered the bookmark list with none; the
            // cell then has no bookmark of its own.
            game.Tap(map, 402, 399, "ico_bookmark");
            AddBookMark content = Open<AddBookMark>(WindowID.ADD_BOOK_MARK_DIALOG);
            // The name field is filled in from the city's player_name.
            Assert.Equal("camp", content.txtName.value);

            // The toggles are indexed by the BookMarkType value, so ENEMIES picks its own toggle.
            content.toggles[(int)BookMarkType.ENEMIES].value = true;
            content.btnOK.gameObject.SendMessage("OnClick");
            // Pumped until the proxy holds the reply's id, 7.
            game.Pump(() => BookmarkProxy.Instance.BookMarkList.Any(b => b.id == 7));
            GKView.BookMarkVO saved = BookmarkProxy.Instance.GetBookMarkByXY(GKGameVO.CurrentKid, 402, 399);
            Assert.Equal("camp", saved.name);
            // The type came back through the echo, so ENEMIES here proves that the window sent the
            // chosen toggle.
            Assert.Equal(BookMarkType.ENEMIES, saved.type);
            Assert.Null(GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.ADD_BOOK_MARK_DIALOG));
        }

        /// <summary>
        /// One gathering march from choosing troops to calling them back, with the city's troops,
        /// the worker, the map and the chrome checked at each step.
        /// </summary>
        [Fact]
        public void ChosenTroopsMarchToGatherShowOnTheMapAndInTheChromeAndAreCalledBack()
        {
            // 500 troops of type 101, which every troop check below counts from.
            CityProxy.Instance.SeedTroops(new Dictionary<string, int> { { "101", 500 } });
            // Kept, so that a later GoTo loads the same tile alongside the march line.
            ApiSceneObj food = new ApiSceneObj { obj_type = (int)MapTypeConstants.FOOD, obj_id = 21, x = 404, y = 402, level = 1 };
            Map map = game.GoTo(400, 400, food);
            // The tile's info that the tap asks for: what is left to gather there.
            game.Answer(NetAPI.SendAPI.GETSCENE_INFO, body => new ServerResponseTileInfo { obj_id = 21, obj_type = food.obj_type, x = 404, y = 402, total = 90000 });
            // The menu item is clicked only once that info has reached the cell's VO (a total
            // above zero), so the troop window opens after it.
            game.Tap(map, 404, 402, "ico_occpy", () => map.hexLayer.FindCell(404, 402).VO.extraInfo.total > 0);
            SELSAVIO.SelectTroopList troops = Open<SELSAVIO.SelectTroopList>(WindowID.SELECT_TROOPS);
            // The count before the slash is what is chosen: all 500 are chosen at first; [-] is
            // NGUI's closing colour tag.
            Assert.StartsWith("500[-]/", troops.lblTroopNum.text);
            // 150 of them typed in their row.
            SelectTroopListItem row = troops.GetComponentsInChildren<SelectTroopListItem>().Single(i => i.troop != null && i.troop.type_id == 101);
            // Checked without running a frame, so the typed value updates the label at once.
            row.txtNum.value = "150";
            Assert.StartsWith("150[-]/", troops.lblTroopNum.text);
            int player = PlayerProxy.Instance.playerId;
            string sent = null;
            // The reply says that 150 left and 350 stayed, with 150 in the job's content, and it
            // records the request's troops as raw JSON.
            game.Answer(NetAPI.SendAPI.CREATE_MARCH, body => { sent = body.GetProperty("troops").GetRawText(); return new ReceiveMarchJob { job = new ApiJobVO { id = 31, type = (int)WorkerType.MARCH, status = (int)WorkerStatus.BUSY,
                sub_type = body.GetProperty("march_type").GetInt32(), start_time = Settings.ServerTime, end_time = Settings.ServerTime + 3600,
                content = new Dictionary<string, object> { { "end_x", 404 }, { "end_y", 402 }, { "troops", new Dictionary<string, int> { { "101", 150 } } } } },
                troops = new Dictionary<string, int> { { "101", 350 } } }; });
            troops.btnMarch.gameObject.SendMessage("OnClick");
            game.Pump(() => CityProxy.Instance.getWorkerByID(31) != null);
            // The troops go as a JSON object keyed by the troop type, holding exactly the typed
            // count.
            Assert.Equal("{\"101\":150}", sent);
            Assert.Null(GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.SELECT_TROOPS));
            // 350, the count in the reply, not 500 - 150 worked out by the client; both are 350
            // here.
            Assert.Equal(350, CityProxy.Instance.getAllTroops()[101]);
            // The march's bar joins the chrome as the worker is added.
            game.Pump(() => MainGame.Instance.chrome.workerbarDic.Values.Any(bar => bar.worker.id == 31));
            // The map's objects show the march on its way.
            int now = Settings.ServerTime;
            // The same food object is given again, so GoTo's cell check still passes next to the
            // line, which it skips.
            game.GoTo(400, 400, food, new ApiSceneObj { obj_type = (int)SceneObjTypeConstants.MARCH_LINE, obj_id = 41, job_id = 31, player_id = player,
                march_type = (int)MarchSubType.ATTACK, start_x = 0, start_y = 0, corner_x = 404, corner_y = 0, end_x = 404, end_y = 402, start_time = now, end_time = now + 3600 });
            // The line is keyed by its obj_id, 41.
            game.Pump(() => map.hexLayer.marchLine.marchLineDic.ContainsKey(41));
            // Arrived, the troops gather; called back from the tile's menu.
            game.GoTo(400, 400, new ApiSceneObj { obj_type = food.obj_type, obj_id = 21, x = 404, y = 402, level = 1, player_id = player, job_id = 31 });
            // Their gathering, from the tile's details (the tile's info that the tap asks for).
            game.Answer(NetAPI.SendAPI.GETSCENE_INFO, body => new ServerResponseTileInfo { obj_id = 21, obj_type = food.obj_type, x = 404, y = 402, player_id = player,
                player_name = "me", dragon_type = -1, start_time = now, end_time = now + 3600, total = 9000, res_amount = 1200, troops = new Dictionary<string, int> { { "101", 150 } } });
            // The item is clicked only after this reply's troops have reached the cell's VO.
            game.Tap(map, 404, 402, "ico_tile_details", () => map.hexLayer.FindCell(404, 402).VO.extraInfo.troops != null);
            MapGatherInfo gathering = Open<MapGatherInfo>(WindowID.MAP_GAHTER_INFO);
            // 150, the troops the reply puts on the tile.
            Assert.Equal("150", gathering.troopContent.lblDesc.text);
            Close(WindowID.MAP_GAHTER_INFO);
            long recalled = 0;
            // The reply turns job 31 into a BACK march ending in a minute, which the check below
            // waits for.
            game.Answer(NetAPI.SendAPI.MARCH_CALL_BACK, body => { recalled = body.GetProperty("jw_id").GetInt64(); return new ReceiveMarchRecallByItems { job = new ApiJobVO { id = 31,
                type = (int)WorkerType.MARCH, sub_type = (int)MarchSubType.BACK, start_time = now, end_time = now + 60, status = (int)WorkerStatus.BUSY,
                content = new Dictionary<string, object> { { "end_x", 404 }, { "end_y", 402 } } } }; });
            game.Tap(map, 404, 402, "ico_troopback");
            // Both halves must hold: the request named job 31 in jw_id, and the worker took the
            // reply's BACK sub_type.
            game.Pump(() => recalled == 31 && CityProxy.Instance.getWorkerByID(31).sub_type == (int)MarchSubType.BACK);
        }

        /// <summary>
        /// A tile with no resource on which the player's troops stay opens its troop info from the
        /// menu.
        /// </summary>
        [Fact]
        public void OwnOccupiedTilesTroopInfoShowsTheTroopsThere()
        {
            int player = PlayerProxy.Instance.playerId;
            // obj_type NONE with the player's id and a job id is the kind of cell this test
            // expects to offer ico_troop_info.
            Map map = game.GoTo(400, 400, new ApiSceneObj { obj_type = (int)MapTypeConstants.NONE, obj_id = 23, x = 397, y = 399, player_id = player, job_id = 34 });
            // The info that the tap asks for: the player's own troops there, 120 of type 101.
            game.Answer(NetAPI.SendAPI.GETSCENE_INFO, body => new ServerResponseTileInfo { obj_id = 23, x = 397, y = 399, player_id = player, player_name = "me",
                dragon_type = -1, troops = new Dictionary<string, int> { { "101", 120 } } });
            game.Tap(map, 397, 399, "ico_troop_info");
            MapResideInfo info = Open<MapResideInfo>(WindowID.MAP_RESIZE_INFO);
            // The title names the player's castle as the lord, built from two keys.
            Assert.Equal("@@common.lord: @@common.mycastle", info.troopContent.lblTitle.text);
            // The total is the sum of the reply's troops, here only 120.
            Assert.Equal("@@common.totaltroops: 120", info.troopContent.lblDesc.text);
            Close(WindowID.MAP_RESIZE_INFO);
        }

        /// <summary>
        /// An attack on a city whose power is far above the player's stops at a warning and is sent
        /// only after OK.
        /// </summary>
        [Fact]
        public void AttackOnAFarStrongerCityAsksFirstThenMarches()
        {
            // Seeded again, because the troops of earlier tests may have changed through the
            // proxy.
            CityProxy.Instance.SeedTroops(new Dictionary<string, int> { { "101", 500 } });
            Map map = game.GoTo(400, 400, new ApiSceneObj { obj_type = (int)MapTypeConstants.CITY, obj_id = 24, x = 399, y = 398, level = 3, player_id = 94, player_name = "strong" });
            // The defender's power is always more than twice the player's, whatever the player's
            // power is: for power 1000 it is 3000.
            game.Answer(NetAPI.SendAPI.OTHER_PLAYER_INFO, body => new ServerResponseOtherPlayerInfo { player_id = 94, player_name = "strong", power = PlayerProxy.Instance.Power * 2 + 1000 });
            string sent = null;
            // JsonElement's ToString gives the number's text, so this reads as the march type, a
            // space and the troops' JSON.
            game.Answer(NetAPI.SendAPI.CREATE_MARCH, body => { sent = body.GetProperty("march_type") + " " + body.GetProperty("troops").GetRawText();
                return new ReceiveMarchJob { job = new ApiJobVO { id = 36, type = (int)WorkerType.MARCH, status = (int)WorkerStatus.BUSY, sub_type = (int)MarchSubType.ATTACK,
                    start_time = Settings.ServerTime, end_time = Settings.ServerTime + 3600, content = new Dictionary<string, object> { { "end_x", 399 }, { "end_y", 398 } } },
                    troops = new Dictionary<string, int> { { "101", 0 } } }; });
            // Earlier tests may have sent CREATE_MARCH, so the count is taken before the click.
            int marches = Sent(NetAPI.SendAPI.CREATE_MARCH);
            game.Tap(map, 399, 398, "ico_attack");
            // March is clicked with the window's first choice, which sends all the troops.
            Open<SELSAVIO.SelectTroopList>(WindowID.SELECT_TROOPS).btnMarch.gameObject.SendMessage("OnClick");
            // The defender's power is over twice the player's: the code's warning, nothing sent yet.
            GKAlert alert = Open<GKAlert>(WindowID.ALERT);
            Assert.Equal("@@redconfirm.warning.power.disparity", alert.lblContent.text);
            // The count has not moved: the warning stands before the request.
            Assert.Equal(marches, Sent(NetAPI.SendAPI.CREATE_MARCH));
            alert.btnOk.gameObject.SendMessage("OnClick");
            // The march is sent and the troop window closes once the reply is handled.
            game.Pump(() => CityProxy.Instance.getWorkerByID(36) != null && GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.SELECT_TROOPS) == null);
            // All 500 are sent, since the troop window starts with every troop chosen.
            Assert.Equal((int)MarchSubType.ATTACK + " {\"101\":500}", sent);
        }

        /// <summary>
        /// With no troops, the troop window warns and its march button sends nothing.
        /// </summary>
        [Fact]
        public void NoTroopsToChooseShowTheCodesMessageAndSendNoMarch()
        {
            // A count of zero, not an empty dictionary, so type 101 is still known with none to
            // send.
            CityProxy.Instance.SeedTroops(new Dictionary<string, int> { { "101", 0 } });
            Map map = game.GoTo(400, 400, new ApiSceneObj { obj_type = (int)MapTypeConstants.WOOD, obj_id = 22, x = 398, y = 401, level = 1 });
            game.Tap(map, 398, 401, "ico_occpy");
            SELSAVIO.SelectTroopList troops = Open<SELSAVIO.SelectTroopList>(WindowID.SELECT_TROOPS);
            // The warning is active as soon as the window opens, without a pump.
            Assert.True(troops.emptyWarning.activeSelf);
            Assert.Equal("@@dialog.empty.march", troops.lblEmptyWarning.text);
            // Taken before the click to compare after it.
            int marches = Sent(NetAPI.SendAPI.CREATE_MARCH);
            troops.btnMarch.gameObject.SendMessage("OnClick");
            // The condition never holds, so all 30 of the budget are run, giving a request time to
            // appear if one is sent.
            Program.RunUntil(() => false, 30);
            Assert.Equal(marches, Sent(NetAPI.SendAPI.CREATE_MARCH));
            // Closed here, because the failed march leaves the window open.
            Close(WindowID.SELECT_TROOPS);
        }

        /// <summary>
        /// The watchtower's list of incoming marches and a march's details, then the reused list
        /// row and details page for marches on other targets.
        /// </summary>
        [Fact]
        public void WatchTowerListsTheIncomingMarchesAndShowsOnesDetails()
        {
            // A level 1 watchtower in slot 7, which the tap below finds through FindBuilding(7).
            CityProxy.Instance.SeedBuilding(new ApiBuildingVO { building_id = 50, type_id = (int)BuildingConstants.WATCHTOWER, level = 1, slot = 7 });
            // Registered before the window opens, since the list asks for it; target_objtype 2 is
            // the castle, as the loop below has it.
            game.Answer(NetAPI.SendAPI.WATER_TOWER_GET_MARCH_INFO, body => new ReceiveWatcherTowerVO { march_infos = new List<ApiMarchInfo> {
                new ApiMarchInfo { march_type = (int)MarchSubType.ATTACK, target_objtype = 2, attacker_name = "raider", attacker_x = 5, attacker_y = 6,
                    start_time = Settings.ServerTime, end_time = Settings.ServerTime + 600, troops = new Dictionary<string, int> { { "101", 50 } } } } });
            // The watchtower's menu in the city.
            if (MainGame.state != SceneState.CITY) MainGame.Instance.chrome.sceneSwitch.btnMap.gameObject.SendMessage("OnClick");
            // The chrome's map button switches to the city when the scene is the map, through the
            // same switch that GoTo uses the other way.
            City city = MainGame.Instance.city;
            // The building must also be placed, not only the city shown, before it can be tapped.
            game.Pump(() => city.gameObject.activeInHierarchy && city.buildings.FindBuilding(7) != null);
            StartedGame.TapCity(city.buildings.FindBuilding(7));
            // Read after the tap; the menu may still be hidden, so its visibility and content are
            // pumped for.
            MenuList menu = MainGame.Instance.currentMenuList;
            game.Pump(() => menu.Visible && menu.content.activeSelf);
            // Single also asserts that the menu offers the watchtower item only once.
            menu.GetComponentsInChildren<MenuListItem>().Single(i => i.ico.spriteName == "ico_watchtower").SendMessage("OnClick");
            // The list is found in the window's content, which the details page below also uses.
            WatchtowerList list = Open<WatchtowerList>(WindowID.WATER_TOWER_DIALOG);
            WatchtowerItem item = null;
            // The rows fill in from the reply, so the raider's row is waited for.
            game.Pump(() => (item = list.GetComponentsInChildren<WatchtowerItem>().FirstOrDefault(i => i.lblLordName.text == "raider")) != null);
            Assert.False(list.emptyWarning.activeSelf);
            item.gameObject.SendMessage("OnClick");
            WatchtowerDetails details = null;
            // The details page opens in the same window as the list, so it is found in that
            // window's content.
            game.Pump(() => (details = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.WATER_TOWER_DIALOG).content.GetComponentInChildren<WatchtowerDetails>()) != null && details.lbLordName.text == "raider");
            Assert.Equal("@@common.attack", details.lblMarchType.text);
            // Back in the list, a march on a food tile and then one on the castle again: the reused row and page show the castle's slot only for it.
            foreach (int target in new[] { (int)MapTypeConstants.FOOD, 2 })
            {
                // Registered before the back button, so the list's new request gets this target's
                // march; the row's name carries the target, so a stale row cannot pass the wait.
                game.Answer(NetAPI.SendAPI.WATER_TOWER_GET_MARCH_INFO, body => new ReceiveWatcherTowerVO { march_infos = new List<ApiMarchInfo> {
                    new ApiMarchInfo { march_type = (int)MarchSubType.ATTACK, target_objtype = target, attacker_name = "raider" + target, attacker_x = 5, attacker_y = 6,
                        start_time = Settings.ServerTime, end_time = Settings.ServerTime + 600, troops = new Dictionary<string, int> { { "101", 50 } } } } });
                // Back takes the window from the details page to the list.
                GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.WATER_TOWER_DIALOG).head.backButton.SendMessage("OnClick");
                game.Pump(() => (item = list.GetComponentsInChildren<WatchtowerItem>().FirstOrDefault(i => i.lblLordName.text == "raider" + target)) != null);
                // The slot is active only for the castle target, 2; the food march in the loop's
                // first pass must hide what the first raider's row showed.
                Assert.Equal(target == 2, item.slot.gameObject.activeSelf);
                item.gameObject.SendMessage("OnClick");
                // The details object found earlier is reused, so this checks the page as it is
                // shown again, with the new name.
                game.Pump(() => details.gameObject.activeInHierarchy && details.lbLordName.text == "raider" + target);
                Assert.Equal(target == 2, details.slot.gameObject.activeSelf);
            }
            // Closing the window at the end leaves no list window open for the tests after this
            // one.
            Close(WindowID.WATER_TOWER_DIALOG);
        }

        /// <summary>
        /// The bookmark list opened from the search window shows a bookmark and goes to it.
        /// </summary>
        [Fact]
        public void BookmarkListFromTheSearchWindowShowsTheBookmarksAndGoesToOne()
        {
            // No objects: the map is only shown and centred; GoTo's empty bookmark reply is
            // replaced on the next line.
            game.GoTo(400, 400);
            // A single bookmark, at 410,405, which the goto below must reach.
            game.Answer(NetAPI.SendAPI.GET_BOOKMARK_LIST, body => new ReceiveBookmarkListVO { bookmark_list = new List<ApiReceiveBookMarkVO> {
                new ApiReceiveBookMarkVO { id = 8, world_id = 1, x = 410, y = 405, name = "mine", type = (int)BookMarkType.FAVORITE } } });
            MainGame.Instance.chrome.transform.Find("bottom/bookmark/btnSearch").gameObject.SendMessage("OnClick");
            // The search window is opened through Open so that its bookmark button can be clicked.
            Open<SearchMap>(WindowID.SEARCH_MAP_DIALOG).transform.Find("btnBookmark").gameObject.SendMessage("OnClick");
            BookMarkNavigation navigation = Open<BookMarkNavigation>(WindowID.BOOKMARK_DIALOG);
            BookMarkListItem item = null;
            // Found by name, since the list may also hold rows that carry other names.
            game.Pump(() => (item = navigation.GetComponentsInChildren<BookMarkListItem>().FirstOrDefault(i => i.lblName.text == "mine")) != null);
            item.transform.Find("btnGoto").gameObject.SendMessage("OnClick");
            // The list window closes before the map moves.
            game.Pump(() => GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.BOOKMARK_DIALOG) == null);
            // The chrome's coordinate label shows where the map went.
            game.Pump(() => MainGame.Instance.chrome.bottom.lblCoord.text == CoordUtils.FormatCoord2D(410, 405));
        }

        /// <summary>
        /// The chrome's GPS board opens three lists in its window: bookmarks, resource spots and
        /// outposts.
        /// </summary>
        [Fact]
        public void GpsBoardOnTheMapOpensTheBookmarksResourceSpotsAndOutpostsInItsWindow()
        {
            // The map is shown, and GoTo's empty bookmark reply is replaced next.
            game.GoTo(400, 400);
            game.Answer(NetAPI.SendAPI.GET_BOOKMARK_LIST, body => new ReceiveBookmarkListVO { bookmark_list = new List<ApiReceiveBookMarkVO> {
                new ApiReceiveBookMarkVO { id = 9, world_id = 1, x = 420, y = 415, name = "lake", type = (int)BookMarkType.FRIEND } } });
            // The board is opened from the chrome's scene switch.
            MainGame.Instance.chrome.sceneSwitch.btnGpsList.gameObject.SendMessage("OnClick");
            GpsBoardView board = Open<GpsBoardView>(WindowID.GPS_BOARD_VIEW_DIALOG);
            Assert.Equal("@@common.bookmark", board.lblBookmarks.text);
            // The bookmark list opens in the board's window, whose content is searched below.
            board.transform.Find("btnBookmarks").gameObject.SendMessage("OnClick");
            GKWindow window = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.GPS_BOARD_VIEW_DIALOG);
            // Pumped until the bookmark named in the reply shows.
            game.Pump(() => window.content.GetComponentsInChildren<BookMarkListItem>().Any(i => i.lblName.text == "lake"));
            Close(WindowID.GPS_BOARD_VIEW_DIALOG);
            // Its resources: the server's spots.
            game.Answer(13010, body => new FindGPSListVO { gps_pos = body.GetProperty("obj_main_type").GetInt32() != 1 ? null : new List<GPSResultVO> {
                new GPSResultVO { x = 430, y = 425, type = (int)MapTypeConstants.FOOD, level = 2 } } });
            // Opened again, because Close hid the board after the bookmark list.
            MainGame.Instance.chrome.sceneSwitch.btnGpsList.gameObject.SendMessage("OnClick");
            Open<GpsBoardView>(WindowID.GPS_BOARD_VIEW_DIALOG).transform.Find("btnResources").gameObject.SendMessage("OnClick");
            // Read again, as the board's window here belongs to this opening.
            window = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.GPS_BOARD_VIEW_DIALOG);
            MapTowerItem spot = null;
            // The first row whose item group is active, which means it shows a spot.
            game.Pump(() => (spot = window.content.GetComponentsInChildren<MapTowerItem>().FirstOrDefault(i => i.item.activeSelf)) != null);
            // The row links to the spot's coordinate from the reply.
            Assert.Equal(430, spot.linkCoord.x);
            Assert.Equal(425, spot.linkCoord.y);
            Close(WindowID.GPS_BOARD_VIEW_DIALOG);
            // Its outposts: with no fog tower of the player's, the row's hint to research one.
            MainGame.Instance.chrome.sceneSwitch.btnGpsList.gameObject.SendMessage("OnClick");
            // The board opened a third time, for its outposts.
            Open<GpsBoardView>(WindowID.GPS_BOARD_VIEW_DIALOG).transform.Find("btnOutposts").gameObject.SendMessage("OnClick");
            window = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.GPS_BOARD_VIEW_DIALOG);
            // In this case a row shows its description group instead of a spot.
            game.Pump(() => (spot = window.content.GetComponentsInChildren<MapTowerItem>().FirstOrDefault(i => i.descGroup.activeSelf)) != null);
            // The text is the research hint that the comment above describes.
            Assert.Equal("@@common.notechtowerdesc", spot.lblDesc.text);
            Close(WindowID.GPS_BOARD_VIEW_DIALOG);
        }

        /// <summary>
        /// A fog tower's scan lists the cities in its range and goes to one of them.
        /// </summary>
        [Fact]
        public void FogTowersScanListsTheCitiesInItsRangeAndGoesToOne()
        {
            // A tower of the player's own, with the player's id and alliance id, so its menu
            // offers the scan.
            Map map = game.GoTo(400, 400, new ApiSceneObj { obj_type = (int)MapTypeConstants.MONSTER, obj_id = 15, obj_typeid = 19001, x = 401, y = 403, level = 1, hp = 100,
                player_id = PlayerProxy.Instance.playerId, alliance_id = PlayerProxy.Instance.allianceID, start_time = Settings.ServerTime, end_time = Settings.ServerTime + 3600 });
            // Set from the request's obj_id, so the test can check which tower was scanned.
            long tower = 0;
            // A single city in range, at 405,407, with player level 9.
            game.Answer(NetAPI.SendAPI.GET_CITY_LIST_RANGE_MAPTOWER, body => { tower = body.GetProperty("obj_id").GetInt64(); return new CityListRangeMapTower { cities = new List<ApiCityRangeTowerVO> {
                new ApiCityRangeTowerVO { x = 405, y = 407, player_id = 97, player_name = "nearby", power = 1200, city_level = 4, player_level = 9 } } }; });
            game.Tap(map, 401, 403, "ico_scan_maptower");
            FindGpsList list = Open<FindGpsList>(WindowID.GPS_FIND_LIST_DIALOG);
            MapTowerItem city = null;
            // The first row with an active item is the city's.
            game.Pump(() => (city = list.GetComponentsInChildren<MapTowerItem>().FirstOrDefault(i => i.item.activeSelf)) != null);
            // The request named the tapped tower's obj_id.
            Assert.Equal(15, tower);
            // The row's name is the player's name and then the level key with the player level,
            // not the city level.
            Assert.Equal("nearby @@common.lv9", city.lblName.text);
            city.btnGoto.gameObject.SendMessage("OnClick");
            // The list window closes before the map moves.
            game.Pump(() => GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.GPS_FIND_LIST_DIALOG) == null);
            game.Pump(() => MainGame.Instance.chrome.bottom.lblCoord.text == CoordUtils.FormatCoord2D(405, 407));
        }

        /// <summary>
        /// A merchant's market with goods priced in gold and goods priced in items, then a merchant
        /// station's income window.
        /// </summary>
        [Fact]
        public void MerchantsMarketListsItsGoodsAndSellsOne()
        {
            // Taken once, so that both merchants share the same times.
            int now = Settings.ServerTime;
            // The merchant opened a minute ago and stays open for an hour.
            Map map = game.GoTo(400, 400, new ApiSceneObj { obj_type = (int)MapTypeConstants.MONSTER, obj_id = 16, obj_typeid = 30001, x = 403, y = 399, level = 1, hp = 100,
                coc_id = 1, gen_id = 2, status = (int)MapMerchantStatus.OPEN, start_time = now - 60, end_time = now + 3600 },
                new ApiSceneObj { obj_type = (int)MapTypeConstants.MONSTER, obj_id = 17, obj_typeid = 30002, x = 401, y = 399, level = 1, hp = 100,
                coc_id = 1, gen_id = 3, status = (int)MapMerchantStatus.OPEN, start_time = now - 60, end_time = now + 3600 });
            // Set from the request's monster_id, so the test can check which merchant was asked.
            long merchant = 0;
            // The reply only gives each good's id with its c and s values; the number and price
            // checked below are not in it.
            game.Answer(13700, body => { merchant = body.GetProperty("monster_id").GetInt64(); return new ReceiveMerchantItemListVO {
                merchant_saled_list = new List<ApiMerchantItemVO> { new ApiMerchantItemVO { id = 1, c = 0, s = 1 } } }; });
            // Both merchants offer the same icon in their menus; this tap opens the market.
            game.Tap(map, 403, 399, "ico_request_gift");
            MapMarket market = Open<MapMarket>(WindowID.MAP_MARKET_DIALOG);
            MapMarketListItem good = null;
            // The rows fill in from the reply, so the first one is waited for.
            game.Pump(() => (good = market.GetComponentsInChildren<MapMarketListItem>().FirstOrDefault(i => i.ItemIndex == 0)) != null);
            // The market asked for the tapped merchant's obj_id, 16.
            Assert.Equal(16, merchant);
            Assert.Equal("5", good.lblNumber.text);
            Assert.Equal("10", good.lblPrice.text);
            // Set by the exchange's reply from merchant_item_id.
            int bought = 0;
            // The reply changes good 1 to c = 1 and s = 0, which the row below must then show as
            // bought.
            game.Answer(13701, body => { bought = body.GetProperty("merchant_item_id").GetInt32(); return new ReceiveExchangeMerchantItemVO {
                rewards = new ApiReceiveRewardsVO { inventory = new Dictionary<string, int> { { "10001", 5 } } },
                merchant_saled_list = new List<ApiMerchantItemVO> { new ApiMerchantItemVO { id = 1, c = 1, s = 0 } } }; });
            good.btnExchange.gameObject.SendMessage("OnClick");
            // Both halves must hold: good 1 was asked for, and its row now reads as bought.
            game.Pump(() => bought == 1 && good.lblLeftTime.text == "@@common.havepurchase");
            // A good priced in items: its details window lists them and its confirm buys it.
            good = market.GetComponentsInChildren<MapMarketListItem>().Single(i => i.ItemIndex == 1);
            // A good paid for in items opens a details window instead of buying at once.
            good.btnExchange.gameObject.SendMessage("OnClick");
            MapMarketDetailsView details = Open<MapMarketDetailsView>(WindowID.MAP_MARKET_DETAILS_DIALOG);
            // x2 is the count of the item that the price asks for.
            Assert.Equal("x2", details.GetComponentInChildren<ObtainItem>().lblNumber.text);
            details.btnConfirm.gameObject.SendMessage("OnClick");
            // The confirm asked for good 2 and closed the details window.
            game.Pump(() => bought == 2 && GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.MAP_MARKET_DETAILS_DIALOG) == null);
            // The market is closed before the station's menu is tapped.
            Close(WindowID.MAP_MARKET_DIALOG);
            // A merchant station: its income (GDS guard_reward) and its open time.
            game.Tap(map, 401, 399, "ico_request_gift");
            // The second merchant's menu item opens the station's income window.
            MerchantStationIncomeView station = Open<MerchantStationIncomeView>(WindowID.MAP_MERCHANT_STATION_INCOME_DIALOG);
            // The expected time goes through the game's Formatter, so only the label's key and
            // layout are checked here.
            Assert.Equal("@@common.merchant.station.income.once.time: " + Formatter.FormatTime1(3600), station.simgleTime.text);
            Assert.True(station.incomes[0].gameObject.activeSelf);
            // Only the start is compared, since the time left in the text changes as frames run.
            Assert.StartsWith("@@common.merchant.open", station.remainTime.text);
            // Closed at the end, leaving no station window for the tests after this one.
            Close(WindowID.MAP_MERCHANT_STATION_INCOME_DIALOG);
        }

        [Fact]
        public void ExploringAFoggedCellCostsItsPointsOrSendsNothingWithTooFew()
        {
            // The player, past the tutorial (only then the explore window opens), with no explore points.
            PlayerProxy.Instance.playerVO.currentViewPoint = 0;
            // A point far from the middle of the map, whose neighbour 51,50 is taken here as
            // fogged.
            Map map = game.GoTo(50, 50);
            // The map moves to 50,50 over frames, so the tap waits until the chrome shows that
            // point.
            game.Pump(() => MainGame.Instance.chrome.bottom.lblCoord.text == CoordUtils.FormatCoord2D(50, 50));
            game.Tap(map, 51, 50, "ico_mapexploer");
            // The explore window opens from the fogged cell's menu.
            ExploreView explore = Open<ExploreView>(WindowID.EXPLORE_VIEW_DIALOG);
            // The cost comes from MapFogProxy, so the check below holds for whatever the tables
            // say.
            int needed = MapFogProxy.Instance.NeedPoint(51, 50);
            // The cost shows as a negative number in the label.
            Assert.Contains("-" + needed, explore.lblExplorePoint.text);
            // Taken before the click to compare after it.
            int sent = Sent(NetAPI.SendAPI.EXPLORE_MAP_FOG);
            // With no points, the window shows its button to add points.
            game.Pump(() => explore.btnAddPoint.gameObject.activeInHierarchy);
            explore.transform.Find("btnExplore").gameObject.SendMessage("OnClick");
            // The condition never holds, so the whole budget of frames runs.
            Program.RunUntil(() => false, 30);
            Assert.Equal(sent, Sent(NetAPI.SendAPI.EXPLORE_MAP_FOG));
            // With the points, the cell is explored; the stone it finds flies up as "+500" with the stone's icon.
            PlayerProxy.Instance.playerVO.currentViewPoint = needed;
            // Read now, so the reply's resources copy the current ones.
            PlayerVO player = PlayerProxy.Instance.playerVO;
            // The reply echoes the cell with radius 2 and gives every resource as it is now except
            // stone, which is 500 higher; so if the player had 1200 stone the reply says 1700 and
            // only stone shows a gain, of +500.
            game.Answer(NetAPI.SendAPI.EXPLORE_MAP_FOG, body => new ExploreInfoVO { explore_info = new ApiMapViewPoint { x = body.GetProperty("x").GetInt32(),
                y = body.GetProperty("y").GetInt32(), radius = 2, end_time = Settings.ServerTime + 1800 }, rewards = new ApiReceiveRewardsVO { player_resource = new ApiResourceVO {
                food = player.food, wood = player.wood, stone = player.stone + 500, ore = player.ore, silver = player.silver, gold = player.gold } } });
            explore.transform.Find("btnExplore").gameObject.SendMessage("OnClick");
            // Both halves must hold: one more request went out, and the window closed.
            game.Pump(() => Sent(NetAPI.SendAPI.EXPLORE_MAP_FOG) == sent + 1 && GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.EXPLORE_VIEW_DIALOG) == null);
            // The view point is added at the explored cell itself.
            game.Pump(() => MapFogProxy.Instance.GetAllViewPoints.Any(v => v.x == 51 && v.y == 50));
            MapFlyText fly = null;
            // The fly text appears after the reply is handled, so it is found by a pump.
            game.Pump(() => (fly = UnityEngine.Object.FindObjectOfType<MapFlyText>()) != null && fly.lblNum.text == "+500");
            Assert.Equal("ico_stone", fly.sprite.spriteName);
            FlyIcon icon = null;
            // Only a FlyIcon whose sprite name is not empty counts, so icons that do not show a
            // resource are passed over.
            game.Pump(() => (icon = UnityEngine.Object.FindObjectsOfType<FlyIcon>().FirstOrDefault(i => i.sprite.spriteName != "")) != null);
            Assert.Equal("ico_stone", icon.sprite.spriteName);
        }

        /// <summary>
        /// The barbarian camp's window, its attack with no action points and then with them, after
        /// an item gives the points.
        /// </summary>
        [Fact]
        public void BarbarianCampsWindowShowsItsTroopsAndLeadsToTheAttack()
        {
            // A level 1 camp, whose level and troops the window shows.
            Map map = game.GoTo(400, 400, new ApiSceneObj { obj_type = (int)MapTypeConstants.CAMPSITE, obj_id = 18, obj_typeid = 1, x = 399, y = 400, level = 1 });
            game.Tap(map, 399, 400, "ico_attack");
            MapBarbarianCampView camp = Open<MapBarbarianCampView>(WindowID.MAP_BARBARIAN_CAMP_DIALOG);
            // Its level and troops: the reply gives the level but not the troop count, so 150
            // comes from the camp's own level.
            Assert.Equal("1", camp.lblLv.text);
            Assert.Equal("150", camp.lblTroops.text);
            // No action yet (it grows back from the sign-in): the attack pulses the add button and opens nothing.
            TweenScale pulse = camp.btnAddAction.GetComponent<TweenScale>();
            // An attack with no action.
            camp.btnAttack.gameObject.SendMessage("OnClick");
            // Read without running a frame, so the click starts the tween at once.
            Assert.True(pulse.enabled);
            // The pulse ends by itself, and no troop window has opened by then.
            game.Pump(() => !pulse.enabled);
            Assert.Null(GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.SELECT_TROOPS));
            // The add button: an action item (GDS items' type 2031), used; the server's reply gives the action.
            ItemProxy.Instance.ChangePlayerItems(new Dictionary<string, int> { { "80201", 1 } });
            // The add button opens the quick window's item use for the action item.
            camp.btnAddAction.SendMessage("OnClick");
            FastUseItemWindow items = QuickWindow.instance.content.GetComponentInChildren<FastUseItemWindow>();
            Assert.Equal("ico_action", items.ico.spriteName);
            // Read now, so the reply's config repeats the player's own fields.
            PlayerVO me = PlayerProxy.Instance.playerVO;
            string sent = null;
            // The reply repeats the player's fields so that only the camp action, now 100, and the
            // item count, now 0, change.
            game.Answer(NetAPI.SendAPI.ITEM_USE, b => { sent = b.GetProperty("item_id") + "x" + b.GetProperty("item_count");
                return new ReceiveUseItemVO { item = new Dictionary<string, int> { { "80201", 0 } }, player_config = new ApiPlayerConfig { id = me.id, name = me.name, level = me.level,
                    avatar = me.avatar, fte_step = me.fte_step, stamina = me.stamina, stamina_update = me.staminaTime, campsite_action = 100, campsite_action_time = Settings.ServerTime } }; });
            // Use sends the item with a count of one.
            items.use.gameObject.SendMessage("OnClick");
            // The action label changes once the reply's config is handled.
            game.Pump(() => camp.lblAction.text.StartsWith("100/"));
            Assert.Equal("80201x1", sent);
            // The quick window is hidden by hand before the camp's attack is clicked again.
            QuickWindow.instance.Hide();
            camp.btnAttack.gameObject.SendMessage("OnClick");
            // This time the attack opens the troop window.
            Open<SELSAVIO.SelectTroopList>(WindowID.SELECT_TROOPS);
            // The camp window closes as the troop window opens.
            Assert.Null(GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.MAP_BARBARIAN_CAMP_DIALOG));
            Close(WindowID.SELECT_TROOPS);
        }

        /// <summary>
        /// A monster above the player's research level offers no attack; another player's fog tower
        /// is attacked once.
        /// </summary>
        [Fact]
        public void AttackFromTheMonstersWindowMarchesOnAFogTowerAndNotAboveTheResearchAllowed()
        {
            // Two monsters: an ordinary one and a tower that belongs to player 95.
            Map map = game.GoTo(400, 400,
                new ApiSceneObj { obj_type = (int)MapTypeConstants.MONSTER, obj_id = 19, obj_typeid = 1, x = 402, y = 400, level = 1, hp = 100,
                    start_time = Settings.ServerTime, end_time = Settings.ServerTime + 3600 },
                new ApiSceneObj { obj_type = (int)MapTypeConstants.MONSTER, obj_id = 20, obj_typeid = 19001, x = 400, y = 401, level = 1, hp = 100,
                    player_id = 95, alliance_id = 5, start_time = Settings.ServerTime, end_time = Settings.ServerTime + 3600 });
            // A monster above what the player's research allows: the window says so and offers no attack.
            game.Tap(map, 402, 400, "ico_attack");
            // The window of the ordinary monster.
            AttackMonsterView view = Open<AttackMonsterView>(WindowID.ATTACKMONSTERVIEW_DIALOG);
            Assert.True(view.error_info.activeSelf);
            Assert.Equal("@@attack.monster.level.notenough", view.errorInfoLabel.text);
            // The button is checked through the hierarchy, so it counts as hidden even if only a
            // parent is inactive.
            Assert.False(view.transform.Find("march/attackonceBtn").gameObject.activeInHierarchy);
            Close(WindowID.ATTACKMONSTERVIEW_DIALOG);
            // Another player's fog tower: attacked once.
            string sent = null;
            // Records the request's march type and target, so the test can check what was
            // attacked.
            game.Answer(NetAPI.SendAPI.CREATE_MARCH, body => { sent = body.GetProperty("march_type") + " " + body.GetProperty("target_objid");
                return new ReceiveMarchJob { job = new ApiJobVO { id = 35, type = (int)WorkerType.MARCH, status = (int)WorkerStatus.BUSY, sub_type = (int)MarchSubType.ATTACK,
                    start_time = Settings.ServerTime, end_time = Settings.ServerTime + 3600, content = new Dictionary<string, object> { { "end_x", 400 }, { "end_y", 401 } } } }; });
            game.Tap(map, 400, 401, "ico_attack");
            // The single attack from the tower's window.
            Open<AttackMonsterView>(WindowID.ATTACKMONSTERVIEW_DIALOG).transform.Find("march/attackonceBtn").gameObject.SendMessage("OnClick");
            // Both halves must hold: the worker was added, and the window closed.
            game.Pump(() => CityProxy.Instance.getWorkerByID(35) != null && GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.ATTACKMONSTERVIEW_DIALOG) == null);
            // The target is the tower's obj_id, 20.
            Assert.Equal((int)MarchSubType.ATTACK + " 20", sent);
        }

        /// <summary>
        /// An empty cell's menu builds a fog tower through a march.
        /// </summary>
        [Fact]
        public void FogTowerBuiltFromAnEmptyCellsMenuMarchesToBuildIt()
        {
            // The research that allows one tower (GDS effect FOG_TOWER_NUMBER).
            ResearchProxy.Instance.SeedPlayerResearch("60101", 1, false);
            // No objects: the cell tapped below stays empty.
            Map map = game.GoTo(400, 400);
            // Only an empty cell offers this item in its menu.
            game.Tap(map, 402, 398, "ico_maptower");
            // The build window shows how many towers the player owns and may own.
            BuildFogTower content = Open<BuildFogTower>(WindowID.BUILD_FOG_TOWER_DIALOG);
            // 0 owned, out of the 1 that the seeded research allows.
            Assert.Equal("@@common.youown: 0/1", content.lbltowerNumber.text);
            string sent = null;
            // Records the march type, the tower id and the end cell, all in one string.
            game.Answer(NetAPI.SendAPI.CREATE_MARCH, body => { sent = body.GetProperty("march_type") + " " + body.GetProperty("tower_id") + " " + body.GetProperty("end_x") + "," + body.GetProperty("end_y");
                return new ReceiveMarchJob { job = new ApiJobVO { id = 33, type = (int)WorkerType.MARCH, status = (int)WorkerStatus.BUSY, sub_type = (int)MarchSubType.BUILD_FOG_TOWER,
                    start_time = Settings.ServerTime, end_time = Settings.ServerTime + 3600, content = new Dictionary<string, object> { { "end_x", 402 }, { "end_y", 398 } } } }; });
            // The march button sends the request.
            content.btnMarch.gameObject.SendMessage("OnClick");
            game.Pump(() => CityProxy.Instance.getWorkerByID(33) != null);
            // The end is the tapped cell, 402,398.
            Assert.Equal((int)MarchSubType.BUILD_FOG_TOWER + " 19001 402,398", sent);
            // The window closes once the reply is handled.
            game.Pump(() => GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.BUILD_FOG_TOWER_DIALOG) == null);
        }

        /// <summary>
        /// A teleport to an empty cell, asked for by an alert and then moving the city there.
        /// </summary>
        [Fact]
        public void TeleportFromAnEmptyCellsMenuAsksThenMovesTheCityThere()
        {
            // Exactly one advanced teleport item.
            ItemProxy.Instance.ChangePlayerItems(new Dictionary<string, int> { { ItemProxy.ID_ADVANCED_TELEPORT_CITY.ToString(), 1 } });
            // No objects: the cells are empty.
            Map map = game.GoTo(400, 400);
            string sent = null;
            // Records the target cell and the item used.
            game.Answer(NetAPI.SendAPI.RELOCATE_CITY, body => { sent = body.GetProperty("to_x") + "," + body.GetProperty("to_y") + " " + body.GetProperty("item_id");
                // The reply spends the item (count 0) and places the city at 397,402 with empty
                // state lists.
                return new ReceiveRelocateCityVO { item = new Dictionary<string, int> { { ItemProxy.ID_ADVANCED_TELEPORT_CITY.ToString(), 0 } },
                    city = new ReceiveInitCityVO { city_id = CityProxy.Instance.City.id, name = CityProxy.Instance.City.name, level = 1, xCoord = 397, yCoord = 402,
                        states = new List<int>(), filtered_states = new List<int>(), lock_slot = new Dictionary<string, int>() } }; });
            // Tapping the cell opens the quick window's item use.
            game.Tap(map, 397, 402, "ico_relocatecity");
            QuickWindow.instance.content.GetComponentInChildren<GetAndUseItemWindow>().use.gameObject.SendMessage("OnClick");
            // An alert stands between the use and the request.
            GKAlert alert = Open<GKAlert>(WindowID.ALERT);
            Assert.Equal("@@alert.notice.use.teleport.within", alert.lblContent.text);
            // Nothing has gone to the server before OK.
            Assert.False(game.Asked(NetAPI.SendAPI.RELOCATE_CITY));
            alert.btnOk.gameObject.SendMessage("OnClick");
            // The city moves once the reply is handled.
            game.Pump(() => CityProxy.Instance.City.xCoord == 397 && CityProxy.Instance.City.yCoord == 402);
            // The item used is the advanced teleport.
            Assert.Equal("397,402 " + ItemProxy.ID_ADVANCED_TELEPORT_CITY, sent);
            // The reply's count reaches the item proxy.
            Assert.Equal(0, ItemProxy.Instance.getPlayerItemCount(ItemProxy.ID_ADVANCED_TELEPORT_CITY));
            // The cell where the city now stands is marked as the player's own city.
            Assert.Equal((int)MapCellTypeConstants.OWN_CITY, map.hexLayer.FindCell(397, 402).VO.obj_type);
        }

        /// <summary>
        /// A teleport with no item and too little gold opens the payment window and sends nothing.
        /// </summary>
        [Fact]
        public void TeleportWithNoItemAndTooLittleGoldOpensThePaymentAndSendsNothing()
        {
            // A count of zero.
            ItemProxy.Instance.ChangePlayerItems(new Dictionary<string, int> { { ItemProxy.ID_ADVANCED_TELEPORT_CITY.ToString(), 0 } });
            // 50 gold, well under the price shown below.
            PlayerProxy.Instance.SeedResource(new ApiResourceVO { gold = 50 });
            Map map = game.GoTo(400, 400);
            // Taken before the tap to compare after it.
            int sent = Sent(NetAPI.SendAPI.RELOCATE_CITY);
            game.Tap(map, 396, 400, "ico_relocatecity");
            // With no item, the quick window offers to buy and use it for gold.
            GetAndUseItemWindow use = QuickWindow.instance.content.GetComponentInChildren<GetAndUseItemWindow>();
            // The gold price, with a thousands separator.
            Assert.Equal("2,000", use.goldNumber.text);
            // Buy and use.
            use.getUse.gameObject.SendMessage("OnClick");
            // The alert's OK, with too little gold, leads to the payment window.
            Open<GKAlert>(WindowID.ALERT).btnOk.gameObject.SendMessage("OnClick");
            // Component only waits for the window; which content it holds is not checked.
            Open<Component>(WindowID.PAYMENT_DIALOG);
            // Ten frames for any request to be sent.
            Program.RunUntil(() => false, 10);
            // No relocate request was sent.
            Assert.Equal(sent, Sent(NetAPI.SendAPI.RELOCATE_CITY));
            // Closed here, since the payment window stays open.
            Close(WindowID.PAYMENT_DIALOG);
        }

        /// <summary>
        /// The extended mini map: its resource view, its button to the player's city, a member's
        /// marker, and taps on its map.
        /// </summary>
        [Fact]
        public void MiniMapExtendedShowsTheResourceLevelsAndGoesToThePlayersCityAndToAMember()
        {
            // The map is shown first, since the mini map is tapped in the map scene.
            game.GoTo(400, 400);
            // A single member, at 300,200, which the extended view shows as a marker.
            game.Answer(16016, body => new AllianceMemberListMapPosVO { merchant_xys = new List<ApiMapViewPoint>(),
                member_pos_list = new List<AllianceMemberMapPosVO> { new AllianceMemberMapPosVO { id = 96, alliance_pos = 1, x = 300, y = 200 } } });
            // The mini map lives in the chrome.
            MiniMapView mini = MainGame.Instance.chrome.floating.miniMapView;
            // TapChrome is used to reach the map scene first.
            game.TapChrome(mini.transform.Find("extend").gameObject, SceneState.MAP);
            // Extended at its tween's end: the resource toggle, and a marker of the member's.
            game.Pump(() => mini.showResourceBtn.gameObject.activeSelf && mini.memberPosList.Count == 1);
            // The resource view's toggle.
            mini.showResourceBtn.gameObject.SendMessage("OnClick");
            // Read at once: the toggle shows the resource view without waiting a frame.
            Assert.True(mini.resourceObject.activeSelf);
            // The button to the player's city.
            mini.playerPostionBtn.gameObject.SendMessage("OnClick");
            // The coordinate is the city's, from CityProxy.
            game.Pump(() => MainGame.Instance.chrome.bottom.lblCoord.text == CoordUtils.FormatCoord2D(CityProxy.Instance.City.xCoord, CityProxy.Instance.City.yCoord));
            // The map's move asks for the markers again: the member's is tapped once it is back.
            game.Pump(() => mini.memberPosList.Count == 1);
            // A tap on the member's marker.
            mini.memberPosList[0].gameObject.SendMessage("OnClick");
            // The map goes to the member's place.
            game.Pump(() => MainGame.Instance.chrome.bottom.lblCoord.text == CoordUtils.FormatCoord2D(300, 200));
            // A finger on two cells of its map (where its markers show them: within its margin of 20, 799 steps of the rest to a cell,
            // at the cell's middle): each goes to the cell under it.
            float step = (mini.mapCollider.size.x - 40) / 799;
            foreach (Vector2 cell in new[] { new Vector2(200, 600), new Vector2(650, 150) })
            {
                // The cell's middle in the collider's local space.
                Vector3 spot = new Vector3(20 + (cell.x + 0.5f) * step, -20 - (cell.y + 0.5f) * step);
                // Through the chrome's camera, from the collider's local space to the screen.
                Vector3 finger = MainGame.Instance.chrome.chromeCamera.WorldToScreenPoint(mini.mapCollider.transform.TransformPoint(spot));
                // Both axes of the finger are checked to be on the screen.
                Assert.InRange(finger.x, 0, Screen.width);
                Assert.InRange(finger.y, 0, Screen.height);
                // A single finger pressed, a frame run, then lifted.
                Input.RaiseTouch(finger);
                EngineLoop.RunFrame();
                Input.RaiseTouch();
                // Each tap goes to the cell under it.
                game.Pump(() => MainGame.Instance.chrome.bottom.lblCoord.text == CoordUtils.FormatCoord2D((int)cell.x, (int)cell.y));
            }
            // The extend button closes the extended view.
            mini.transform.Find("extend").gameObject.SendMessage("OnClick");
            // The toggle hides as the view closes.
            game.Pump(() => !mini.showResourceBtn.gameObject.activeSelf);
        }

        /// <summary>
        /// Two fingers zoom the map out and in, with the look of two cells checked against the
        /// layer's scale.
        /// </summary>
        [Fact]
        public void TwoFingersZoomTheMapOutAndInWithinItsLimits()
        {
            // No objects: the map is only shown.
            Map map = game.GoTo(400, 400);
            // Shown, it zooms out to its nearest.
            game.Pump(() => map.hexLayer.scale == map.hexLayer.ScaleMin);
            // The map camera, through which the cells' screen distance is measured.
            Camera camera = map.mapCamera.GetComponent<Camera>();
            // How far apart two cells look on the screen.
            Func<float> apart = () => (camera.WorldToScreenPoint(map.hexLayer.FindCell(398, 400).transform.position)
                - camera.WorldToScreenPoint(map.hexLayer.FindCell(402, 400).transform.position)).magnitude;
            // The distance at the nearest zoom, the scale that every later one is compared
            // against.
            float near = apart();
            // Fingers come together: zoomed out, no further than its limit.
            StartedGame.Pinch(300, 100);
            // The scale stops at its limit, to three places.
            Assert.Equal(map.hexLayer.ScaleMax, map.hexLayer.scale, 3);
            // The screen distance shrinks by the scale, to within one place.
            Assert.Equal(near / map.hexLayer.ScaleMax, apart(), 1);
            // Fingers go apart: zoomed in as far.
            StartedGame.Pinch(100, 120);
            // The scale is the limit times the fingers' ratio, to three places.
            Assert.Equal(map.hexLayer.ScaleMax * 100 / 120, map.hexLayer.scale, 3);
            // The distance again divided by the scale now reached.
            Assert.Equal(near / map.hexLayer.scale, apart(), 1);
        }

        /// <summary>
        /// Counts the server's received requests for one command, whose entries have the form
        /// "game:" plus the number.
        /// </summary>
        private int Sent(int cmd)
        {
            // Received is locked, as StartedGame does, because the server adds to it while the
            // test reads it.
            lock (game.Server.Received) return game.Server.Received.Count(r => r == "game:" + cmd);
        }

        /// <summary>
        /// Waits until the window with this id is open and returns the first T in its content,
        /// which is null if there is none.
        /// </summary>
        private T Open<T>(string id) where T : Component
        {
            // Set by the pump's predicate and read once it holds.
            GKWindow window = null;
            // Pump fails the test if the window does not open in time.
            game.Pump(() => (window = GKFrameManager.Instance.GKFrame.getOpenWindow(id)) != null);
            // Searched in the window's content, not in its frame.
            return window.content.GetComponentInChildren<T>();
        }

        /// <summary>
        /// Hides the window and waits until the frame no longer lists it, so the next tap does not
        /// find it.
        /// </summary>
        private void Close(string id)
        {
            // Hiding may take frames to finish, so it is followed by a pump.
            GKFrameManager.Instance.Hide(id);
            // The wait ends only when the window is gone.
            game.Pump(() => GKFrameManager.Instance.GKFrame.getOpenWindow(id) == null);
        }
    }
}
