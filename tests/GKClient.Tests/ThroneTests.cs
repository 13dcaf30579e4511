/*
 * Drives the throne's map menus and windows in the shared started game: each server call gets a
 * canned reply through game.Answer, and game.Pump runs frames until the view shows that reply. The
 * grant tests go through GrantOnCityOf, which overwrites the shared player's title and returns the
 * old one so the test can put it back after its asserts. Every test closes its window and runs a
 * frame before ending, since the next test in the class starts from the same scene.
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
    /// The throne's windows in the started main scene: its info and kings, the king grants a title and a chest to a player.
    /// </summary>
    public class ThroneTests : IClassFixture<StartedGame>
    {
        private readonly StartedGame game;

        public ThroneTests(StartedGame game)
        {
            this.game = game;
        }

        /// <summary>
        /// Queries the scene each time it is called, so a call after a grant reads the rows the
        /// list shows at that moment, not an earlier array.
        /// </summary>
        private static ThroneTitleGrantItem[] Rows()
        {
            return Object.FindObjectOfType<ThroneTitleGrant>().listView.GetComponentsInChildren<ThroneTitleGrantItem>();
        }

        /// <summary>
        /// The player, made king, taps the grant on player 42's city (titled: its states' throne title) in its map menu.
        /// </summary>
        private int GrantOnCityOf(int title, int x)
        {
            // Kept so the caller can restore it; the player object is shared by every test in the
            // class.
            int own = PlayerProxy.Instance.playerVO.title;
            PlayerProxy.Instance.playerVO.title = (int)ThroneTitleType.GW;
            // The city's state is NONE_AREA plus title: title 0 gives NONE_AREA itself, which
            // opens the title grant page, and title 2 gives NONE_AREA + 2, a titled city, which
            // opens the chests' page. Because x sets both the position and the object id, the
            // calls at 399 and 401 place two distinct cities.
            Map map = game.GoTo(400, 400, new ApiSceneObj { obj_type = (int)MapTypeConstants.CITY, obj_id = 8300 + x, x = x, y = 401, level = 5,
                player_id = 42, player_name = "Ann", states = new List<int> { (int)CityStatesConstants.NONE_AREA + title } });
            game.Tap(map, x, 401, "ico_throne_tile");
            return own;
        }

        [Fact]
        public void KingGrantsATitleOncePerPlayer()
        {
            // Unix seconds; every title's end_time is set to an hour after this.
            int now = (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // The fetched titles hold one entry: the player under title 1.
            game.Answer(NetAPI.SendAPI.GET_THRONE_TITLES, body => new ReceiveThroneTitlesVO { titles = new List<ApiThroneTitlesVO> {
                new ApiThroneTitlesVO { title_id = 1, player_id = PlayerProxy.Instance.playerId, end_time = now + 3600 } } });

            // The king's grant on a player's city: the titles fetched, then the grant page.
            int own = GrantOnCityOf(0, 399);
            GKWindow window = null;
            // Stops only once the window is open and its rows are built; the lambda stores the
            // window for closing at the end.
            game.Pump(() => (window = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.THRONE_TITLE_INFO_DIALOG)) != null && Rows().Length > 0);
            ThroneTitleGrantItem[] rows = Rows();
            // Single also checks that exactly one row shows title 2's name.
            ThroneTitleGrantItem second = rows.Single(r => r.title.lblTitle.text == "title.2.name".T());
            Assert.All(rows, r => Assert.True(r.btnGrant.isEnabled));

            // Stays -1 unless the grant request reaches the reply.
            int granted = -1;
            // The reply echoes the posted title_id and player_id into a second entry named Ann, so
            // after it the proxy holds Ann under the granted title.
            game.Answer(NetAPI.SendAPI.THRONE_GRANT_TITLE, body => { granted = body.GetProperty("title_id").GetInt32();
                return new ReceiveThroneTitlesVO { titles = new List<ApiThroneTitlesVO> {
                    new ApiThroneTitlesVO { title_id = 1, player_id = PlayerProxy.Instance.playerId, end_time = now + 3600 },
                    new ApiThroneTitlesVO { title_id = body.GetProperty("title_id").GetInt32(), player_id = body.GetProperty("player_id").GetInt32(), player_name = "Ann", end_time = now + 3600 } } }; });
            second.btnGrant.gameObject.SendMessage("OnClick");
            // Reads the kingdom's throne info by GKGameVO.kid; combined with the check that 2 was
            // granted, the title posted as 2 is read back as QW.
            game.Pump(() => ThroneBattleProxy.Instance.GetThroneInfoByKid(GKGameVO.kid).titles.Single(t => t.titleType == ThroneTitleType.QW).playerName == "Ann");
            Assert.Equal(2, granted);

            // The player now holds a title: no other can be granted.
            rows = Rows();
            // One title per player: after the grant, every row's button is off, not only the
            // granted one.
            Assert.All(rows, r => Assert.False(r.btnGrant.isEnabled));
            Assert.Equal("common.havegranttitle".T(), rows.Single(r => r.title.lblTitle.text == "title.2.name".T()).lblGrantTitle.text);
            window.CloseWindow();
            // Runs a frame so the window's close takes effect before the title is restored and the
            // next test starts.
            EngineLoop.RunFrame();
            PlayerProxy.Instance.playerVO.title = own;
        }

        [Fact]
        public void ThroneInfoShowsTheKingAndThePastKings()
        {
            // The throne's detail: Bob of Lions is king, with a start time an hour ahead.
            game.Answer(NetAPI.SendAPI.GET_THRONE_DETAIL, body => new ReceiveThroneDetailsVO { throne_detail = new ApiThroneDetailsVO {
                alliance_id = 5, alliance_name = "Lions", alliance_tag = "LN", alliance_icon = "[1,1,1]", alliance_leader_id = 7, alliance_leader_name = "Bob",
                start_time = (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 3600 } });
            // Two past kings; the second has no alliance tag.
            game.Answer(NetAPI.SendAPI.GET_THRONE_KING_LIST, body => new ReceiveThroneKingListVO { king_history = new List<ApiThroneKingVO> {
                new ApiThroneKingVO { player_id = 7, player_name = "Bob", alliance_tag = "LN" }, new ApiThroneKingVO { player_id = 8, player_name = "Eve" } } });

            // The throne's menu on the map: its info, with the king.
            // (Its menu has no coordinates for a title.)
            Map map = game.GoTo(400, 400, new ApiSceneObj { obj_type = (int)MapTypeConstants.THRONE, obj_id = 8302, x = 400, y = 399, throne_detail = new ApiThroneDetailsVO() });
            game.Tap(map, 400, 399, "ico_throne_info", title: string.Empty);
            game.Pump(() => GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.THRONE_INFO_DIALOG) != null);
            ThroneInfo info = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.THRONE_INFO_DIALOG).content.GetComponentInChildren<ThroneInfo>();
            // Waits for the info's bottom part before reading its labels.
            game.Pump(() => info.info.bottom.activeSelf);
            Assert.Equal("Bob", info.info.lblPlayerName.text);
            Assert.Equal("Lions", info.info.lblAllianceName.text);

            // The kings' tab: the past kings.
            info.tabKingList.gameObject.SendMessage("OnClick");
            // Two rows, one for each king in the reply.
            game.Pump(() => info.kings.listView.GetComponentsInChildren<KingListItem>().Length == 2);
            // Contains, because the row's label need not hold the name alone.
            Assert.Contains(info.kings.listView.GetComponentsInChildren<KingListItem>(), k => k.lblPlayerName.text.Contains("Eve"));
            info.window.CloseWindow();
            EngineLoop.RunFrame();
        }

        [Fact]
        public void KingGrantsAChestOfHisGiftsWhileAnyIsLeft()
        {
            game.Answer(NetAPI.SendAPI.GET_THRONE_TITLES, body => new ReceiveThroneTitlesVO { titles = new List<ApiThroneTitlesVO>() });
            // One chest, 10002, with 3 left.
            game.Answer(NetAPI.SendAPI.GET_THRONE_GIFTS, body => new ReceiveThroneGiftsVO { king_gifts = new List<ApiThroneGiftVO> { new ApiThroneGiftVO { gift_id = 10002, left_num = 3 } } });

            // The king's grant on a titled player's city opens the chests' page.
            int own = GrantOnCityOf(2, 401);
            ThroneTitleInfoGiftItem chest = null;
            // Waits for both the chests' page and its first item, keeping the item.
            game.Pump(() => Object.FindObjectOfType<ThroneTitleInfoGift>() != null
                && (chest = Object.FindObjectOfType<ThroneTitleInfoGift>().listView.GetComponentInChildren<ThroneTitleInfoGiftItem>()) != null);
            // Three left of three.
            Assert.Equal("(3/3)", chest.lblNumber.text);
            Assert.Equal("5", chest.grid.GetComponentInChildren<ThroneTitleInfoGiftGridItem>().lblNumber.text);
            Assert.True(chest.btnGrant.isEnabled);

            int sent = -1;
            // The reply lowers left_num to 2 and sets got to 1.
            game.Answer(NetAPI.SendAPI.THRONE_GRANT_GIFT, body => { sent = body.GetProperty("chest_id").GetInt32();
                return new ReceiveThroneGiftsVO { king_gifts = new List<ApiThroneGiftVO> { new ApiThroneGiftVO { gift_id = 10002, left_num = 2, got = 1 } } }; });
            chest.btnGrant.gameObject.SendMessage("OnClick");
            game.Pump(() => chest.lblNumber.text == "(2/3)");
            Assert.Equal(10002, sent);
            // With got at 1 the chest can't be granted again.
            Assert.False(chest.btnGrant.isEnabled);
            Assert.Equal("common.havegrantgift".T(), chest.lblGrant.text);
            GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.THRONE_TITLE_INFO_DIALOG).CloseWindow();
            EngineLoop.RunFrame();
            PlayerProxy.Instance.playerVO.title = own;
        }

        [Fact]
        public void TheKingChoosesTheKingdomsFlagFromTheThronesMenuAndSavesIt()
        {
            // The player is king; the throne at peace, its menu without a title.
            PlayerProxy.Instance.playerVO.title = 1;
            Map map = game.GoTo(400, 400, new ApiSceneObj { obj_type = (int)MapTypeConstants.THRONE, obj_id = 29, x = 396, y = 402, throne_detail = new ApiThroneDetailsVO() });
            // The throne's menu has no coordinate title, hence the empty title.
            game.Tap(map, 396, 402, "ico_throne_selectflag", title: string.Empty);
            GKWindow window = null;
            game.Pump(() => (window = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.THRONE_SELECT_FLAG_DIAlOG)) != null);
            ThroneSelectFlag flags = window.content.GetComponentInChildren<ThroneSelectFlag>();
            // The kingdom's flag (none yet) can't be saved again.
            flags.buttons.transform.Find("un").gameObject.SendMessage("OnClick");
            // The flag chosen equals the kingdom's current one (none), so there is nothing to
            // save.
            Assert.False(flags.btnSave.isEnabled);

            int chosen = -1;
            // Records the posted flag and answers with an empty response.
            game.Answer(NetAPI.SendAPI.THRONE_CHOOSE_KING_FLAG, body => { chosen = body.GetProperty("flag").GetInt32(); return new ServerResponseVO(); });
            flags.buttons.transform.Find("1").gameObject.SendMessage("OnClick");
            // Flag 1 differs from the current one, so saving is allowed.
            Assert.True(flags.btnSave.isEnabled);
            flags.btnSave.gameObject.SendMessage("OnClick");
            // The success toast is the sign that the save's reply came back.
            game.Pump(() => Object.FindObjectsOfType<ToasterView>().Any(t => t.lblMsg.text == I18n.T("toaster.selectkingflag.success")));
            Assert.Equal(1, chosen);
            window.CloseWindow();
        }
    }
}
