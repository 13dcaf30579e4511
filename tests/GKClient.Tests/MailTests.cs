/*
 * Tests the mail window of the shared started game, driving it through its controls and the
 * message proxy. Each test has the fake server hold a fixed set of mails, tells the proxy that a
 * channel has a newer max id, and pumps frames until the proxy has downloaded the mail. It then
 * opens the mailbox from the chrome, clicks a tab and a row, and checks the labels of the template
 * that opens. Report-channel mails take their ids from the static counter, which every test in the
 * class shares, so each new report is newer than any held before. Most tests end by closing the
 * mailbox so the next test can open it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using GKServer;
using SELSAVIO.I18N;
using UnityEngine;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// Mail through its window in the started main scene: the mail the server holds, listed by its
    /// tab, read through its template, its attachment collected and the mail deleted.
    /// </summary>
    public class MailTests : IClassFixture<StartedGame>
    {
        /// <summary>
        /// One started game, injected by xUnit through the class fixture and shared by every test
        /// in this class, so the proxies' state carries over from test to test.
        /// </summary>
        private readonly StartedGame game;
        // The reports' channel gives each new report a higher id than the ones downloaded.
        private static long reportId = 20;

        /// <summary>
        /// The fixture's single instance is passed into each test's constructor and kept for the
        /// helpers below.
        /// </summary>
        public MailTests(StartedGame game)
        {
            this.game = game;
        }

        /// <summary>
        /// Looks up the open window with that id; the close checks expect null once the window is
        /// gone.
        /// </summary>
        private static GKWindow Window(string id)
        {
            return GKFrameManager.Instance.GKFrame.getOpenWindow(id);
        }

        /// <summary>The server holds these mails: each channel's own, none on the others.</summary>
        private void ServerHolds(params ApiMessageVO[] mails)
        {
            // Answers every message download from the mails given here: the request body names the
            // channel and the id after which mails are wanted.
            game.Answer(NetAPI.SendAPI.REQUEST_MESSAGE, body =>
            {
                int channel = body.GetProperty("channel").GetInt32();
                long from = body.GetProperty("message_id").GetInt64();
                List<ApiMessageVO> list = mails.Where(m => m.channel == channel && m.id > from).ToList();
                // Only mails of the asked channel with a higher id are sent back. max_id is the
                // channel's highest id, or the asked id when the channel holds none. Example: one
                // news mail with id 5 and a request for channel 0 from id 0 gives [5] and max_id
                // 5; a request from 5 gives an empty list and max_id 5.
                return new ReceiveMessageVO { list = list, max_id = mails.Where(m => m.channel == channel).Select(m => m.id).DefaultIfEmpty(from).Max() };
            });
        }

        /// <summary>
        /// Builds a mail from player 2, named Rival, to the current player, stamped with the
        /// server's time. Its content is sent as Base64 of its UTF-8 bytes, so the client must
        /// decode it before the text shows.
        /// </summary>
        internal static ApiMessageVO Mail(long id, int channel, long type, string title, string content)
        {
            return new ApiMessageVO { id = id, channel = channel, type = type, title = title, content = Convert.ToBase64String(Encoding.UTF8.GetBytes(content)),
                send_time = Settings.ServerTime, from_id = 2, from_name = "Rival", to_id = PlayerProxy.Instance.playerId, to_name = "Me" };
        }

        /// <summary>
        /// Opens the mailbox through the chrome's mail button and returns the message list inside
        /// the message dialog.
        /// </summary>
        private MessageList OpenMailbox()
        {
            game.TapChrome(MainGame.Instance.chrome.left.mail, SceneState.MAP);
            return Window(WindowID.MESSAGE_DIALOG).content.GetComponentInChildren<MessageList>();
        }

        /// <summary>
        /// Runs a frame before the close button is clicked and another after it, then checks that
        /// no message dialog is open.
        /// </summary>
        private static void CloseMailbox()
        {
            EngineLoop.RunFrame();
            Window(WindowID.MESSAGE_DIALOG).head.closeButton.gameObject.SendMessage("OnClick");
            EngineLoop.RunFrame();
            Assert.Null(Window(WindowID.MESSAGE_DIALOG));
        }

        /// <summary>The report of that summary, once the server's mail holds it, clicked in the reports tab.</summary>
        private MessageList OpenReport(string summary)
        {
            // Pumps until the proxy's reports tab lists a summary with that text, so that its row
            // exists when the mailbox opens.
            game.Pump(() => MessageProxy.Instance.GetSummaryListByViewTab(MessageViewTab.REPORTS, 10, 1, new List<MessageSummaryVO>()).Any(m => m.summary == summary));
            MessageList mailbox = OpenMailbox();
            mailbox.tabReports.gameObject.SendMessage("OnClick");
            // Single throws unless exactly one visible row shows that summary.
            Rows(mailbox).Single(r => r.lblSummary.text == summary).gameObject.SendMessage("OnClick");
            return mailbox;
        }

        /// <summary>
        /// Only the list's visible items that are mail rows; other item types are left out.
        /// </summary>
        private static List<MessageListItem> Rows(MessageList list)
        {
            return list.listView.VisibleItems.OfType<MessageListItem>().ToList();
        }

        /// <summary>
        /// News on channel 0: listed with its reward mark, read, its reward collected, then
        /// deleted. A later update from the server is closed out by an empty answer.
        /// </summary>
        [Fact]
        public void NewsIsListedReadItsAttachmentCollectedAndDeleted()
        {
            ApiMessageVO news = Mail(5, 0, 0, "Welcome", "Hello commander");
            // One reward, two of item 10001; this lights the row's reward icon and gives the read
            // view a single reward row.
            news.reward_list = new Dictionary<string, object> { { "10001", 2 } };
            // The mail lives for one more hour of server time.
            news.life_time = Settings.ServerTime + 3600;
            ServerHolds(news);
            // Reports id 5 as the newest system mail. The proxy then asks the server, and
            // ServerHolds answers with the news.
            MessageProxy.Instance.CheckNewMessage(MessageProxy.MAX_ID.max_id_sys, 5);
            // The download is asynchronous, so frames are pumped until the news tab counts the
            // mail.
            game.Pump(() => MessageProxy.Instance.GetMessageCountByViewTab(MessageViewTab.NEWS) == 1);

            MessageList mailbox = OpenMailbox();
            MessageListItem row = Rows(mailbox).Single();
            Assert.Equal("Welcome", row.lblSummary.text);
            Assert.True(row.ico_reward.gameObject.activeSelf);
            Assert.True(mailbox.newsCountTip.activeSelf);

            // Read: the news template shows the mail's text and its reward.
            row.gameObject.SendMessage("OnClick");
            NewsListItem body = mailbox.content.GetComponentInChildren<NewsListItem>();
            // The decoded content is shown after a color tag.
            Assert.Equal("[242217]Hello commander", body.lblContent.text);
            Assert.Single(body.rewardListView.VisibleItems);
            Assert.True(body.btnCollect.isEnabled);
            // Opening the mail sends a read request; pumping waits until the server has seen it.
            game.Pump(() => game.Asked(NetAPI.SendAPI.MESSAGE_READ));

            // Collect: the server hands the items over.
            int before = ItemProxy.Instance.getPlayerItemCount(10001);
            // The collect answer sets the inventory count of item 10001 to the earlier count plus
            // two, which the pump below waits for.
            game.Answer(NetAPI.SendAPI.MESSAGE_COLLECT_REWARD, b => new ReceiveInitItemVO { inventory = new Dictionary<string, int> { { "10001", before + 2 } } });
            body.btnCollect.gameObject.SendMessage("OnClick");
            game.Pump(() => ItemProxy.Instance.getPlayerItemCount(10001) == before + 2);
            // Once the reward is collected, the collect button is disabled and the stored mail
            // gets a positive reward_time.
            Assert.False(body.btnCollect.isEnabled);
            Assert.True(MessageProxy.Instance.GetSummaryListByViewTab(MessageViewTab.NEWS, 1, 1, new List<MessageSummaryVO>()).Single().contentList[0].reward_time > 0);

            // Delete it from the list.
            mailbox.btnBack.gameObject.SendMessage("OnClick");
            // The row is looked up again after going back, and its edit checkbox is ticked so its
            // id lands in selectIds.
            row = Rows(mailbox).Single();
            row.cbxEdit.gameObject.SendMessage("OnClick");
            Assert.Single(mailbox.selectIds);
            // The delete control is the parent object of the delete label. The confirmation
            // alert's OK button then removes the mail, and the empty list shows the no-message
            // marker.
            mailbox.lblDelete.transform.parent.gameObject.SendMessage("OnClick");
            GKAlert confirm = Window(WindowID.ALERT).content.GetComponentInChildren<GKAlert>();
            confirm.btnOk.gameObject.SendMessage("OnClick");
            Assert.Equal(0, MessageProxy.Instance.GetMessageCountByViewTab(MessageViewTab.NEWS));
            Assert.True(mailbox.noMessage.activeSelf);

            // Newer news that the server no longer holds: its empty answer ends the download.
            game.Answer(NetAPI.SendAPI.REQUEST_MESSAGE, b => new ReceiveMessageVO { list = new List<ApiMessageVO>(), max_id = 9 });
            // The push announces max id 9 on channel 0, which is above the id 5 already held, so
            // the proxy asks again. The empty answer with max_id 9 clears the new-mail flag.
            game.Server.Push(0, new ServerResponseVO { update_message = new ApiUpdateMessage { channel = 0, max = 9 } });
            game.Pump(() => !MessageProxy.Instance.HasNewMessage(MessageProxy.MAX_ID.max_id_sys));
            CloseMailbox();
        }

        /// <summary>
        /// Player mail sits on channel 2 with type 2. The row shows the sender's name as its title
        /// and the content as its summary; the mail's own title "o" is not what the row shows.
        /// </summary>
        [Fact]
        public void AMailFromAPlayerIsReadAndAnsweredButAnEmptyAnswerIsNotSent()
        {
            ApiMessageVO mail = Mail(11, 2, 2, "o", "Hi there");
            ServerHolds(mail);
            MessageProxy.Instance.CheckNewMessage(MessageProxy.MAX_ID.max_id_player, 11);
            game.Pump(() => MessageProxy.Instance.GetMessageCountByCategoryAndType(2, 2) == 1);

            MessageList mailbox = OpenMailbox();
            mailbox.tabMail.gameObject.SendMessage("OnClick");
            MessageListItem row = Rows(mailbox).Single(r => r.lblTitle.text == "Rival");
            Assert.Equal("Hi there", row.lblSummary.text);
            row.gameObject.SendMessage("OnClick");
            PrivateTemplate thread = mailbox.content.GetComponentInChildren<PrivateTemplate>();
            // The thread holds one chat item with the received text.
            Assert.Equal("Hi there", thread.listView.VisibleItems.OfType<ChatMessageListItem>().Single().lblContent.text);

            // An empty answer is not sent.
            thread.txtContent.value = "  ";
            thread.btnSend.gameObject.SendMessage("OnClick");
            // A frame is run so that any send would already have gone out before the check that
            // the server was never asked.
            EngineLoop.RunFrame();
            Assert.False(game.Asked(NetAPI.SendAPI.SEND_MESSAGE));

            // The answer goes to the server, which then holds it as the thread's newest mail.
            ApiMessageVO answer = Mail(12, 2, 2, "o", "Hello back");
            // The answer goes from the current player to Rival. The server then holds both mails,
            // so the next download returns the answer as id 12.
            answer.from_id = PlayerProxy.Instance.playerId;
            answer.to_id = 2;
            answer.to_name = "Rival";
            ServerHolds(mail, answer);
            // The send's reply announces max 12 on channel 2 type 2, which makes the proxy
            // download the answer.
            game.Answer(NetAPI.SendAPI.SEND_MESSAGE, b => new ReceiveSendMessageVO { update_message = new ApiUpdateMessage { channel = 2, type = 2, max = 12 } });
            thread.txtContent.value = "Hello back";
            thread.btnSend.gameObject.SendMessage("OnClick");
            game.Pump(() => thread.listView.VisibleItems.OfType<ChatMessageListItem>().Count() == 2);
            // The sent answer is listed with side 1.
            Assert.Contains(thread.listView.VisibleItems.OfType<ChatMessageListItem>(), i => i.side == 1 && i.lblContent.text == "Hello back");
            CloseMailbox();
        }

        /// <summary>
        /// A report on channel 1 with type 7 whose JSON has succ 0. The title is the attack-city
        /// key translated with the player Rival.
        /// </summary>
        [Fact]
        public void ABattleReportIsListedUnderReportsAndReadThroughItsTemplate()
        {
            // done_time is the server's current time; the current player is the attacker and
            // player 2 the defender.
            string fight = "{\"succ\":0,\"winner\":1,\"target_objtype\":2,\"x\":10,\"y\":12,\"done_time\":" + Settings.ServerTime
                + ",\"a_player_id\":[" + PlayerProxy.Instance.playerId + "],\"a_player_name\":[\"Me\"],\"d_player_id\":[2],\"d_player_name\":[\"Rival\"],\"d_alliance_tag\":\"\"}";
            // The pre-increment gives this report an id above every report held so far.
            ServerHolds(Mail(++reportId, 1, 7, "", fight));
            MessageProxy.Instance.CheckNewMessage(MessageProxy.MAX_ID.max_id_report, reportId);
            string title = "dialogs.pvpreport.attackcity".T(new Dictionary<string, object> { { "player", "Rival" } });
            MessageList mailbox = OpenReport(title);
            ReportListItem report = mailbox.content.GetComponentInChildren<ReportListItem>();
            Assert.Equal(title, report.lblTitle.text);
            Assert.True(report.playerInfo.activeSelf);
            // With this report the failure text is the haveprotect string and the coordinates link
            // is hidden.
            Assert.Equal("dialogs.pvpreport.haveprotect".T(), report.lblfailDesc.text);
            Assert.False(report.linkCoord.gameObject.activeSelf);
            CloseMailbox();
        }

        /// <summary>
        /// A lost defense: the report shows both lords, both sides' troops and the resources taken; its details open
        /// and close, the attacker's throne title shows its buffs, and its share leads a player without an alliance to one.
        /// </summary>
        [Fact]
        public void ABattleReportShowsTheLordsBothSidesTroopsAndTheResourcesTaken()
        {
            // The attacker is Rival (with a_title_id 1) and the defender is the current player.
            // Troops: the attacker goes from 100 to 90, the defender from 80 to 20 with 30
            // wounded. Wood 700 and food 500 are looted.
            string fight = "{\"succ\":1,\"winner\":0,\"target_objtype\":2,\"a_title_id\":1,\"a_player_id\":[2],\"a_player_name\":[\"Rival\"],\"a_player_avatar\":[0],\"d_player_avatar\":[0],\"d_player_id\":["
                + PlayerProxy.Instance.playerId + "],\"d_player_name\":[\"Me\"],\"a_troops_before\":{\"101\":100},\"a_troops_after\":{\"101\":90},\"a_troops_wounded\":{},"
                + "\"d_troops_before\":{\"101\":80},\"d_troops_after\":{\"101\":20},\"d_troops_wounded\":{\"101\":30},\"a_detail_troops_rest\":[{\"101\":90}],"
                + "\"a_detail_troops_dead\":[{\"101\":10}],\"a_detail_troops_wounded\":[],\"d_detail_troops_rest\":[{\"101\":20}],\"d_detail_troops_dead\":[{\"101\":30}],"
                + "\"d_detail_troops_wounded\":[{\"101\":30}],\"wood_looted\":[700],\"food_looted\":[500]}";
            ServerHolds(Mail(++reportId, 1, 7, "", fight));
            MessageProxy.Instance.CheckNewMessage(MessageProxy.MAX_ID.max_id_report, reportId);
            MessageList mailbox = OpenReport("dialogs.pvpreport.defensecity".T());
            ReportListItem report = mailbox.content.GetComponentInChildren<ReportListItem>();
            Assert.Equal(new[] { "Rival", "Me" }, new[] { report.attacker.lblName.text, report.defender.lblName.text });
            // The troop numbers shown are the troops before the battle.
            Assert.Equal(new[] { "100", "80" }, new[] { report.attacker.lblTroopsNumber.text, report.defender.lblTroopsNumber.text });
            // Survivors come from the troops after the battle: 90 and 20.
            Assert.Equal(new[] { "90", "20" }, new[] { report.attackerTroops, report.defenderTroops }.Select(t => t.GetComponentInChildren<ReportTroopItem>().lblSurviedNumber.text));
            // Looted resources are shown as losses, with a minus sign behind a color tag.
            Assert.Equal(new[] { "[9D1E0C]-700", "[9D1E0C]-500" }, new[] { report.resource.wood.lblNumber.text, report.resource.food.lblNumber.text });

            // The details open; once they have, the next tap closes them.
            report.btnDetails.gameObject.SendMessage("OnClick");
            // An open details panel flips the arrow to a y scale of -1.
            Assert.Equal(-1, report.icoArrow.transform.localScale.y);
            // The close tap is repeated on each pumped frame until the arrow is back at a y scale
            // of 1, so a tap made while the panel is still opening does not fail the test.
            game.Pump(() => { report.btnDetails.gameObject.SendMessage("OnClick"); return report.icoArrow.transform.localScale.y == 1; });
            // The throne icon of the attacker, who has a title id, shows the buff panel with the
            // attacker's name.
            report.attacker.throneico.gameObject.SendMessage("OnClick");
            ThroneKingBuff buff = mailbox.content.GetComponentInChildren<ReportTemplate>().throneBuff;
            Assert.True(buff.gameObject.activeSelf);
            Assert.Equal("Rival", buff.lblPlayerName.text);

            // Shared by a player without an alliance: the alliance's tutorial opens in the mailbox's place.
            report.shardBtn.gameObject.SendMessage("OnClick");
            // Confirming the share alert closes the message dialog and opens the alliance
            // tutorial. That is why this test closes the tutorial rather than the mailbox.
            Window(WindowID.ALERT).content.GetComponentInChildren<GKAlert>().btnOk.gameObject.SendMessage("OnClick");
            game.Pump(() => Window("alliance_tutorial_dialog") != null && Window(WindowID.MESSAGE_DIALOG) == null);
            Window("alliance_tutorial_dialog").head.closeButton.gameObject.SendMessage("OnClick");
            game.Pump(() => Window("alliance_tutorial_dialog") == null);
        }

        /// <summary>
        /// An alliance invite is a channel 1 mail of type 8 with message_type 9. It shows accept
        /// and reject buttons until it is answered.
        /// </summary>
        [Fact]
        public void AnAllianceInviteIsRejectedFromItsMail()
        {
            ServerHolds(Mail(++reportId, 1, 8, "", "{\"alliance_id\":3,\"alliance_name\":\"Club\",\"invite_id\":44,\"message_type\":9}"));
            MessageProxy.Instance.CheckNewMessage(MessageProxy.MAX_ID.max_id_report, reportId);
            MessageList mailbox = OpenReport("message.invite.summary".T());
            AllianceListItem invite = mailbox.content.GetComponentInChildren<AllianceListItem>();
            Assert.True(invite.btnAccept.gameObject.activeSelf);
            invite.btnReject.gameObject.SendMessage("OnClick");
            // Rejecting hides both buttons.
            game.Pump(() => !invite.btnReject.gameObject.activeSelf);
            Assert.False(invite.btnAccept.gameObject.activeSelf);
            // The stored invite's reward_time is 2 after the rejection.
            Assert.Equal(2, MessageProxy.Instance.GetMessageListByType(1, 8, 1).Single(m => m.id == reportId).reward_time);
            CloseMailbox();
        }

        /// <summary>
        /// A mail of each kind that has a template of its own, held by the server on its channel, read from its tab
        /// (reports, monsters, mailbox) through its template, which shows its data.
        /// </summary>
        [Fact]
        public void AMailOfEachKindIsReadFromItsTabThroughItsTemplate()
        {
            // Each tuple gives a channel, a type, the mail's content, the title key its row should
            // show, and a text that the read view's labels must contain somewhere.
            string me = PlayerProxy.Instance.playerId.ToString();
            var kinds = new (int channel, long type, string json, string title, string shown)[] {
                (1, 1, "{\"x\":5,\"y\":6,\"resource_type\":4,\"gathered_amount\":1234,\"items\":{\"10001\":2}}", "dialogs.message.gathering.title", " +1,234"),
                (1, 3, "{\"succ\":1,\"target_objtype\":2,\"player_name\":\"Spy\"}", "dialogs.message.bescout.summarytitle", "@@dialogs.message.bescoutcity.desc"),
                (1, 5, "{\"x\":7,\"y\":8,\"troops_total\":30,\"troops\":{\"101\":30}}", "dialogs.message.residetitle", "@@troops.101.name"),
                (1, 8, "{\"alliance_id\":3,\"alliance_name\":\"Club\",\"message_type\":10}", "message.reject.summarytitle", "@@message.reject.desc"),
                (1, 14, "{\"sender_id\":2,\"s_name\":\"Rival\",\"receiver_id\":" + me + ",\"wood\":700,\"food\":500}", "common.resourcehelp", "[2A5E2F]700"),
                (1, 15, "{\"player_name\":\"Rival\"}", "message.content.rallycancel.title", "@@message.content.rallycancel.desc"),
                (1, 16, "{\"def_player_name\":\"Rival\",\"x\":3,\"y\":4,\"food\":900}", "common.viewtowerattacked", " +900"),
                (1, 20, "{\"troops_total\":40}", "dialogs.message.troopcapacityreport.summarytitle", "@@dialogs.message.troopcapacityreport.content"),
                (1, 21, "{\"healed\":10,\"died\":2}", "dialogs.message.healingreport.summarytitle", "@@dialogs.message.healingreport.content"),
                (1, 22, "{\"building_type\":1}", "dialogs.message.territorydestroyreport.summarytitle", "@@dialogs.message.territoryunlockreport.content"),
                (1, 23, "{\"building_typeid\":1}", "dialogs.message.territorydestroyreport.summarytitle", "@@dialogs.message.territorydestroyreport.content"),
                (1, 24, "{\"x\":9,\"y\":9,\"rewards\":{\"10001\":3}}", "dialogs.message.station.title", "X:9 Y:9"),
                (1, 25, "{\"op_type\":2}", "dialogs.message.allianceofficer.summarytitle", "@@dialogs.message.deposereport.content"),
                (1, 2, "{\"player_name\":\"Me\",\"typeid\":1,\"monster_level\":3,\"monster_hp_max\":100,\"monster_hp_delta\":40,\"monster_hp_current\":60,\"exp\":50}", "dialogs.message.monster.summarytitle", "+50"),
                (1, 26, "{\"succ\":1,\"winner\":0,\"target_objtype\":14,\"d_level\":2,\"a_player_id\":[" + me + "],\"a_player_name\":[\"Me\"],\"a_player_avatar\":[0],\"d_player_id\":[0],\"d_player_name\":[\"\"],\"d_player_avatar\":[0],"
                    + "\"a_troops_before\":{\"101\":10},\"a_troops_after\":{\"101\":10},\"a_troops_wounded\":{},\"d_troops_before\":{},\"d_troops_after\":{},\"d_troops_wounded\":{},"
                    + "\"a_detail_troops_rest\":[{\"101\":10}],\"a_detail_troops_dead\":[{}],\"a_detail_troops_wounded\":[],\"d_detail_troops_rest\":[{}],\"d_detail_troops_dead\":[{}],\"d_detail_troops_wounded\":[],\"looted_items\":{\"10001\":3}}", "dialogs.message.barbariancamp.title", "@@common.barbariancamp @@common.lv2"),
                // The throne's defenders, after its leading entry, with no wounded list.
                (1, 7, "{\"succ\":1,\"winner\":0,\"target_objtype\":11,\"a_player_id\":[" + me + "],\"a_player_name\":[\"Me\"],\"a_player_avatar\":[0],\"d_player_id\":[0,2],\"d_player_name\":[\"\",\"Rival\"],\"d_player_avatar\":[0,0],"
                    + "\"a_troops_before\":{\"101\":10},\"a_troops_after\":{\"101\":10},\"a_troops_wounded\":{},\"d_troops_before\":{\"101\":5},\"d_troops_after\":{},\"d_troops_wounded\":{},"
                    + "\"a_detail_troops_rest\":[{\"101\":10}],\"a_detail_troops_dead\":[{}],\"a_detail_troops_wounded\":[],\"d_detail_troops_rest\":[{},{}],\"d_detail_troops_dead\":[{},{\"101\":5}],\"d_detail_troops_wounded\":[]}", "dialogs.pvpreport.battlesucceed", "Rival"),
                (7, 12, "Rally at the gate", "common.broadcastmessage", "Rally at the gate") };
            // The mailbox stays open for every kind; each one adds a newer mail and is read from
            // the top row.
            MessageList mailbox = OpenMailbox();
            foreach (var kind in kinds)
            {
                ServerHolds(Mail(++reportId, kind.channel, kind.type, "", kind.json));
                // The channel number is cast straight to the proxy's max-id enum.
                MessageProxy.Instance.CheckNewMessage((MessageProxy.MAX_ID)kind.channel, reportId);
                // Channel 7 mails are read from the mail tab, types 2 and 26 from the monsters
                // tab, and all others from the reports tab.
                UIToggle tab = kind.channel == 7 ? mailbox.tabMail : kind.type == 2 || kind.type == 26 ? mailbox.tabMonster : mailbox.tabReports;
                tab.gameObject.SendMessage("OnClick");
                // The newest mail comes first.
                game.Pump(() => Rows(mailbox).Count > 0 && Rows(mailbox)[0].lblTitle.text == kind.title.T() && MessageProxy.Instance.GetMessageCountByCategoryAndType(kind.channel, kind.type) > 0);
                Rows(mailbox)[0].gameObject.SendMessage("OnClick");
                EngineLoop.RunFrame();
                // Labels are gathered including inactive ones and joined with "|". Each expected
                // text is looked for as a substring, so it may sit inside a longer label.
                Assert.Contains(kind.shown, string.Join("|", mailbox.content.GetComponentsInChildren<UILabel>(true).Select(l => l.text)));
                // Going back returns to the list for the next kind.
                mailbox.btnBack.gameObject.SendMessage("OnClick");
            }
            CloseMailbox();
        }

        [Fact]
        public void AScoutReportIsReadThroughItsTemplate()
        {
            // A watchtower of level 18 sees the city's resources, its troops' exact counts and its reinforcements' rough ones.
            string scout = "{\"succ\":1,\"x\":30,\"y\":40,\"done_time\":" + Settings.ServerTime
                + ",\"info\":{\"target_objtype\":2,\"self_watch_tower_level\":18,\"player_name\":\"Rival\",\"alliance_name\":\"\",\"wood\":1500,\"defense_troops\":{\"101\":40},"
                + "\"reinforce_players\":[{\"reinforce_player\":{\"player_id\":3,\"player_level\":5,\"player_name\":\"Ally\"}}],\"reinforce_troops_list\":[{\"101\":25}]}}";
            // A scout report is channel 1 type 4; its target data sits under the info object.
            ServerHolds(Mail(++reportId, 1, 4, "", scout));
            MessageProxy.Instance.CheckNewMessage(MessageProxy.MAX_ID.max_id_report, reportId);
            string title = "common.scoutsuccess".T(new Dictionary<string, object> { { "player", "Rival" } });
            MessageList mailbox = OpenReport(title);
            ScoutListItem report = mailbox.content.GetComponentInChildren<ScoutListItem>();
            Assert.Equal(title, report.player.lblTitle.text);
            Assert.Equal("Rival", report.player.lblName.text);
            Assert.True(report.player.linkCoord.gameObject.activeSelf);
            // Wood is shown as 1,500 with a trailing plus.
            Assert.Equal("1,500+", report.resource.wood.lblHold.text);
            Assert.Equal("40", report.troop.GetComponentInChildren<ScoutDefenseDoubleTroopItem>().left.lblTroopNumber.text);
            ScoutReinforceTroopReportItem ally = report.reinforce.GetComponentInChildren<ScoutReinforceTroopReportItem>();
            Assert.Equal("Ally", ally.lblPlayerName.text);
            // The reinforcement's troops are shown with a leading tilde, while the defenders' 40
            // is shown plain.
            Assert.Equal("~25", ally.GetComponentInChildren<ScoutDefenseDoubleTroopItem>().left.lblTroopNumber.text);
            CloseMailbox();
        }
    }
}
