/*
 * Drives the reward windows of the shared started game through their UI and checks both what they
 * show and what they ask the server. Each test registers a canned answer with game.Answer before
 * the click that sends its request, and clicks by sending OnClick. It then lets the scene catch up
 * with game.Pump and a condition or with EngineLoop.RunFrame, and uses game.Asked to prove a
 * request was never sent. The StartedGame fixture is one instance for every test of the class, so
 * state such as ItemProxy's item counts carries from test to test, and each test closes its window
 * at the end.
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
    /// Rewards collected through their windows in the started main scene: the castle-level
    /// achievements, the daily login chests and the seven-day login.
    /// </summary>
    public class RewardTests : IClassFixture<StartedGame>
    {
        /// <summary>
        /// One instance shared by all tests of this class through IClassFixture.
        /// </summary>
        private readonly StartedGame game;

        public RewardTests(StartedGame game)
        {
            this.game = game;
        }

        /// <summary>The city's big ship tapped, then its menu's item of the given icon.</summary>
        private void BigShip(string ico)
        {
            StartedGame.TapCity(MainGame.Instance.city.bigShip);
            MenuList menu = MainGame.Instance.currentMenuList;
            MenuListItem item = null;
            // The condition assigns item as it tests it, so when the pump ends item is the first
            // menu entry whose icon sprite name equals ico.
            game.Pump(() => menu.Visible && (item = menu.GetComponentsInChildren<MenuListItem>().FirstOrDefault(i => i.ico.spriteName == ico)) != null);
            // Calls the item's OnClick handler by name through SendMessage.
            item.SendMessage("OnClick");
        }

        [Fact]
        public void CastleLevelAchievementIsCollectedOnceReachedAndNotBefore()
        {
            // Level 1 reached, level 5 not yet (the GDS rows of Data/GDS_level_achievement).
            game.Answer(13601, body => new CastleAchievementListVO { achievement_list = new List<CastleAchievementVO> {
                new CastleAchievementVO { aid = 1, status = 1, val = 1, cval = 1 }, new CastleAchievementVO { aid = 2, status = 0, val = 5, cval = 1 } } });
            // The big ship's growth fund.
            BigShip("ico_castle_rewards");
            GKWindow window = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.CASTLELEVELACHIEVEMENTVIEW_DIALOG);
            CastleLevelAchievementView view = window.content.GetComponentInChildren<CastleLevelAchievementView>();
            CastleLevelAchievementItem[] items = null;
            // Pumps until both rows of the 13601 answer are built; items keeps the array of the
            // last check.
            game.Pump(() => (items = view.listView.GetComponentsInChildren<CastleLevelAchievementItem>()).Length == 2);
            // Rows are told apart by the end of their progress label, /1 and /5, matching val 1
            // and val 5 of the answer; Single throws if no row or more than one row matches.
            CastleLevelAchievementItem reached = items.Single(i => i.lblPercent.text.EndsWith("/1"));
            CastleLevelAchievementItem notYet = items.Single(i => i.lblPercent.text.EndsWith("/5"));
            // Trim strips any x or + from both ends, so a label of 2, x2 or +2 all compare equal
            // to 2.
            Assert.Equal("2", reached.gridItemBoard.GetComponentInChildren<RewardListItem>().lblNumber.text.Trim('x', '+'));

            // One not yet reached can't be collected: nothing is asked.
            notYet.button.gameObject.SendMessage("OnClick");
            // One frame runs so that any request the click had queued would be sent before Asked
            // is checked.
            EngineLoop.RunFrame();
            Assert.False(game.Asked(13602));

            // Registered before the click so the claim finds its answer: aid 1 turns to status 2
            // and the rewards grant 2 of item 10001.
            game.Answer(13602, body => new ClaimCastleAchievementVO {
                achievement_list = new List<CastleAchievementVO> {
                    new CastleAchievementVO { aid = 1, status = 2, val = 1, cval = 1 }, new CastleAchievementVO { aid = 2, status = 0, val = 5, cval = 1 } },
                rewards = new ApiReceiveRewardsVO { inventory = new Dictionary<string, int> { { "10001", 2 } } } });
            reached.button.gameObject.SendMessage("OnClick");
            // The rows are queried again on each check rather than reusing items, and the pump
            // ends once the 2 items are held and some row's button reads the translated claimed
            // text.
            game.Pump(() => ItemProxy.Instance.getPlayerItemCount(10001) == 2
                && view.listView.GetComponentsInChildren<CastleLevelAchievementItem>().Any(i => i.lblButton.text == "common.claimed".T()));
            // Closed so the next test of the shared fixture starts without this window open.
            window.OnClose();
        }

        /// <summary>
        /// Current Unix time in whole seconds, the scale the chests' end_time values are built on
        /// here.
        /// </summary>
        private static int Now()
        {
            return (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        /// Three chests of types 1 to 3; only the bronze one, type 1, takes the end time under
        /// test, while the other two end 3600 seconds from now. Chests(Now() + 600), for example,
        /// leaves bronze 600 seconds away.
        /// </summary>
        private static List<ApiLoginChestVO> Chests(int bronzeEnd)
        {
            return new List<ApiLoginChestVO> { new ApiLoginChestVO { chest_type = 1, end_time = bronzeEnd, max_count = 5 },
                new ApiLoginChestVO { chest_type = 2, end_time = Now() + 3600 }, new ApiLoginChestVO { chest_type = 3, end_time = Now() + 3600, max_count = 1 } };
        }

        [Fact]
        public void DailyLoginChestOpensOnceItsTimeHasComeAndNotBefore()
        {
            // The bronze chest's time not yet come: its button is off and a click asks nothing.
            game.Answer(13310, body => new ReceiveLoginChestVO { chest_list = Chests(Now() + 600) });
            // Called so the proxy loads the chest list answered above; the pump waits for three
            // chests with bronze still counting down.
            ActivityLoginProxy.Instance.CheckResetTime();
            game.Pump(() => ActivityLoginProxy.Instance.LoginChests != null && ActivityLoginProxy.Instance.LoginChests.Count == 3 && ActivityLoginProxy.Instance.LoginChests[0].LeftTime > 0);
            // No growth fund to offer: the window's banner is the time cards', shown with its text once its picture came.
            game.Answer(13601, body => new CastleAchievementListVO { achievement_list = new List<CastleAchievementVO>() });
            game.TapChrome(MainGame.Instance.chrome.rightLayout.btnChest.gameObject);
            GKWindow window = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.ACTIVITY_LOGIN_DIALOG);
            ActivityLoginView view = window.content.GetComponentInChildren<ActivityLoginView>();
            Assert.Equal("common.bronze.chest".T(), view.bronzeChest.lblName.text);
            game.Pump(() => view.GetComponentsInChildren<ActivityLoginAdvertItem>().Any(banner => banner.lblDesc.gameObject.activeSelf));
            Assert.False(view.bronzeChest.btnOpen.isEnabled);
            view.bronzeChest.btnOpen.gameObject.SendMessage("OnClick");
            EngineLoop.RunFrame();
            Assert.False(game.Asked(13311));

            // Its time come: opening it adds the reward and the next chest's time shows.
            game.Answer(13310, body => new ReceiveLoginChestVO { chest_list = Chests(Now() - 1) });
            // The list is now answered with bronze ending one second ago, so after this second
            // check its button must turn on.
            ActivityLoginProxy.Instance.CheckResetTime();
            game.Pump(() => view.bronzeChest.btnOpen.isEnabled);
            // The open answer pushes bronze 600 seconds out again, which is why the button has to
            // go off once the 3 items of 10002 arrive.
            game.Answer(13311, body => new ReceiveOpenChestVO { chest_list = Chests(Now() + 600),
                rewards = new ApiReceiveRewardsVO { inventory = new Dictionary<string, int> { { "10002", 3 } } } });
            view.bronzeChest.btnOpen.gameObject.SendMessage("OnClick");
            game.Pump(() => ItemProxy.Instance.getPlayerItemCount(10002) == 3 && !view.bronzeChest.btnOpen.isEnabled);
            window.OnClose();
        }

        [Fact]
        public void SevenDayLoginRewardIsClaimedOnceADay()
        {
            // Seven entries, all of item 10001, with counts 1 to 7, so the cell at index i shows i
            // + 1 and cell 2 reads 3.
            List<SevenDaysItemVO> items = Enumerable.Range(0, 7).Select(i => new SevenDaysItemVO { id = 10001, count = i + 1 }).ToList();
            game.Answer(13800, body => new SevenDaysServerVO { day = 2, can_cliam = 1, itemlist = items });
            BigShip("ico_sevendays");
            GKWindow window = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.SEVENDAYS_LOGIN_DIALOG);
            SevenDaysLoginView view = window.content.GetComponentInChildren<SevenDaysLoginView>();
            game.Pump(() => view.cells[2].lblCount.text == "3");
            Assert.True(view.btnClaim.isEnabled);
            // With day 2, the claimed tag already shows on cell 1 and not yet on cell 2.
            Assert.True(view.cells[1].ClaimTag.gameObject.activeSelf);
            Assert.False(view.cells[2].ClaimTag.gameObject.activeSelf);

            int day = -1;
            // Captures the day field of the claim's request body, so the test can check it was 2.
            game.Answer(13801, body => { day = body.GetProperty("day").GetInt32(); return new SevenDaysClaimServerVo {
                rewards = new ApiReceiveRewardsVO { inventory = new Dictionary<string, int> { { "10001", 7 } } } }; });
            view.btnClaim.gameObject.SendMessage("OnClick");
            game.Pump(() => ItemProxy.Instance.getPlayerItemCount(10001) == 7 && view.cells[2].ClaimTag.gameObject.activeSelf);
            Assert.Equal(2, day);
            Assert.False(view.btnClaim.isEnabled);
            Assert.False(SevenDaysLoginProxy.Instance.isSevenDaysLoginClaimed);
            window.OnClose();
        }
    }
}
