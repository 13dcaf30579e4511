/*
 * Opens pages of the settings window in the shared started game and checks each page against
 * canned server answers: the kingdom ranks, player and alliance search, account binding and the
 * world-map notification. Answers are registered with game.Answer before the click that sends
 * their request. Several handlers read fields of the request body and echo them into the reply, so
 * the assertions also prove what the client sent. Every test ends with Close, which runs a frame
 * before and after the close click.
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
    /// The settings window of the started main scene: the kingdom's ranks and the account, bound
    /// through a sign-in stand-in that signs nobody in.
    /// </summary>
    public class SettingsWindowTests : IClassFixture<StartedGame>
    {
        private readonly StartedGame game;

        public SettingsWindowTests(StartedGame game)
        {
            this.game = game;
        }

        /// <summary>
        /// Clicks the chrome's settings button and returns the window that GKFrame then lists as
        /// open under SETTTINGS_DIALOG.
        /// </summary>
        private static GKWindow OpenSettings()
        {
            UnityEngine.Object.FindObjectOfType<Chrome>().btnSettings.gameObject.SendMessage("OnClick");
            return GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.SETTTINGS_DIALOG);
        }

        /// <summary>
        /// The frame before the close click lets the page's pending work run, and the frame after
        /// lets the close take effect before the next test.
        /// </summary>
        private static void Close(GKWindow window)
        {
            EngineLoop.RunFrame();
            window.head.closeButton.gameObject.SendMessage("OnClick");
            EngineLoop.RunFrame();
        }

        [Fact]
        public void KingdomRanksShowTheServersBoard()
        {
            // The type is echoed from the request. The player is rank 2 under Rival's 9000, so
            // lblRank reads 2 and the first row is Rival.
            game.Answer(14001, b => new RankListServerVO { type = b.GetProperty("type").GetInt32(), my_rank = 2, top_list = new List<RankServerVO> {
                new RankServerVO { rank = 1, player_id = 2, player_name = "Rival", score = 9000 },
                new RankServerVO { rank = 2, player_id = PlayerProxy.Instance.playerId, player_name = PlayerProxy.Instance.Name, score = 100 } } });
            GKWindow settings = OpenSettings();
            settings.content.GetComponentInChildren<SettingsDialog>().lblLeaderBoard.transform.parent.gameObject.SendMessage("OnClick");
            RankView ranks = settings.content.GetComponentInChildren<RankView>();
            ranks.btnKingdom.gameObject.SendMessage("OnClick");
            game.Pump(() => ranks.listView.VisibleItems.Count == 2);
            Assert.Equal("2", ranks.lblRank.text);
            // Ordered by ItemIndex so that First is the top of the list whatever order
            // VisibleItems holds.
            RankViewItem first = ranks.listView.VisibleItems.OrderBy(i => i.ItemIndex).OfType<RankViewItem>().First();
            Assert.Equal("Rival", first.lblName.text);
            Close(settings);
        }

        [Fact]
        public void SearchFindsAPlayerAndAnAllianceButATooShortNameIsNotSent()
        {
            GKWindow settings = OpenSettings();
            settings.content.GetComponentInChildren<SettingsDialog>().lblSearch.transform.parent.gameObject.SendMessage("OnClick");
            EngineLoop.RunFrame();
            SettingsSearchPlayerView players = settings.content.GetComponentInChildren<SettingsSearchPlayerView>();
            // A two-letter name is refused with the name-range alert, and no 13103 request goes
            // out.
            players.InputLabel.value = "ab";
            players.lblSearch.transform.parent.gameObject.SendMessage("OnClick");
            Assert.Equal("alert.notice.input.name.range".T(), GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.ALERT).content.GetComponentInChildren<GKAlert>().lblContent.text);
            GKFrameManager.Instance.Hide(WindowID.ALERT);
            Assert.False(game.Asked(13103));

            // The reply puts the sent s_name after Rival, so a search for Riv shows RivalRiv,
            // which proves the typed text was sent.
            game.Answer(13103, b => new Dictionary<string, object> { { "count", 1 }, { "list", new[] {
                new Dictionary<string, object> { { "id", 2 }, { "na", "Rival" + b.GetProperty("s_name").GetString() }, { "po", 12345 }, { "ic", 1 } } } } });
            players.InputLabel.value = "Riv";
            players.lblSearch.transform.parent.gameObject.SendMessage("OnClick");
            game.Pump(() => players.GetComponentsInChildren<SettingsSearchPlayerListItem>().Length == 1);
            Assert.Equal("RivalRiv", players.GetComponentInChildren<SettingsSearchPlayerListItem>().PlayerNameLabel.text);

            // The alliance tab: the join list, its recommended alliances, then those found.
            game.Answer(16023, b => new PlayerAllianceAppliedResponseVO { list = new Dictionary<string, long>() });
            // The name is the request's search field, or Wolves when that field is null, so the
            // recommended list shows (LIO)Wolves and a search for Lions shows (LIO)Lions.
            game.Answer(16001, b => new AllianceRecommentResponseVO { count = 1, list = new List<AllianceInfoVO> {
                new AllianceInfoVO { id = 77, name = b.GetProperty("search").GetString() ?? "Wolves", tag = "LIO", icon = "010203", language = "en", member_count = 1, max_member_count = 50 } } });
            settings.content.GetComponentInChildren<TabPanel>().tab.GetTabById("settings_search_alliance_content").gameObject.SendMessage("OnClick");
            JoinAllianceView alliances = settings.content.GetComponentInChildren<JoinAllianceView>();
            game.Pump(() => alliances.GetComponentsInChildren<JoinAllianceItem>().Select(i => i.lblName.text).SequenceEqual(new[] { "(LIO)Wolves" }));
            alliances.searchInput.value = "Lions";
            alliances.btnSearch.gameObject.SendMessage("OnClick");
            game.Pump(() => alliances.GetComponentsInChildren<JoinAllianceItem>().Any(i => i.lblName.text == "(LIO)Lions"));
            // One row only: the found alliance replaces the recommended one rather than joining
            // it.
            Assert.Single(alliances.GetComponentsInChildren<JoinAllianceItem>());
            Close(settings);
        }

        [Fact]
        public void AccountBoundThroughGoogleStaysUnboundWhenNobodySignsIn()
        {
            // An account object with nothing set, so the account page reads unbound.
            game.Answer(NetAPI.SendAPI.GET_ACCOUNT_USER, b => new AccountInfoServerVO { account = new AccountsServerVO() });
            GKWindow settings = OpenSettings();
            settings.content.GetComponentInChildren<SettingsDialog>().lblAccount.transform.parent.gameObject.SendMessage("OnClick");
            SettingsAccountView account = settings.content.GetComponentInChildren<SettingsAccountView>();
            // Pumps until lblState is no longer empty, that is until the account answer has been
            // shown.
            game.Pump(() => account.lblState.text != "");
            Assert.StartsWith("settings.account.unbind".T(), account.lblState.text);

            account.lblBindAccount.transform.parent.gameObject.SendMessage("OnClick");
            SettingsAccountBindView bind = settings.content.GetComponentInChildren<SettingsAccountBindView>();
            game.Pump(() => bind.lblGoogle.text != "");
            Assert.True(bind.btnGoogle.isEnabled);
            Assert.False(bind.bindGoodleTick.gameObject.activeSelf);
            bind.btnGoogle.gameObject.SendMessage("OnClick");
            // The spinner shows at the content's own place while the sign-in runs.
            game.Pump(() => bind.GetComponentInChildren<Indicator>() != null);
            // The stand-in signs nobody in: nothing is bound, the button stays to bind.
            for (int i = 0; i < 10; i++) EngineLoop.RunFrame();
            Assert.False(game.Asked(NetAPI.SendAPI.BIND_GOOGLE));
            Assert.False(AccountProxy.isBindGP());
            Assert.True(bind.btnGoogle.isEnabled);
            Close(settings);
        }

        [Fact]
        public void NotificationTurnedOnGoesToTheServerAndShowsWhatItKept()
        {
            int sent = -1;
            // Records the worldmap value from the request and answers with that same value as the
            // setting kept.
            game.Answer(NetAPI.SendAPI.SNS_ARNS, b =>
            {
                sent = b.GetProperty("worldmap").GetInt32();
                return new Dictionary<string, int> { { "worldmap", sent } };
            });
            GKWindow settings = OpenSettings();
            settings.content.GetComponentInChildren<SettingsDialog>().lblNotifications.transform.parent.gameObject.SendMessage("OnClick");
            SettingsNotificationsView notifications = settings.content.GetComponentInChildren<SettingsNotificationsView>();
            Assert.False(notifications.worldMapToggle.value);
            Assert.True(notifications.worldMapOff.gameObject.activeSelf);

            notifications.worldMapToggle.gameObject.SendMessage("OnClick");
            Assert.True(notifications.worldMapOn.gameObject.activeSelf);
            // Pumps until the proxy's first switch entry holds 1, and only then checks that the
            // request carried 1.
            game.Pump(() => PushNotificationProxy.Instance.snsSwitch[0] == 1);
            Assert.Equal(1, sent);
            Assert.True(notifications.worldMapToggle.value);
            Close(settings);
        }
    }
}
