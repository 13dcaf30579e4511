/*
 * Drives the activity windows of the started main scene in xUnit tests that share one StartedGame.
 * Each test first registers with game.Answer the replies to the activity list, an activity's
 * detail and its log, keyed by the NetAPI request and built from the request body. It then taps
 * the chrome's event, kingdom-versus-kingdom or top-up entry, waits with game.Pump on a condition
 * the reply should bring about, and checks the labels the views fill. Each activity is built to
 * start a minute before Now() and end an hour after it, so it is under way while the test runs.
 * Because all tests of the class use one started game, each test closes the windows it opened with
 * OnClose and then one frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GKServer;
using SELSAVIO.I18N;
using UnityEngine;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// The activities through the chrome's event button in the started main scene: the list that the
    /// server's reply gives and an activity's detail.
    /// </summary>
    public class ActivityTests : IClassFixture<StartedGame>
    {
        /// <summary>
        /// The class fixture, which xUnit creates once and hands to every test of this class, so
        /// state left by one test is seen by the next.
        /// </summary>
        private readonly StartedGame game;

        public ActivityTests(StartedGame game)
        {
            this.game = game;
        }

        /// <summary>
        /// Current Unix time in seconds, cast to int because the server objects' start_time and
        /// end_time are ints; the tests build times as offsets from it, such as Now() - 60.
        /// </summary>
        private static int Now()
        {
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        [Fact]
        public void ListShowsTheRunningActivitiesAndOneOpensItsDetail()
        {
            // Two running activities: event 7 of type PRE, with no ext, and event 3 of type SOLO
            // with 40 points and stages at 100 and 200.
            game.Answer(NetAPI.SendAPI.GET_ACTIVITY_LIST, body => new ActivityListServerVO { list = new List<ActivityServerVO> {
                new ActivityServerVO { event_id = 7, event_type = (int)ACTIVITY_TYPE.PRE, start_time = Now() - 60, end_time = Now() + 3600 },
                new ActivityServerVO { event_id = 3, event_type = (int)ACTIVITY_TYPE.SOLO, start_time = Now() - 60, end_time = Now() + 3600,
                    ext = new ActivityServerVO.Ext { key_id = 9, point = 40, req_point = new List<int> { 100, 200 } } } } });

            // The chrome's event button opens ACTIVITY_DIALOG, and the navigation inside it asks
            // for the list registered above.
            game.TapChrome(MainGame.Instance.chrome.rightLayout.btnEvent.gameObject);
            GKWindow window = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.ACTIVITY_DIALOG);
            ActivityNavigation list = window.content.GetComponentInChildren<ActivityNavigation>();
            // activity_list stays null until the list reply has reached the navigation, so the
            // rows are only read after this.
            game.Pump(() => list.activity_list != null);

            ActivityMenuItem[] items = list.menuListView.GetComponentsInChildren<ActivityMenuItem>();
            // The reply gives event 7 first, but the menu is expected to show event 3 first; each
            // row's sub-name is the localized "event.<id>.name".
            Assert.Equal(new[] { "event.3.name".T(), "event.7.name".T() }, items.Select(i => i.lblSubName.text));
            // The first row is event 3, and its slider label is that activity's ext.point of 40.
            Assert.Equal("40", items[0].lblSlider.text);
            // With rows present, the empty-list marker stays hidden.
            Assert.False(list.empty.gameObject.activeSelf);

            // The announced activity opens its detail in the same window.
            items[1].gameObject.SendMessage("OnClick");
            // The PRE activity's detail is looked up in the content of the same window, not in a
            // new one.
            ActivityPreDetailView detail = window.content.GetComponentInChildren<ActivityPreDetailView>();
            Assert.Equal("event.7.name".T(), detail.lblTitle.text);
            // The window is closed and one frame is run, so the next test of the class does not
            // find this dialog still open.
            window.OnClose();
            EngineLoop.RunFrame();
        }

        [Fact]
        public void DetailShowsThePointsAndRewardsAndTheRankingsWithTheirRewards()
        {
            // A single SOLO activity with 150 points and stages at 100 and 200; 150 is past the
            // first stage but short of the second.
            game.Answer(NetAPI.SendAPI.GET_ACTIVITY_LIST, body => new ActivityListServerVO { list = new List<ActivityServerVO> {
                new ActivityServerVO { event_id = 3, event_type = (int)ACTIVITY_TYPE.SOLO, start_time = Now() - 60, end_time = Now() + 3600,
                    ext = new ActivityServerVO.Ext { key_id = 9, point = 150, req_point = new List<int> { 100, 200 } } } } });
            // The detail reply echoes the id the client asked for. Each reward string is a list of
            // triples; the tag check below shows that the last number of a triple is the count, as
            // stage two's "{{1,10001,2}}" is shown as "x2". Rankings 1 to 1 and 2 to 10 each have
            // their own reward list.
            game.Answer(NetAPI.SendAPI.GET_ACTIVITY_GDS, body => new Activity_PaymentDataServerVO { id = body.GetProperty("id").GetInt64(),
                demande = new List<Activity_PaymentDemandeServerVO> { new Activity_PaymentDemandeServerVO { id = 1, point = 5, current_point = 150, max_point = 1000 } },
                alliance_list = new List<Activity_PaymentAlliancePointServerVO>(),
                reward_content = new List<string> { "{{1,10001,1}}", "{{1,10001,2}}" },
                order_reward_range = new List<string> { "{1,1}", "{2,10}" }, order_reward_content = new List<string> { "{{1,10001,30}}", "{{1,10002,5},{1,10001,10}}" } });

            game.TapChrome(MainGame.Instance.chrome.rightLayout.btnEvent.gameObject);
            GKWindow window = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.ACTIVITY_DIALOG);
            ActivityNavigation list = window.content.GetComponentInChildren<ActivityNavigation>();
            // Waits for the list reply, then clicking the only row asks for the detail answered
            // above.
            game.Pump(() => list.activity_list != null);
            list.menuListView.GetComponentInChildren<ActivityMenuItem>().gameObject.SendMessage("OnClick");
            ActivityPaymentView detail = null;
            // The payment view appears only after the detail reply, so it is captured inside the
            // wait condition.
            game.Pump(() => (detail = window.content.GetComponentInChildren<ActivityPaymentView>()) != null);

            // The details tab: the player's points, how points are got, the first place's rewards.
            ActivityTabEventView details = detail.Activity_tab_event;
            // The player's points, 150; the list's ext.point and the demande's current_point are
            // both 150 here.
            Assert.Equal("150", details.first_lblPoint.text);
            // The demande row's point of 5 is shown with a plus sign.
            Assert.Equal("+5", details.second_list.GetComponentInChildren<ActivityPointItem>().lblValue.text);
            // The first ranking's first reward, "{{1,10001,30}}", is shown as its count with an x.
            Assert.Equal("x30", details.fourth_list.GetComponentInChildren<ActivityLeaderRewardItem>().lblCount.text);

            // The second stage's tag on the points bar: the gift it gives.
            details.m_slider.m_body.transform.Find("1").gameObject.SendMessage("OnClick");
            // The tag opens the obtain dialog showing that stage's gift, once it has been built.
            game.Pump(() => GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.OBTAIN_DIALOG) != null);
            ObtainView gift = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.OBTAIN_DIALOG).content.GetComponentInChildren<ObtainView>();
            // Single() also checks that the stage lists exactly one reward: stage two's
            // "{{1,10001,2}}", shown as "x2".
            Assert.Equal("x2", gift.listView.VisibleItems.Cast<ObtainItem>().Single().lblNumber.text);
            // Confirming closes the obtain dialog; the wait below makes sure it is gone before the
            // rankings are opened.
            gift.btnConfirm.gameObject.SendMessage("OnClick");
            game.Pump(() => GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.OBTAIN_DIALOG) == null);

            // More rewards: the rankings with their rewards.
            details.fourth_check_more.gameObject.SendMessage("OnClick");
            // The ranking rewards replace the detail inside the same activity window.
            ActivityRewardDisplayView rewards = window.content.GetComponentInChildren<ActivityRewardDisplayView>();
            ActivityRewardDisplayItem[] ranks = rewards.listView.GetComponentsInChildren<ActivityRewardDisplayItem>();
            // Each range string gives a rank label: "{1,1}" becomes "1", and "{2,10}" becomes
            // "2~10", which fills the number parameter of the same localized text.
            Assert.Equal(new[] { "event.rewardlist.number".T(new Dictionary<string, object> { { "number", "1" } }),
                "event.rewardlist.number".T(new Dictionary<string, object> { { "number", "2~10" } }) }, ranks.Select(r => r.lblRank.text));
            // The second ranking's content "{{1,10002,5},{1,10001,10}}" holds two triples, so two
            // reward items are shown.
            Assert.Equal(2, ranks[1].grid.GetComponentsInChildren<ActivityCommonRewardItem>().Length);

            // Back on the detail, the log tab: the last rounds' rankings.
            game.Answer(NetAPI.SendAPI.GET_ACTIVITY_LOG, body => new Activity_PaymentListLogVO { list = new List<Activity_PaymentLogServerVO> {
                new Activity_PaymentLogServerVO { id = 2, start_time = Now() - 86400, end_time = Now() - 3600, world_rank = new List<int>(),
                    leaderboard = new List<Activity_PaymentPlayerServerVO> { new Activity_PaymentPlayerServerVO { p_id = 5, name = "Ann", order = 1,
                        items = new Dictionary<string, int> { { "10001", 30 } } } } } } });
            // The log reply above is registered before the tab is opened. It holds one finished
            // round, which ended an hour ago, with Ann first and 30 of item 10001. Back leaves the
            // reward list for the detail again.
            window.head.backButton.SendMessage("OnClick");
            // The tab is found by its id "tab_log", and clicking it asks for the log.
            detail.tabPage.tab.GetTabById("tab_log").gameObject.SendMessage("OnClick");
            // The log's rows exist only once the reply has arrived.
            game.Pump(() => detail.Activity_tab_log.listView.GetComponentInChildren<ActivityLogItem>() != null);
            // At least one sub-row of the round names Ann, the reply's only leaderboard entry.
            Assert.Contains(detail.Activity_tab_log.listView.GetComponentsInChildren<ActivityLogSubItem>(), i => i.lblName.text.Contains("Ann"));
            window.OnClose();
            EngineLoop.RunFrame();
        }

        /// <summary>
        /// Builds a detail reply for the given id with no point sources and no alliance points, two
        /// stage rewards and one ranking; world_rank_info is null unless kingdoms are passed in.
        /// </summary>
        private static Activity_PaymentDataServerVO Info(long id, List<Activity_kvk_info> kingdoms = null)
        {
            return new Activity_PaymentDataServerVO { id = id, world_rank_info = kingdoms,
                demande = new List<Activity_PaymentDemandeServerVO>(), alliance_list = new List<Activity_PaymentAlliancePointServerVO>(),
                reward_content = new List<string> { "{{1,10001,1}}", "{{1,10002,2}}" },
                order_reward_range = new List<string> { "{1,1}" }, order_reward_content = new List<string> { "{{1,10001,30}}" } };
        }

        [Fact]
        public void ChromeOpensTheKingdomVersusKingdomAndTheTopUpActivities()
        {
            // A KINGDOM activity (event 5, 10 points) and the top-up activity, whose id is
            // ACTIVITY_STAGE.TOP_UP_ID, with 300 points against stages at 100 and 500.
            game.Answer(NetAPI.SendAPI.GET_ACTIVITY_LIST, body => new ActivityListServerVO { list = new List<ActivityServerVO> {
                new ActivityServerVO { event_id = 5, event_type = (int)ACTIVITY_TYPE.KINGDOM, start_time = Now() - 60, end_time = Now() + 3600,
                    ext = new ActivityServerVO.Ext { key_id = 11, point = 10, req_point = new List<int> { 100, 200 } } },
                new ActivityServerVO { event_id = ACTIVITY_STAGE.TOP_UP_ID, event_type = (int)ACTIVITY_TYPE.SOLO, start_time = Now() - 60, end_time = Now() + 3600,
                    ext = new ActivityServerVO.Ext { key_id = 12, point = 300, req_point = new List<int> { 100, 500 } } } } });
            // Both detail requests get Info for the id asked, each with the same two kingdoms:
            // Ann's kingdom 1 with 300 points and Bob's kingdom 2 with 100.
            game.Answer(NetAPI.SendAPI.GET_ACTIVITY_GDS, body => Info(body.GetProperty("id").GetInt64(), new List<Activity_kvk_info> {
                new Activity_kvk_info { id = 1, king_name = "Ann", point = 300 }, new Activity_kvk_info { id = 2, king_name = "Bob", point = 100 } }));

            // The kingdom-versus-kingdom activity, its entry shown while the cross-kingdom war is open: the two kingdoms' points side by side.
            CrossKVKProxy.Instance.SeedCrossServer(new kvkCrossDataVO { is_open = 1, cross_world_list = new List<int> { GKGameVO.kid }, start_time = Now() - 60, end_time = Now() + 3600 }, false);
            // The cross-kingdom data seeded just above is open, under way and lists the player's
            // own kingdom. The tap goes to the chrome's KVK time label itself.
            game.TapChrome(MainGame.Instance.chrome.rightLayout.lblKVKTime.gameObject);
            GKWindow window = null;
            // The window reference is assigned inside the condition, so it is set once
            // ACTIVITY_KVK_DIALOG is open.
            game.Pump(() => (window = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.ACTIVITY_KVK_DIALOG)) != null);
            ActivityTabEventView details = window.content.GetComponentInChildren<ActivityPaymentView>().Activity_tab_event;
            Assert.True(details.crossbody.activeSelf);
            // The kingdoms' scores appear in the reply's order, 300 then 100.
            Assert.Equal(new[] { "300", "100" }, details.kvkItems.Select(k => k.crossleft_score.text));
            // The second kingdom's name ends with the king's name and the kingdom id, "Bob #2".
            Assert.EndsWith("Bob #2", details.kvkItems[1].crossleft_kingdomname.text);
            window.OnClose();
            EngineLoop.RunFrame();

            // The top-up activity: a tier the purchases reached shows claimed, the next one the buy button.
            game.TapChrome(MainGame.Instance.chrome.rightLayout.lblTopUp.gameObject);
            game.Pump(() => (window = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.ACTIVITY_TOPUP_DIALOG)) != null);
            ActivityTopUpView topUp = window.content.GetComponentInChildren<ActivityTopUpView>();
            // The purchased value is the top-up activity's ext.point, 300.
            Assert.Equal("300", topUp.lblPurchasedValue.text);
            // The true argument also collects inactive tiers, so the count is not cut by hidden
            // rows; the two tiers are the stages 100 and 500.
            ActivityTopUpItem[] tiers = topUp.listView.GetComponentsInChildren<ActivityTopUpItem>(true);
            Assert.Equal(2, tiers.Length);
            // 300 reaches the first stage of 100, so that tier is shown claimed with its button
            // hidden, while 300 is short of 500, so the second tier offers the button.
            Assert.True(tiers[0].cliamed.activeSelf);
            Assert.False(tiers[0].btn.gameObject.activeSelf);
            Assert.True(tiers[1].btn.gameObject.activeSelf);
            // The second tier's reward comes from Info's second reward string "{{1,10002,2}}"; the
            // x and + around the count are trimmed before the 2 is compared.
            Assert.Equal("2", tiers[1].grid.GetComponentInChildren<RewardListItem>().lblNumber.text.Trim('x', '+'));
            window.OnClose();
            EngineLoop.RunFrame();
        }
    }
}
