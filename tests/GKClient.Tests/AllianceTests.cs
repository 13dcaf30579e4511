/*
 * Drives the alliance windows of the started main scene in xUnit tests that share one StartedGame.
 * Each test registers its replies with game.Answer, keyed by a NetAPI request or by its numeric
 * id, and often copies the request body into a local so it can be checked afterwards. It then
 * clicks through the windows by sending OnClick and waits with game.Pump on what the reply should
 * change. Helpers seed the player's alliance, rank and loyalty, open the player's own alliance
 * from the chrome, and read or confirm the alert. The checks that nothing was sent use game.Asked,
 * and the constructor hides the alliance windows and returns to the city before each test.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using GKServer;
using SELSAVIO.I18N;
using UnityEngine;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// The alliance's jobs through their windows in the started main scene: each window opened as
    /// the user opens it, its action sent to the server stand-in, the reply shown.
    /// </summary>
    public class AllianceTests : IClassFixture<StartedGame>
    {
        /// <summary>
        /// The class fixture, created once by xUnit for all tests of this class; its scene and
        /// registered replies carry over from one test to the next.
        /// </summary>
        private readonly StartedGame game;

        /// <summary>
        /// xUnit builds a new instance of the class for each test, so this reset runs before every
        /// test.
        /// </summary>
        public AllianceTests(StartedGame game)
        {
            this.game = game;
            // Each test starts with no window open, as another test of the class may have left some.
            foreach (string id in new[] { WindowID.ALERT, WindowID.CREATE_ALLIANCE_DIALOG, WindowID.JOINALLIANCEVIEW_DIALOG, WindowID.ALLIANCE_TUTORIAL_DIALOG, WindowID.ALLIANCE_DIALOG, WindowID.ALLIANCE_HELP_LIST })
                GKFrameManager.Instance.Hide(id);
            EngineLoop.RunFrame();
            // ... and in the city, which the tests of its buildings need (the chrome's alliance entry is on the map).
            if (MainGame.state != SceneState.CITY) MainGame.Instance.chrome.sceneSwitch.btnMap.gameObject.SendMessage("OnClick");
            // If the scene was already the city, the condition holds at once.
            game.Pump(() => MainGame.state == SceneState.CITY);
        }

        /// <summary>
        /// Read anew on each use rather than stored, so it always gives the frame manager's current
        /// frame.
        /// </summary>
        private static GKFrame Frame
        {
            get { return GKFrameManager.Instance.GKFrame; }
        }

        /// <summary>
        /// Fails with the window id in the message when the window is not open; otherwise it gives
        /// the first T found under the window's content.
        /// </summary>
        private static T Content<T>(string windowId) where T : Component
        {
            GKWindow window = Frame.getOpenWindow(windowId);
            Assert.True(window != null, windowId + " is not open");
            return window.content.GetComponentInChildren<T>();
        }

        /// <summary>
        /// Sends OnClick to the button's GameObject and then runs one engine frame before the test
        /// reads the outcome.
        /// </summary>
        private static void Click(Component button)
        {
            button.gameObject.SendMessage("OnClick");
            EngineLoop.RunFrame();
        }

        /// <summary>
        /// Gives null when no alert is open, so Assert.Equal(expected, Alert()) also fails when the
        /// expected message never appeared.
        /// </summary>
        private static string Alert()
        {
            GKWindow window = Frame.getOpenWindow(WindowID.ALERT);
            return window == null ? null : window.content.GetComponentInChildren<GKAlert>().lblContent.text;
        }

        /// <summary>
        /// An alliance with a fixed icon, language "en", room for 50 members and leader "leader";
        /// the 50 is what OpenOwnAlliance's "members/50" label check counts on.
        /// </summary>
        private static AllianceInfoVO Alliance(long id, string name, string tag, int members = 1)
        {
            return new AllianceInfoVO { id = id, name = name, tag = tag, icon = "010203", language = "en", member_count = members, max_member_count = 50, leader_name = "leader" };
        }

        /// <summary>
        /// The player as the server tells it: in the alliance allianceId (0: in none) at rank pos, having
        /// opened an alliance before (the first open starts the join tutorial, whose overlay the scene holds).
        /// </summary>
        private static void SetAlliance(long allianceId, int pos = 0, int loyalty = 0)
        {
            // The loyalty argument becomes the config's clan_point, which the store shows as the
            // member's loyalty.
            PlayerProxy.Instance.SeedConfig(Config(allianceId, pos, loyalty));
        }

        /// <summary>
        /// Copies fte_step, id, name and level from the current player, so seeding changes only the
        /// alliance, the rank and the loyalty. The same config is also used in replies, such as the
        /// store and gift replies, to set the player's loyalty after an action.
        /// </summary>
        private static ApiPlayerConfig Config(long allianceId, int pos, int loyalty)
        {
            PlayerVO me = PlayerProxy.Instance.playerVO;
            return new ApiPlayerConfig { fte_step = PlayerProxy.Instance.playerVO.fte_step, id = me.id, name = me.name, level = me.level, alliance_id = allianceId, alliance_pos = pos, clan_point = loyalty,
                states = new List<int> { (int)FIRST_ATTR.OPEN_ALLIANCE } };
        }

        /// <summary>The player in the alliance Lions of members members at rank pos; the server answers its info (its funds too).</summary>
        private void JoinAlliance(int pos, int members, int funds = 0)
        {
            // Alliance 77 "Lions", tag LIO, with the member count and funds (alliance_point) asked
            // for.
            AllianceInfoVO lions = Alliance(77, "Lions", "LIO", members);
            lions.alliance_point = funds;
            // The alliance-info reply (16002) is registered before the player is seeded into
            // alliance 77, so it is already in place for any info request that follows; the title
            // list is empty.
            game.Answer(16002, body => new AllianceInfoResponseVO { alliance = lions, title_list = new List<ApiAllianceTitleVO>() });
            SetAlliance(77, pos);
        }

        /// <summary>The player's own alliance of members members, at rank pos, opened by the chrome's alliance button.</summary>
        private AllianceDialog OpenOwnAlliance(int pos, int members, int funds = 0)
        {
            // The chrome's alliance button is tapped with the MAP state passed, as the
            // constructor's comment puts that entry on the map.
            JoinAlliance(pos, members, funds);
            game.TapChrome(MainGame.Instance.chrome.left.alliance, SceneState.MAP);
            AllianceDialog dialog = Content<AllianceDialog>(WindowID.ALLIANCE_DIALOG);
            // The members label reads, for example, "3/50" for three members only once the info
            // reply has reached the dialog.
            game.Pump(() => dialog.lblMembers.text == members + "/50");
            return dialog;
        }

        /// <summary>
        /// Presses OK on the open alert; Content fails the test first when no alert is open.
        /// </summary>
        private static void Confirm()
        {
            Click(Content<GKAlert>(WindowID.ALERT).btnOk);
        }

        /// <summary>
        /// A member of alliance 77 whose power is 1000 times the rank, e.g. 2000 for rank 2.
        /// </summary>
        private static AllianceMemberVO Member(long id, string name, int pos)
        {
            return new AllianceMemberVO { id = id, name = name, alliance_id = 77, alliance_pos = pos, power = 1000 * pos };
        }

        [Fact]
        public void TheAlliancesDescriptionIsRewrittenInItsDialogButAnEmptyOneIsNotSent()
        {
            // Rank 5 in an alliance of three members.
            AllianceDialog dialog = OpenOwnAlliance(5, 3);
            string before = dialog.inputDesc.value;
            // Emptied and submitted: the code's own message, the old text back, nothing sent.
            dialog.inputDesc.value = "";
            // Submitting the emptied field does not send it.
            dialog.inputDesc.Submit();
            Assert.Equal(I18n.T("alliance.desc.empty"), Alert());
            // The text before the edit is put back into the field.
            Assert.Equal(before, dialog.inputDesc.value);
            Assert.False(game.Asked(NetAPI.SendAPI.ALLIANCE_CHANGE_DESC));
            GKFrameManager.Instance.Hide(WindowID.ALERT);

            string sent = null;
            // The reply echoes the sent description into the alliance it returns.
            game.Answer(NetAPI.SendAPI.ALLIANCE_CHANGE_DESC, body => { sent = body.GetProperty("desc").GetString();
                AllianceInfoVO lions = Alliance(77, "Lions", "LIO", 3); lions.desc = sent; return new AllianceChangeVO { alliance = lions }; });
            dialog.inputDesc.value = "We hold the river";
            dialog.inputDesc.Submit();
            // The proxy's alliance carries the new text only once the reply has been handled.
            game.Pump(() => AllianceProxy.Instance.alliance.desc == "We hold the river");
            Assert.Equal("We hold the river", sent);
            // The field keeps the new text after the reply.
            Assert.Equal("We hold the river", dialog.inputDesc.value);
        }

        [Fact]
        public void AllianceIsCreatedFromTheTutorialAndShown()
        {
            // Alliance id 0 means no alliance, so the chrome's button leads to the alliance
            // tutorial rather than to an alliance dialog.
            SetAlliance(0);
            game.TapChrome(MainGame.Instance.chrome.left.alliance, SceneState.MAP);
            EngineLoop.RunFrame();
            AllianceTutorialView tutorial = Content<AllianceTutorialView>(WindowID.ALLIANCE_TUTORIAL_DIALOG);
            // The clickable button is the Create label's parent, not the label.
            Click(tutorial.lblCreate.transform.parent);
            // Choosing Create closes the tutorial and opens the creation window in its place.
            Assert.Null(Frame.getOpenWindow(WindowID.ALLIANCE_TUTORIAL_DIALOG));
            CreateAlliance create = Content<CreateAlliance>(WindowID.CREATE_ALLIANCE_DIALOG);
            // The Create button is found by the name of its child under the window.
            Component button = create.transform.Find("Create");

            // No name: the code's own message, nothing sent.
            Click(button);
            Assert.Equal(I18n.T("alert.notice.input.name.nothing"), Alert());
            // 16003 is the creation request answered below; with no name it must not have gone
            // out.
            Assert.False(game.Asked(16003));
            GKFrameManager.Instance.Hide(WindowID.ALERT);

            JsonElement sent = default(JsonElement);
            game.Answer(16003, body => {
                // Clone keeps the body readable after the callback returns, since a JsonElement
                // otherwise depends on the lifetime of its document.
                sent = body.Clone();
                // The reply moves the player into alliance 77 through player_config, and the 16002
                // reply below answers the dialog's info request.
                return new CreateAllianceInfoVO { alliance = Alliance(77, "Lions", "LIO"),
                    player_config = new ApiPlayerConfig { fte_step = PlayerProxy.Instance.playerVO.fte_step, id = PlayerProxy.Instance.playerId, level = 1, alliance_id = 77 } };
            });
            game.Answer(16002, body => new AllianceInfoResponseVO { alliance = Alliance(77, "Lions", "LIO") });
            create.txtAllianceName.value = "Lions";
            create.txtAllianceTag.value = "LIO";
            // Only the toggle named "fr" ends up on, so "fr" is the one language sent.
            foreach (UIToggle language in create.cbxLangs) language.value = language.name == "fr";
            Click(button);
            game.Pump(() => Frame.getOpenWindow(WindowID.ALLIANCE_DIALOG) != null);

            // The request carries the typed name and tag, the chosen language "fr" and the icon
            // "000000"; the test never picks an icon.
            Assert.Equal(new[] { "Lions", "LIO", "fr", "000000" }, new[] { "name", "tag", "lang", "icon" }.Select(k => sent.GetProperty(k).GetString()));
            // The creation window is closed once the alliance dialog opens.
            Assert.Null(Frame.getOpenWindow(WindowID.CREATE_ALLIANCE_DIALOG));
            AllianceDialog dialog = Content<AllianceDialog>(WindowID.ALLIANCE_DIALOG);
            // The player's alliance id comes from the creation reply's player_config.
            Assert.Equal(77, PlayerProxy.Instance.allianceID);
            // The dialog shows the name as "[TAG]Name".
            Assert.Equal("[LIO]Lions", dialog.lblName.text);
            // The member buttons are shown, not the visitor ones.
            Assert.True(dialog.memberButtons.activeSelf);
            // Its close button closes it.
            EngineLoop.RunFrame();
            // The dialog is looked up again at the time of the click, and its close button is
            // pressed.
            Click(Frame.getOpenWindow(WindowID.ALLIANCE_DIALOG).head.closeButton);
            game.Pump(() => Frame.getOpenWindow(WindowID.ALLIANCE_DIALOG) == null);
        }

        [Fact]
        public void AllianceIsFoundShownAppliedToAndJoinedFromTheList()
        {
            SetAlliance(0);
            // No applications yet: the player's applied list (16023) is empty.
            game.Answer(16023, body => new PlayerAllianceAppliedResponseVO { list = new Dictionary<string, long>() });
            var searched = new List<string>();
            // Each list request records its "search" value; ToString gives the text whatever the
            // JSON kind of the property. Every reply holds the same two alliances.
            game.Answer(16001, body => {
                searched.Add(body.GetProperty("search").ToString());
                return new AllianceRecommentResponseVO { count = 2, list = new List<AllianceInfoVO> { Alliance(77, "Lions", "LIO"), Alliance(88, "Wolves", "WLF") } };
            });
            // The info reply keeps the requested id but always names the alliance Wolves, tag WLF.
            game.Answer(16002, body => new AllianceInfoResponseVO { alliance = Alliance(body.GetProperty("alliance_id").GetInt64(), "Wolves", "WLF") });
            game.TapChrome(MainGame.Instance.chrome.left.alliance, SceneState.MAP);
            EngineLoop.RunFrame();
            // The tutorial's Join button, the parent of its label, opens the join view, which asks
            // for the recommended alliances.
            Click(Content<AllianceTutorialView>(WindowID.ALLIANCE_TUTORIAL_DIALOG).lblJoin.transform.parent);
            JoinAllianceView view = Content<JoinAllianceView>(WindowID.JOINALLIANCEVIEW_DIALOG);
            game.Pump(() => view.GetComponentsInChildren<JoinAllianceItem>().Length == 2);
            JoinAllianceItem[] rows = view.GetComponentsInChildren<JoinAllianceItem>();
            // Rows in the join list show "(TAG)Name", with round brackets unlike the dialog's
            // square ones.
            Assert.Equal(new[] { "(LIO)Lions", "(WLF)Wolves" }, rows.Select(r => r.lblName.text));

            // A name too short to search for: the code's own message, nothing sent.
            view.searchInput.value = "ab";
            // "ab" has two characters, which the search rejects before anything is sent; the
            // DoesNotContain check further down confirms no request searched for it.
            Click(view.btnSearch);
            Assert.Equal(I18n.T("alert.notice.alliance.search.range"), Alert());
            GKFrameManager.Instance.Hide(WindowID.ALERT);

            // Its application waits for the alliance: the row offers to withdraw it.
            game.Answer(NetAPI.SendAPI.ALLIANCE_APPLY_JOIN, body => new AllianceJoinResponseVO { need_check = 1 });
            // From now on the applied list maps alliance "77" to the application 501.
            game.Answer(16023, body => new PlayerAllianceAppliedResponseVO { list = new Dictionary<string, long> { { "77", 501 } } });
            // Applies to Lions; the apply reply's need_check = 1 means the alliance must accept,
            // so the player is not a member yet.
            Click(rows[0].lblJoin.transform.parent);
            // The rows are looked up again in the condition, and the wait ends when Lions' row
            // offers "cancel" in place of join.
            game.Pump(() => view.GetComponentsInChildren<JoinAllianceItem>().Any(r => r.lblName.text == "(LIO)Lions" && r.lblJoin.text == I18n.T("common.cancel")));

            // Another alliance shown from its row, as a visitor sees it.
            view.GetComponentsInChildren<JoinAllianceItem>().Single(r => r.lblName.text == "(WLF)Wolves").gameObject.SendMessage("OnClick");
            // Clicking the Wolves row opens an AllianceDialog inside the join view's own window;
            // the 16002 reply fills it with the name "[WLF]Wolves".
            game.Pump(() => view.window.content.GetComponentInChildren<AllianceDialog>() != null
                && view.window.content.GetComponentInChildren<AllianceDialog>().lblName.text == "[WLF]Wolves");
            AllianceDialog other = view.window.content.GetComponentInChildren<AllianceDialog>();
            // A visitor sees the visitor buttons and not the member ones.
            Assert.True(other.visitorButtons.activeSelf);
            Assert.False(other.memberButtons.activeSelf);

            // One that takes members at once: the player is in it and sees it as a member.
            game.Answer(NetAPI.SendAPI.ALLIANCE_APPLY_JOIN, body => new AllianceJoinResponseVO { alliance = Alliance(88, "Wolves", "WLF"),
                player_config = new ApiPlayerConfig { fte_step = PlayerProxy.Instance.playerVO.fte_step, id = PlayerProxy.Instance.playerId, level = 1, alliance_id = 88 } });
            // The apply reply now returns an alliance and a player_config set to alliance 88, so
            // joining takes effect at once.
            Click(other.lblJoin.transform.parent);
            // The wait ends when the player is in alliance 88 and ALLIANCE_DIALOG shows the member
            // buttons.
            game.Pump(() => PlayerProxy.Instance.allianceID == 88 && Frame.getOpenWindow(WindowID.ALLIANCE_DIALOG) != null
                && Content<AllianceDialog>(WindowID.ALLIANCE_DIALOG).memberButtons.activeSelf);
            // The join view has closed.
            Assert.Null(Frame.getOpenWindow(WindowID.JOINALLIANCEVIEW_DIALOG));
            // Confirms the too-short search "ab" never reached the server.
            Assert.DoesNotContain("ab", searched);
            // Its close button closes it.
            EngineLoop.RunFrame();
            // The dialog that is open now is closed with its close button.
            Click(Frame.getOpenWindow(WindowID.ALLIANCE_DIALOG).head.closeButton);
            game.Pump(() => Frame.getOpenWindow(WindowID.ALLIANCE_DIALOG) == null);
        }

        [Fact]
        public void LeaderPromotesAndKicksMembersInTheMemberList()
        {
            // The player leads (rank 5) an alliance of three members.
            AllianceDialog dialog = OpenOwnAlliance(5, 3);
            // The member list holds the player at rank 5, Ann at rank 2 and Bob at rank 1.
            game.Answer(16010, body => new AllianceMemberResponseVO { list = new List<AllianceMemberVO> {
                Member(PlayerProxy.Instance.playerId, "me", 5), Member(2001, "Ann", 2), Member(2002, "Bob", 1) } });
            // An empty application list, so the new-applicants group has no entries.
            game.Answer(NetAPI.SendAPI.ALLIANCE_APPLY_LIST, body => new AllianceApplyResponseVO { list = new List<AllianceApplyVO>() });
            // The members button is found by its path under the dialog.
            Click(dialog.transform.Find("MemberButtons/AllianceMembers"));
            AllianceMembersView view = Content<AllianceMembersView>(WindowID.ALLIANCE_DIALOG);
            // The rank groups are indexed 5 minus the rank: Ann's rank 2 is counted in ranks[3]
            // and Bob's rank 1 in ranks[4].
            game.Pump(() => view.ranks[3].numberLabel.text == "1" && view.ranks[4].numberLabel.text == "1");

            long promoted = 0;
            // The promote request's target_id is recorded, and an empty reply is returned.
            game.Answer(16012, body => { promoted = body.GetProperty("target_id").GetInt64(); return new AlliancePromoteMemberResponseVO(); });
            // The group header is clicked to show its members before Ann's row is read.
            Click(view.ranks[3].titleSprite);
            AllianceMembersItem ann = view.ranks[3].grid.GetComponentInChildren<AllianceMembersItem>();
            Assert.Equal("Ann", ann.playerName.text);
            // Each row's menu button opens its edit page, where promote and kick are found.
            Click(ann.menuButton);
            Click(ann.allianceMemeberEditPage.btnPromote);
            // The promote asks for confirmation in an alert, and OK sends it.
            Confirm();
            // Ann moves to rank 3, i.e. ranks[2] by the same 5 - rank rule, although the reply
            // carries no member list.
            game.Pump(() => view.ranks[2].numberLabel.text == "1");
            Assert.Equal(2001, promoted);
            // Ann's old rank-2 group is now empty.
            Assert.Equal("0", view.ranks[3].numberLabel.text);

            // The kick reply's alliance has two members.
            game.Answer(16011, body => new AllianceKickMemberResponseVO { alliance = Alliance(77, "Lions", "LIO", 2) });
            Click(view.ranks[4].titleSprite);
            AllianceMembersItem bob = view.ranks[4].grid.GetComponentInChildren<AllianceMembersItem>();
            Click(bob.menuButton);
            Click(bob.allianceMemeberEditPage.btnKick);
            Confirm();
            // Bob's rank-1 group is empty after the kick.
            game.Pump(() => view.ranks[4].numberLabel.text == "0");
            // The member count comes from the kick reply's alliance: 3 less Bob gives 2.
            Assert.Equal(2, AllianceProxy.Instance.alliance.MemberCount);
        }

        [Fact]
        public void MemberLeavesTheAllianceButALeaderWithMembersMayNot()
        {
            // A leader with members: the code's own message, nothing sent.
            AllianceDialog dialog = OpenOwnAlliance(5, 3);
            // The disband-or-quit button is the parent of its label.
            Click(dialog.lblDisbandQuit.transform.parent);
            // As leader (rank 5) with three members, the player is shown the disband message
            // instead.
            Assert.Equal(I18n.T("alert.notice.alliance.disband"), Alert());
            GKFrameManager.Instance.Hide(WindowID.ALERT);
            // The dialog is hidden and one frame is run before the player is reopened as a member.
            GKFrameManager.Instance.Hide(WindowID.ALLIANCE_DIALOG);
            EngineLoop.RunFrame();

            // The same three-member alliance, now at rank 1.
            dialog = OpenOwnAlliance(1, 3);
            // The exit reply is an empty alliance-info object.
            game.Answer(NetAPI.SendAPI.ALLIANCE_EXIT, body => new AllianceInfoResponseVO());
            Click(dialog.lblDisbandQuit.transform.parent);
            // Quitting is confirmed in an alert before it is sent.
            Confirm();
            // On leaving, the alliance dialog closes.
            game.Pump(() => Frame.getOpenWindow(WindowID.ALLIANCE_DIALOG) == null);
            // The proxy then reports no alliance.
            Assert.False(AllianceProxy.Instance.HasAlliance);
        }

        [Fact]
        public void LeaderRenamesTheAllianceInItsSettings()
        {
            AllianceDialog dialog = OpenOwnAlliance(5, 3);
            // 800 gold, enough for the rename, whose price is sent below.
            PlayerProxy.Instance.SeedResource(new ApiResourceVO { gold = 800 });
            Click(dialog.transform.Find("MemberButtons/AllianceSettings"));
            AllianceSettings settings = Content<AllianceSettings>(WindowID.ALLIANCE_DIALOG);
            // The settings open with the current name filled in.
            Assert.Equal("Lions", settings.txtAllianceName.value);

            // A name too short: the code's own message, nothing sent.
            settings.txtAllianceName.value = "Li";
            // "Li" is too short and is turned down with the same range message as an alliance
            // search.
            Click(settings.btnChangeName);
            Assert.Equal(I18n.T("alert.notice.alliance.search.range"), Alert());
            GKFrameManager.Instance.Hide(WindowID.ALERT);
            // The rename request is not sent.
            Assert.False(game.Asked(NetAPI.SendAPI.ALLIANCE_CHANGE_NAME));

            JsonElement sent = default(JsonElement);
            game.Answer(NetAPI.SendAPI.ALLIANCE_CHANGE_NAME, body => {
                sent = body.Clone();
                // The reply renames the alliance with the sent name and leaves the player 300
                // gold.
                return new AllianceChangeVO { alliance = Alliance(77, body.GetProperty("name").GetString(), "LIO", 3), player_resource = new ApiResourceVO { gold = 300 } };
            });
            settings.txtAllianceName.value = "Tigers";
            Click(settings.btnChangeName);
            // The wait ends once the proxy holds the new name.
            game.Pump(() => AllianceProxy.Instance.alliance.Name == "Tigers");
            // The request carries the rename's price of 500 gold.
            Assert.Equal(500, sent.GetProperty("gold").GetInt32());
            // The player's gold is taken from the reply: 800 - 500 = 300.
            Assert.Equal(300, PlayerProxy.Instance.Gold);
        }

        [Fact]
        public void LeaderInvitesAFoundPlayerAndAcceptsAnApplication()
        {
            // Rank 5 in an alliance of two members.
            AllianceDialog dialog = OpenOwnAlliance(5, 2);
            Click(dialog.transform.Find("MemberButtons/AllianceSendInvites"));
            AllianceInvites invites = Content<AllianceInvites>(WindowID.ALLIANCE_DIALOG);

            // A name too short to search for: the code's own message, nothing sent.
            invites.txtAllianceName.value = "ab";
            // "ab" is shorter than a player search takes.
            Click(invites.btnSearch);
            // A player search that is too short gives the name-range message, not the
            // alliance-search one.
            Assert.Equal(I18n.T("alert.notice.input.name.range"), Alert());
            GKFrameManager.Instance.Hide(WindowID.ALERT);
            Assert.False(game.Asked(NetAPI.SendAPI.SEARCH_PLAYER));

            // The search finds two players, Carl and Carla, with powers 500 and 700.
            game.Answer(NetAPI.SendAPI.SEARCH_PLAYER, body => new SearchPlayerVO { count = 2, list = new List<SearchPlayerVO.Player> {
                new SearchPlayerVO.Player { id = 3001, na = "Carl", po = 500 }, new SearchPlayerVO.Player { id = 3002, na = "Carla", po = 700 } } });
            invites.txtAllianceName.value = "Car";
            Click(invites.btnSearch);
            // Both results show as rows.
            game.Pump(() => invites.GetComponentsInChildren<AllianceInvitesItem>().Length == 2);
            AllianceInvitesItem carla = invites.GetComponentsInChildren<AllianceInvitesItem>().Single(i => i.lblName.text == "Carla");
            long invited = 0;
            // The invite request's to_id is recorded, and an empty response is returned.
            game.Answer(NetAPI.SendAPI.ALLIANCE_INVITE, body => { invited = body.GetProperty("to_id").GetInt64(); return new ServerResponseVO(); });
            Click(carla.btnInvite);
            // The wait also needs the player list's entry for 3002 to be marked as invited.
            game.Pump(() => invited == 3002 && invites.playerList.Single(p => p.id == 3002).haveInvite);
            // Carla's row, looked up again, no longer lets her be invited a second time.
            Assert.False(invites.GetComponentsInChildren<AllianceInvitesItem>().Single(i => i.lblName.text == "Carla").btnInvite.isEnabled);

            // Dan's application, accepted from the member list: he is a member of the lowest rank.
            GKFrameManager.Instance.Hide(WindowID.ALLIANCE_DIALOG);
            // One frame after hiding, then the alliance is opened again for the member list.
            EngineLoop.RunFrame();
            dialog = OpenOwnAlliance(5, 2);
            var members = new List<AllianceMemberVO> { Member(PlayerProxy.Instance.playerId, "me", 5), Member(2001, "Ann", 2) };
            var applications = new List<AllianceApplyVO> { new AllianceApplyVO { id = 601, player_id = 4001, name = "Dan", alliance_id = 77, power = 900 } };
            // Both replies are built from these lists on each call, so the changes made by the
            // accept reply show up in any later request.
            game.Answer(16010, body => new AllianceMemberResponseVO { list = members });
            // The application list holds Dan's application 601 for player 4001.
            game.Answer(NetAPI.SendAPI.ALLIANCE_APPLY_LIST, body => new AllianceApplyResponseVO { list = applications });
            Click(dialog.transform.Find("MemberButtons/AllianceMembers"));
            AllianceMembersView view = Content<AllianceMembersView>(WindowID.ALLIANCE_DIALOG);
            // The new-applicants group counts Dan's application.
            game.Pump(() => view.rankNew.numberLabel.text == "1");
            long accepted = 0;
            // Accepting records apply_id, empties the applications and adds Dan as a rank-1
            // member, so lists asked for afterwards give the new state.
            game.Answer(16022, body => {
                accepted = body.GetProperty("apply_id").GetInt64();
                applications.Clear();
                members.Add(Member(4001, "Dan", 1));
                return new AllianceApplyReplyResponseVO();
            });
            // The applicants' header shows Dan's row, whose edit page offers Accept.
            Click(view.rankNew.titleSprite);
            AllianceMembersItem dan = view.rankNew.grid.GetComponentInChildren<AllianceMembersItem>();
            Click(dan.menuButton);
            Click(dan.allianceMemeberEditPage.btnAccept);
            // Dan is counted in ranks[4] (rank 1, by the 5 - rank rule) and the applicants' group
            // drops to zero.
            game.Pump(() => view.ranks[4].numberLabel.text == "1" && view.rankNew.numberLabel.text == "0");
            // The accept sends the application's id, 601, not the player's 4001.
            Assert.Equal(601, accepted);
        }

        [Fact]
        public void LeaderUnblocksAPlayerFromTheBlockList()
        {
            AllianceDialog dialog = OpenOwnAlliance(5, 3);
            // The block list holds one player, Carl, and one alliance, Wolves.
            game.Answer(13145, body => new ApiBlackListAlliance {
                player = new List<ApiBlackList_player> { new ApiBlackList_player { blockid = 3001, player_name = "Carl", player_power = 500 } },
                alliance = new List<ApiBlackList_alliance> { new ApiBlackList_alliance { blockid = 88, alliance_name = "Wolves", alliance_tag = "WLF", alliance_icon = "010203" } } });
            Click(dialog.transform.Find("MemberButtons/AllianceMessageBlock"));
            AllianceBlockList view = Content<AllianceBlockList>(WindowID.ALLIANCE_DIALOG);
            // ranks[0] counts blocked players and ranks[1] blocked alliances, each count shown in
            // round brackets.
            game.Pump(() => view.ranks[0].numberLabel.text == "(1)" && view.ranks[1].numberLabel.text == "(1)");

            Click(view.ranks[0].titleSprite);
            AllianceBlockItem carl = view.ranks[0].grid.GetComponentInChildren<AllianceBlockItem>();
            // The player row shows Carl's name.
            Assert.Equal("Carl", carl.UpName.text);
            JsonElement sent = default(JsonElement);
            // The unblock request body is kept whole for the check below.
            game.Answer(13142, body => {
                sent = body.Clone();
                return new ApiAddOrDeleteBlackResponse { blockid = 3001, uid = 77, channel = 2, subchannel = (int)BLACK_LIST_SUBCHANNEL.ALLIANCE_PLAYER };
            });
            // Clicking the player's row itself asks to unblock him.
            Click(carl);
            game.Pump(() => view.ranks[0].numberLabel.text == "(0)");
            // The request sends Carl's id 3001, the alliance id 77 as pk_id, channel 2 and
            // subchannel 1.
            Assert.Equal(new long[] { 3001, 77, 2, 1 }, new[] { "blockid", "pk_id", "channel", "subchannel" }.Select(k => sent.GetProperty(k).GetInt64()));
            // The blocked alliance stays listed.
            Assert.Equal("(1)", view.ranks[1].numberLabel.text);
        }

        private static AllianceDonateRankServerVO Donor(int order, int playerId, string name, int points)
        {
            // A donor row whose rank is order, with donated points val; pos is always 2.
            return new AllianceDonateRankServerVO { order_id = order, player_id = playerId, name = name, pos = 2, val = points };
        }

        [Fact]
        public void MemberSeesTheDonationRanksOfTheDayAndTheWeekAndTheRankPreview()
        {
            // The player is a rank-2 member.
            AllianceDialog dialog = OpenOwnAlliance(2, 3);
            int me = PlayerProxy.Instance.playerId;
            // The reply depends on the requested type: for the day the player comes fourth of
            // four, and for the other type (the week tab below) first of two.
            game.Answer(16112, body => new AllianceDonateRankServerListVO { contribute_leaderboard = body.GetProperty("type").GetInt32() == (int)RankListType.Day
                ? new List<AllianceDonateRankServerVO> { Donor(1, 2001, "Ann", 900), Donor(2, 2002, "Bob", 800), Donor(3, 2003, "Cid", 700), Donor(4, me, "me", 600) }
                : new List<AllianceDonateRankServerVO> { Donor(1, me, "me", 5000), Donor(2, 2001, "Ann", 4000) } });
            Click(dialog.transform.Find("MemberButtons/AllianceDonateRank"));
            AllianceDonateRank ranks = Content<AllianceDonateRank>(WindowID.ALLIANCE_DIALOG);
            // The player's own rank, 4, comes from the day list.
            game.Pump(() => ranks.lblMyRank.text == "4");
            // The rows keep the reply's order, Ann to me.
            Assert.Equal(new[] { "Ann", "Bob", "Cid", "me" }, ranks.GetComponentsInChildren<AllianceDonateRankListItem>().Select(r => r.lblName.text));
            // The player's row, the last, is ranked 4.
            Assert.Equal("4", ranks.GetComponentsInChildren<AllianceDonateRankListItem>().Last().lblRank.text);

            // The week tab, the parent of its label, asks again with the week's type.
            Click(ranks.lblWeek.transform.parent);
            // On the week list the player is first.
            game.Pump(() => ranks.lblMyRank.text == "1");
            // Points are shown with thousands separators: 5000 becomes "5,000".
            Assert.Equal(new[] { "5,000", "4,000" }, ranks.GetComponentsInChildren<AllianceDonateRankListItem>().Select(r => r.lblPoint.text));

            // Back in the alliance, the ranks' rights.
            GKFrameManager.Instance.Hide(WindowID.ALLIANCE_DIALOG);
            // One frame after hiding before the alliance is opened again.
            EngineLoop.RunFrame();
            dialog = OpenOwnAlliance(2, 3);
            Click(dialog.transform.Find("MemberButtons/AllianceViewRank"));
            AllianceRankPreview preview = Content<AllianceRankPreview>(WindowID.ALLIANCE_DIALOG);
            // The preview names the lowest and the highest ranks R1 and R5.
            Assert.Equal(new[] { "R1", "R5" }, new[] { preview.lblr1.text, preview.lblr5.text });
            // The kick right is labelled with its localized text.
            Assert.Equal(I18n.T("common.kick.members"), preview.lblKickMembers.text);
        }

        private static AllianceCommentVO Comment(long id, int playerId, string name, string text)
        {
            // A comment in alliance 77 with badge "1" and send time 1.
            return new AllianceCommentVO { id = id, allianceid = 77, playerid = playerId, playername = name, content = text, badge = "1", sendtime = 1 };
        }

        [Fact]
        public void MemberReadsAndPostsTheAlliancesComments()
        {
            AllianceDialog dialog = OpenOwnAlliance(2, 3);
            // The comments are listed in the order the reply gives them, id 2 then id 1.
            var comments = new List<AllianceCommentVO> { Comment(2, 2001, "Ann", "Welcome"), Comment(1, 2002, "Bob", "Hi all") };
            // The reply is built from the list on each call, and the total is the list's count.
            game.Answer(16040, body => new ApiAllianceCommentVo { comment_list = comments, commentTotal = comments.Count });
            Click(dialog.transform.Find("MemberButtons/AllianceComments"));
            AllianceCommentView view = Content<AllianceCommentView>(WindowID.ALLIANCE_DIALOG);
            // Both comments are shown.
            game.Pump(() => view.GetComponentsInChildren<AllianceCommentViewCell>().Length == 2);
            // The cells keep the reply's order.
            Assert.Equal(new[] { "Welcome", "Hi all" }, view.GetComponentsInChildren<AllianceCommentViewCell>().Select(c => c.lblComment.text));

            // An empty comment: the writing window stays, nothing sent.
            Click(view.postButton);
            // The writing window is placed in TopWindow's content, not in the alliance window.
            SendMessage write = TopWindow.instance.content.GetComponentInChildren<SendMessage>();
            // The input is still empty here.
            Click(write.btnSend);
            // Sending an empty text leaves the writing window open.
            Assert.True(write.gameObject.activeInHierarchy);
            // 16041, the post request answered below, has not been sent.
            Assert.False(game.Asked(16041));

            string sent = null;
            game.Answer(16041, body => {
                sent = body.GetProperty("content").GetString();
                // The reply puts the new comment first and returns the whole list, now three
                // comments.
                comments.Insert(0, Comment(3, PlayerProxy.Instance.playerId, "me", sent));
                return new ApiAllianceCommentVo { comment_list = comments, commentTotal = comments.Count };
            });
            write.txtInput.value = "Glad to be here";
            Click(write.btnSend);
            // The list is shown again with three cells.
            game.Pump(() => view.GetComponentsInChildren<AllianceCommentViewCell>().Length == 3);
            Assert.Equal("Glad to be here", sent);
            Assert.Contains("Glad to be here", view.GetComponentsInChildren<AllianceCommentViewCell>().Select(c => c.lblComment.text));
            // After the post, the writing window closes.
            Assert.False(write.gameObject.activeInHierarchy);

            // Thirty comments, ten a page: load more asks for the page after the ten loaded.
            var pages = new List<int>();
            // Every list request records its page and gets ten more comments out of a total of 30.
            game.Answer(16040, body => { pages.Add(body.GetProperty("page").GetInt32());
                return new ApiAllianceCommentVo { comment_list = Enumerable.Range(0, 10).Select(i => Comment(10 + i, 2001, "Ann", "More")).ToList(), commentTotal = 30 }; });
            // Back and reopening the comments asks for the first page, page 0.
            Click(Frame.getOpenWindow(WindowID.ALLIANCE_DIALOG).head.backButton);
            Click(dialog.transform.Find("MemberButtons/AllianceComments"));
            view = Content<AllianceCommentView>(WindowID.ALLIANCE_DIALOG);
            // With 10 of 30 comments loaded, a "more" item ends the list.
            game.Pump(() => view.listView.GetComponentInChildren<ListViewItemMore>() != null);
            Click(view.listView.GetComponentInChildren<ListViewItemMore>());
            // The second page adds ten, making 20.
            game.Pump(() => view.CommentList.Count == 20);
            // Pages 0 and 1 were asked for, in that order.
            Assert.Equal(new[] { 0, 1 }, pages);
        }

        [Fact]
        public void MemberBuysFromTheAllianceStoreWithLoyaltyAndSeesItsHistory()
        {
            // A rank-2 member.
            AllianceDialog dialog = OpenOwnAlliance(2, 3);
            // The player's loyalty (clan_point) is 120.
            SetAlliance(77, 2, 120);
            // The player's count of item 30101 before the purchase.
            int wood = ItemProxy.Instance.getPlayerItemCount(30101);
            // The list reply reads stock when it is called, so after the buy reply lowers it, a
            // later list request gives 2.
            int stock = 3;
            game.Answer(NetAPI.SendAPI.ALLIANCE_SHOP_LIST, body => new ReceiveAllianceStoreListVO { list = new List<ApiShopItemVO> { new ApiShopItemVO { item = 30101, count = stock } } });
            Click(dialog.transform.Find("MemberButtons/AllianceStore"));
            AllianceStore store = Content<AllianceStore>(WindowID.ALLIANCE_DIALOG);
            // The banner shows the loyalty, 120.
            Assert.Equal("120", store.banner.lblNumber.text);
            // The store tab, the parent of its label, opens the loyalty store's list.
            Click(store.lblStore.transform.parent);
            AllianceStoreList list = Content<AllianceStoreList>(WindowID.ALLIANCE_DIALOG);
            AllianceStoreGridItem chest = null;
            // Exactly one item is listed; SingleOrDefault stays null while the list is empty.
            game.Pump(() => (chest = list.GetComponentsInChildren<AllianceStoreGridItem>().SingleOrDefault()) != null);
            // Item 30101 is shown by its localized name, priced at 50 loyalty, with 3 left.
            Assert.Equal(new[] { I18n.T("item.wood_1k"), "50", "3" }, new[] { chest.lblName.text, chest.lblPrice.text, chest.lblNumber.text });

            JsonElement sent = default(JsonElement);
            game.Answer(NetAPI.SendAPI.ALLIANCE_SHOP_BUY, body => {
                sent = body.Clone();
                stock--;
                // The reply leaves the player 70 loyalty and one more of item 30101.
                return new ReceiveAllianceStoreBuyVO { player_config = Config(77, 2, 70), item = new Dictionary<string, int> { { "30101", wood + 1 } } };
            });
            Click(chest);
            // After the buy, loyalty is 120 - 50 = 70, the player has one more wood and the chest
            // shows 3 - 1 = 2 left.
            game.Pump(() => ItemProxy.Instance.getPlayerItemCount(30101) == wood + 1 && list.banner.lblNumber.text == "70" && chest.lblNumber.text == "2");
            // The request sends item 30101, a count of 1 and the price of 50.
            Assert.Equal(new[] { 30101, 1, 50 }, new[] { "item", "count", "point" }.Select(k => sent.GetProperty(k).GetInt32()));

            // The store's history: what each member earned for the alliance, then what was bought.
            game.Answer(NetAPI.SendAPI.ALLIANCE_SHOP_POINT_LIST, body => new ReceiveAllianceShopPointListVO { list = new List<ApiAllianceShopVO> {
                new ApiAllianceShopVO { player_name = "Ann", alliance_point = 100, clan_point = 10 }, new ApiAllianceShopVO { player_name = "me", alliance_point = 300, clan_point = 50 } } });
            // The buy history has one entry, the player's.
            game.Answer(NetAPI.SendAPI.ALLIANCE_SHOP_BUY_HISTORY, body => new ReceiveAllianceShopBuyListVO { list = new List<ApiAllianceShopBuyVO> {
                new ApiAllianceShopBuyVO { player_name = "me", item_count = 1, time = 1 } } });
            // The history link, the parent of its label, opens the points tab first.
            Click(list.lblHistory.transform.parent);
            AllianceStoreHistory history = Content<AllianceStoreHistory>(WindowID.ALLIANCE_DIALOG);
            // Two rows from the points list, one per member.
            game.Pump(() => history.GetComponentsInChildren<AllianceStoreHistoryItem>().Length == 2);
            // Ordered by item index, "me" comes first, the reverse of the reply's order.
            Assert.Equal(new[] { "me", "Ann" }, history.GetComponentsInChildren<AllianceStoreHistoryItem>().OrderBy(i => i.ItemIndex).Select(i => i.lblTitle0.text));
            // The second tab holds the purchases.
            Click(history.tabPage.tab.GetComponentsInChildren<TabButton>()[1]);
            // One row, from the buy history reply.
            game.Pump(() => history.GetComponentsInChildren<AllianceStoreHistoryItem>().Length == 1);
            Assert.Equal("me", history.GetComponentsInChildren<AllianceStoreHistoryItem>()[0].lblTitle0.text);
        }

        [Fact]
        public void MemberBelowR4AsksTheAllianceChatForACatalogItem()
        {
            // A rank-2 member of an alliance with 1000 funds.
            AllianceDialog dialog = OpenOwnAlliance(2, 3, 1000);
            // The store owns 3 of item 30101.
            game.Answer(NetAPI.SendAPI.ALLIANCE_SHOP_LIST, body => new ReceiveAllianceStoreListVO { list = new List<ApiShopItemVO> { new ApiShopItemVO { item = 30101, count = 3 } } });
            Click(dialog.transform.Find("MemberButtons/AllianceStore"));
            AllianceStore store = Content<AllianceStore>(WindowID.ALLIANCE_DIALOG);
            // The catalog tab, the parent of its label, lists items bought with the alliance's
            // funds.
            Click(store.lblCatalog.transform.parent);
            AllianceStoreList list = Content<AllianceStoreList>(WindowID.ALLIANCE_DIALOG);
            AllianceStoreGridItem wood = null;
            // The wood item is picked out by its localized name.
            game.Pump(() => (wood = list.GetComponentsInChildren<AllianceStoreGridItem>().FirstOrDefault(i => i.lblName.text == I18n.T("item.wood_1k"))) != null);

            // Below R4 the funds aren't the member's to spend: the item is asked for in the alliance's chat.
            Click(wood);
            // A rank-2 member's click opens the request window in QuickWindow instead of buying.
            AllianceStoreRequestWindow request = QuickWindow.instance.content.GetComponentInChildren<AllianceStoreRequestWindow>();
            // The quick window comes with its mask.
            Assert.True(QuickWindow.instance.mask.activeSelf);
            Assert.Equal(ItemProxy.Instance.getItemDesc(30101), request.descText.text);
            // The warning shows how many the store owns, the list reply's 3.
            Assert.Equal(I18n.T("common.alliancestoreitemown") + ": 3", request.lblWarning.text);
            string sent = null;
            // The chat request's message is recorded, and an empty object is returned.
            game.Answer(NetAPI.SendAPI.CHAT_ALLIANCE, body => { sent = body.GetProperty("msg").GetString(); return new EmptyClassVo(); });
            // The request button is the parent of its label.
            Click(request.lblRequest.transform.parent);
            game.Pump(() => sent != null);
            // The chat message is built by Utils.CreatePushChat from the request key and the item
            // id as a string.
            Assert.Equal(Utils.CreatePushChat(new[] { "system.chat.request.alliance.item", "30101" }), sent);
            // After sending, the quick window is closed.
            Assert.False(QuickWindow.instance.IsShowUI);
            // The catalog purchase itself was never sent.
            Assert.False(game.Asked(NetAPI.SendAPI.ALLIANCE_CATALOG_BUY));
        }

        [Fact]
        public void MemberOpensAnAllianceGift()
        {
            AllianceDialog dialog = OpenOwnAlliance(2, 3);
            int now = (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // An unopened gift (status 1), id 901, sent by the player and ending in an hour.
            var gift = new ApiAllianceGiftVO { id = 901, player_id = PlayerProxy.Instance.playerId, gift_id = 10001, create_time = now, end_time = now + 3600, status = 1 };
            game.Answer(NetAPI.SendAPI.GET_ALLIANCE_GIFT_LIST, body => new ReceiveAllianceGiftVO { list = new List<ApiAllianceGiftVO> { gift } });
            Click(dialog.transform.Find("MemberButtons/AllianceGift"));
            AllianceGift view = Content<AllianceGift>(WindowID.ALLIANCE_DIALOG);
            AllianceGiftListItem row = null;
            // The single row appears once the list reply has been handled.
            game.Pump(() => (row = view.GetComponentsInChildren<AllianceGiftListItem>().SingleOrDefault()) != null);
            // Gift 10001 is shown as the one-minute speed-up, with an open button.
            Assert.Equal(new[] { I18n.T("item.speedup_1m"), I18n.T("common.open") }, new[] { row.lblName.text, row.lblBtn.text });
            // With a gift still unopened, open-all is offered.
            Assert.True(view.btnOpenAll.gameObject.activeSelf);

            long opened = 0;
            // The reply records the gift id and sets the same gift object's status to 2, opened.
            game.Answer(NetAPI.SendAPI.OPEN_ALLIANCE_GIFT, body => {
                opened = body.GetProperty("id").GetInt64();
                gift.status = 2;
                return new ReceiveOpenAllianceGiftVO { alliance_gift = gift, alliance = Alliance(77, "Lions", "LIO", 3), player_config = Config(77, 2, 0),
                    inventory = new Dictionary<string, int>() };
            });
            Click(row.btnOpen);
            // The row's button turns to clear once the gift is opened.
            game.Pump(() => row.lblBtn.text == I18n.T("common.clear"));
            // The request opened gift 901.
            Assert.Equal(901, opened);
            // With no unopened gift left, clear is shown and open-all is hidden.
            Assert.True(view.btnClear.gameObject.activeSelf);
            Assert.False(view.btnOpenAll.gameObject.activeSelf);
        }

        [Fact]
        public void MemberSeesTheAlliancesRalliesInTheWarList()
        {
            AllianceDialog dialog = OpenOwnAlliance(2, 3);
            int now = (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // One rally by Ann on Zed's level-5 city at 10,20, and no rallies against the
            // alliance.
            game.Answer(NetAPI.SendAPI.CITY_HALLOFWAR_MARCH_LIST, body => new HallofwarRallyListResponseVO {
                rally_attack = new List<RallyAttackVO> { new RallyAttackVO { a_player_id = 2001, a_player_name = "Ann", a_alliance_tag = "LIO", a_member_count = 2, a_rally_start = now, a_rally_end = now + 300,
                    d_objtype = (int)MapTypeConstants.CITY, d_player_name = "Zed", d_alliance_tag = "WLF", d_city_level = 5, d_x = 10, d_y = 20, d_member_count = 1 } },
                rally_defend = new List<RallyDefendVO>() });
            // The battles button opens the war list, which asks for the rallies.
            Click(dialog.transform.Find("MemberButtons/AllianceBattles"));
            AllianceWarNavigation war = Content<AllianceWarNavigation>(WindowID.ALLIANCE_DIALOG);
            AllianceWarItem rally = null;
            // The single rally row appears once the reply is handled.
            game.Pump(() => (rally = war.GetComponentsInChildren<AllianceWarItem>().SingleOrDefault()) != null);
            Assert.Contains("Ann", rally.attackName.text);
            Assert.Contains("Zed", rally.defenseName.text);
            // The defender's position is shown as "X:10 Y:20".
            Assert.Equal("X:10 Y:20", rally.defensePosition.text);

            // The rallies against the alliance: none.
            Click(war.tabPage.tab.GetComponentsInChildren<TabButton>()[1]);
            // The second tab's view.
            AllianceWarView view = war.GetComponentInChildren<AllianceWarView>();
            // The empty marker appears once the empty defence list is shown.
            game.Pump(() => view.empty.gameObject.activeSelf);
        }

        [Fact]
        public void MemberSendsResourcesToAnotherFromTheMemberList()
        {
            // A rank-2 member.
            AllianceDialog dialog = OpenOwnAlliance(2, 3);
            // A level-1 market in slot 14, which the resource sending needs.
            CityProxy.Instance.SeedBuilding(new ApiBuildingVO { building_id = 19, type_id = (int)BuildingConstants.MARKET, level = 1, slot = 14 });
            // 1000 food and 1000 wood to send from.
            PlayerProxy.Instance.SeedResource(new ApiResourceVO { food = 1000, wood = 1000 });
            // The player and Ann are both rank 2, so ranks[3] counts two.
            game.Answer(16010, body => new AllianceMemberResponseVO { list = new List<AllianceMemberVO> { Member(PlayerProxy.Instance.playerId, "me", 2), Member(2001, "Ann", 2) } });
            // The market check returns Ann's city 8001 at 30,40, level 10.
            game.Answer(NetAPI.SendAPI.REQUEST_CHECK_MARKET, body => new ApiResourceHelpCheck { city = new ReceiveInitCityVO { city_id = 8001, xCoord = 30, yCoord = 40, level = 10 } });
            // OpenMarket opens the member list, from which resources are sent.
            Click(dialog.transform.Find("MemberButtons/OpenMarket"));
            AllianceMembersView members = Content<AllianceMembersView>(WindowID.ALLIANCE_DIALOG);
            game.Pump(() => members.ranks[3].numberLabel.text == "2");
            // Ann's row, found by name among the two rank-2 rows.
            AllianceMembersItem ann = members.ranks[3].grid.GetComponentsInChildren<AllianceMembersItem>().Single(i => i.playerName.text == "Ann");
            Click(ann.resButton);
            MarketView market = null;
            // The market view appears in the alliance window once the check reply is handled.
            game.Pump(() => (market = Frame.getOpenWindow(WindowID.ALLIANCE_DIALOG).content.GetComponentInChildren<MarketView>()) != null);
            EngineLoop.RunFrame();
            // With nothing chosen yet, the send button is disabled.
            Assert.False(market.btnSend.isEnabled);

            // Half the wood, less the market's tax (its level's 10% and the base 1%).
            market.itemList.Single(i => i.type == (int)ResourceConstants.WOOD).slider.value = 0.5f;
            // 10% plus 1% gives an 11% rate.
            Assert.Equal("11%", market.lblRate.text);
            // Half the wood is 500; the 11% tax takes 55, so 445 arrives. The label array is
            // indexed by the resource constant minus one.
            Assert.Equal("445", market.lblRes[(int)ResourceConstants.WOOD - 1].text);
            JsonElement sent = default(JsonElement);
            int now = (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            game.Answer(NetAPI.SendAPI.CREATE_MARCH, body => {
                sent = body.Clone();
                // The reply leaves 500 wood and starts a resource-help march of 60 seconds to
                // 30,40.
                return new ReceiveMarchJob { player_resource = new ApiResourceVO { food = 1000, wood = 500 }, player_config = Config(77, 2, 0), troops = new Dictionary<string, int>(),
                    job = new ApiJobVO { id = 5001, player_id = PlayerProxy.Instance.playerId, type = (int)WorkerType.MARCH, sub_type = (int)MarchSubType.RESOURCEHELP, status = 1, start_time = now, end_time = now + 60,
                        content = new Dictionary<string, object> { { "end_x", 30 }, { "end_y", 40 } } } };
            });
            Click(market.btnSend);
            // The player's wood comes from the reply, and the wood label drops to 0.
            game.Pump(() => PlayerProxy.Instance.Wood == 500 && market.lblRes[(int)ResourceConstants.WOOD - 1].text == "0");
            Assert.Equal((int)MarchSubType.RESOURCEHELP, sent.GetProperty("march_type").GetInt32());
            // The request sends the 500 before tax, keyed by the wood constant as a string.
            Assert.Equal(500, sent.GetProperty("resources").GetProperty(((int)ResourceConstants.WOOD).ToString()).GetInt64());
            // The target is the city id from the market check reply.
            Assert.Equal(8001, sent.GetProperty("target_objid").GetInt64());
        }

        [Fact]
        public void LeaderSeesTheAlliancesCityInItsTerritory()
        {
            // The player leads (rank 5).
            AllianceDialog dialog = OpenOwnAlliance(5, 3);
            int now = (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // The territory holds one finished alliance city at 50,60.
            game.Answer(16201, body => new AllianceBuildingResponseVO { unlocked = 1, buildings = new List<AllianceBuildingResultVO> {
                new AllianceBuildingResultVO { building_id = 701, alliance_id = 77, building_type = (int)AllianceBuildingType.CITY, building_typeid = 1, x = 50, y = 60,
                    building_value = 100000, place_time = now - 100, create_done_time = now - 50, states = new List<int>(),
                    slots_special = new Dictionary<string, string>(), join_members = new List<AllianceJoinMemberVO>() } } });
            // The territory button opens the territory, which asks for the buildings.
            Click(dialog.transform.Find("MemberButtons/AllianceTerritory"));
            AllianceTerritory territory = Content<AllianceTerritory>(WindowID.ALLIANCE_DIALOG);
            AllianceTerritoryBuilding buildings = territory.GetComponentInChildren<AllianceTerritoryBuilding>();
            // The city group shows the coordinates as "X: 50 Y: 60", once the reply is handled.
            game.Pump(() => buildings.citygroup.lblCoord.text == "X: 50 Y: 60");
            // A placed city shows its placed group and no warning.
            Assert.True(buildings.citygroup.havaPlace.activeSelf);
            Assert.False(buildings.citygroup.warning.activeSelf);
            // The three tabs, buildings, flags and resources, in this order.
            Assert.Equal(new[] { "common.allianceterriory.building.title", "common.allianceterriory.flag.title", "common.allianceterriory.resource.title" }.Select(k => I18n.T(k)),
                territory.tabPage.tab.GetComponentsInChildren<TabButton>().Select(t => t.lblTitle.text));
        }

        [Fact]
        public void LeaderPlacesAResourceSiteOnTheMapFromTheTerritorysResourceList()
        {
            // The map's cells around the castle, where the map opens, in the tower's reach: empty ground.
            game.Answer(NetAPI.SendAPI.GETMAP, body => new ReceiveMapVO { scene_objs = new List<ApiSceneObj>() });
            // Rank 5 with 1000 funds.
            AllianceDialog dialog = OpenOwnAlliance(5, 3, 1000);
            int now = (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // The city at 50,60, a tower at 1,1 and an entry with building_type -1 for resource
            // sites of type 4, two of them placed so far.
            game.Answer(16201, body => new AllianceBuildingResponseVO { unlocked = 1, buildings = new List<AllianceBuildingResultVO> {
                new AllianceBuildingResultVO { building_id = 701, alliance_id = 77, building_type = (int)AllianceBuildingType.CITY, building_typeid = 1, x = 50, y = 60,
                    building_value = 100000, place_time = now - 100, create_done_time = now - 50, states = new List<int>(),
                    slots_special = new Dictionary<string, string>(), join_members = new List<AllianceJoinMemberVO>() },
                new AllianceBuildingResultVO { building_id = 702, alliance_id = 77, building_type = 0, building_typeid = (int)AllianceBuildingType.TOWER, x = 1, y = 1,
                    building_value = 50000, place_time = now - 100, create_done_time = now - 50, states = new List<int>(),
                    slots_special = new Dictionary<string, string>(), join_members = new List<AllianceJoinMemberVO>() },
                new AllianceBuildingResultVO { building_type = -1, building_typeid = 4, resource_site_count = 2 } } });
            Click(dialog.transform.Find("MemberButtons/AllianceTerritory"));
            AllianceTerritory territory = Content<AllianceTerritory>(WindowID.ALLIANCE_DIALOG);
            // The third tab (index 2) lists the resource sites.
            Click(territory.tabPage.tab.GetComponentsInChildren<TabButton>()[2]);
            AllianceTerritoryResourceListItem site = null;
            // The labels carry colour markup before their text: "2/10" takes its 2 from
            // resource_site_count, and the loyalty is 300.
            game.Pump(() => (site = territory.GetComponentInChildren<AllianceTerritoryResourceListItem>()) != null && site.lblCount.text == "[242217]2/10" && site.lblLoyalty.text == "[D38D12]300");
            // One site, placed with the map's layer's ok where the map opens (at the castle's coordinates).
            Click(site.btnPlace);
            AllianceResourceMultySiteWindow count = null;
            // The count window is found wherever it is in the scene, and the wait also needs it to
            // be active.
            game.Pump(() => (count = Object.FindObjectOfType<AllianceResourceMultySiteWindow>()) != null && count.gameObject.activeInHierarchy);
            Assert.True(QuickWindow.instance.mask.activeSelf);
            // Add raises the count to one site, whose loyalty cost shows as 300.
            Click(count.transform.Find("Add"));
            Assert.Equal("300", count.lblLoyalty.text);
            // The Site button switches to the map to place it.
            Click(count.transform.Find("Site"));
            MapDragLayer layer = MainGame.Instance.map.dragLayer;
            // The map's drag layer must be active with its ok button enabled at the castle.
            game.Pump(() => layer.gameObject.activeInHierarchy && layer.btnok.isEnabled);
            // A finger drags the marker from the castle to a cell two to its right, still in the tower's reach (once the map
            // has zoomed out to its nearest).
            CityVO city = CityProxy.Instance.City;
            // The drag only starts once the hex layer has zoomed out to ScaleMin.
            game.Pump(() => MainGame.Instance.map.hexLayer.scale == MainGame.Instance.map.hexLayer.ScaleMin);
            Camera camera = MainGame.Instance.map.mapCamera.GetComponent<Camera>();
            // Screen point of a map cell through the map camera, for the touches below.
            System.Func<int, int, Vector2> spot = (x, y) => camera.WorldToScreenPoint(MainGame.Instance.map.hexLayer.FindCell(x, y).transform.position);
            // Three touches, at the castle's column and at one and two to its right, each followed
            // by a frame, drag the marker cell by cell.
            for (int x = 0; x <= 2; x++)
            {
                Input.RaiseTouch(spot(city.xCoord + x, city.yCoord));
                EngineLoop.RunFrame();
            }
            // A touch with no point lifts the finger.
            Input.RaiseTouch();
            EngineLoop.RunFrame();
            // The new cell is valid, so ok stays enabled.
            Assert.True(layer.btnok.isEnabled);
            string sent = null;
            // The raw request text is kept; the reply raises the count of type-4 sites to 3.
            game.Answer(16200, body => { sent = body.GetRawText(); return new AllianceBuildingResponseVO { buildings = new List<AllianceBuildingResultVO> {
                new AllianceBuildingResultVO { building_type = -1, building_typeid = 4, resource_site_count = 3 } } }; });
            Click(layer.btnok);
            // The wait needs both the request and the proxy's site count of 3.
            game.Pump(() => sent != null && AllianceTerritoryProxy.Instance.territory.resource_sites[0].resource_site_count == 3);
            // The placement is sent at the cell the marker was dragged to: the castle's x plus 2,
            // the same y.
            Assert.Contains("\"x\":" + (city.xCoord + 2) + ",\"y\":" + city.yCoord, sent);
            // The placed object is of type 4, the same as the resource sites' building_typeid.
            Assert.Contains("\"scene_obj_type\":4", sent);
            // After placing, the drag layer is hidden.
            Assert.False(layer.gameObject.activeInHierarchy);
        }

        [Fact]
        public void MemberOpensAnAllianceResearchFromTheProductionList()
        {
            // A rank-2 member.
            AllianceDialog dialog = OpenOwnAlliance(2, 3);
            Click(dialog.transform.Find("MemberButtons/AllianceTech"));
            AllianceResearchBoardView board = Content<AllianceResearchBoardView>(WindowID.ALLIANCE_DIALOG);
            // The production button, the parent of its label, lists that board's researches.
            Click(board.lblProduction.transform.parent);
            AllianceResearchListView list = Content<AllianceResearchListView>(WindowID.ALLIANCE_DIALOG);
            // That list holds exactly one research.
            AllianceResearchItem research = list.GetComponentsInChildren<AllianceResearchItem>().Single();
            Assert.Equal(I18n.T("research.alliance_gather"), research.lbName.text);
            // Clicking the research opens its detail in the same window.
            Click(research);
            AllianceResearchDetail detail = Content<AllianceResearchDetail>(WindowID.ALLIANCE_DIALOG);
            // The detail belongs to research 40101.
            Assert.Equal(40101, detail.allianceResearchItem.Id);
            // Level 0's value starts with 0 and the next level's with 5.
            Assert.StartsWith("0", detail.thisRankValue.text);
            Assert.StartsWith("5", detail.nextRankValue.text);
            // What a donation of resources and of gold gives: the research's progress, the alliance's funds and the member's loyalty.
            Assert.True(detail.donateGo.activeSelf);
            // The resource donation gives 10, 20 and 5; the gold donation gives 10, 40 and 10.
            Assert.Equal(new[] { "10", "20", "5" }, detail.resRewards.Select(l => l.text));
            Assert.Equal(new[] { "10", "40", "10" }, detail.goldRewards.Select(l => l.text));
        }

        private static ApiAllianceHelpListVO Help(long jobId, int playerId, string name, int count)
        {
            // A building job's help request from the given player, helped count times out of 5,
            // for building type 1 to level 2.
            return new ApiAllianceHelpListVO { id = jobId, player_id = playerId, player_name = name, jw_type = (int)WorkerType.BUILDING, help_count = count, max_help_count = 5,
                jw_content = new Dictionary<string, object> { { "b_type", 1 }, { "to_level", 2 } } };
        }

        [Fact]
        public void TheCastleOnFireShowsItsHelpFlagToAMember()
        {
            // The player is a rank-1 member of a three-member alliance; no window is opened.
            JoinAlliance(1, 3);
            // A busy castle-fire job for the coming hour.
            CityProxy.Instance.SeedWorker(new ApiJobVO { id = 7301, type = (int)WorkerType.CASTLE_FIRE, status = (int)WorkerStatus.BUSY,
                start_time = Settings.ServerTime, end_time = Settings.ServerTime + 3600 });
            // The city shows a help flag for job 7301.
            game.Pump(() => Object.FindObjectsOfType<CollectionFlag>().Any(f => f.isHelp && f.worker != null && f.worker.id == 7301));
        }

        [Fact]
        public void MemberAsksForHelpOnAConstructionAndHelpsOthersFromTheChromesButton()
        {
            JoinAlliance(1, 3);
            int me = PlayerProxy.Instance.playerId;
            int now = (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // The player's own building job, 4101, for an hour.
            ApiJobVO job = new ApiJobVO { id = 4101, player_id = me, type = (int)WorkerType.BUILDING, status = 1, start_time = now, end_time = now + 3600,
                content = new Dictionary<string, object> { { "b_id", 1 }, { "b_type", 1 }, { "to_level", 2 }, { "slot", 0 } } };
            CityProxy.Instance.SeedWorker(job);

            // The castle's upgrade gets the help flag; a tap on it asks the alliance.
            CollectionFlag flag = null;
            // The flag is captured inside the condition once the city shows it for job 4101.
            game.Pump(() => (flag = Object.FindObjectsOfType<CollectionFlag>().FirstOrDefault(f => f.isHelp && f.worker != null && f.worker.id == 4101)) != null);
            long asked = 0;
            // The reply records the job id and returns the same job with for_help set.
            game.Answer(NetAPI.SendAPI.ALLIANCE_REQUEST_HELP, body => {
                asked = body.GetProperty("job_id").GetInt64();
                job.for_help = 1;
                return new ReceiveAllianceHelpVO { job = job };
            });
            // OnCollection is invoked directly on the flag, in place of a tap.
            flag.OnCollection();
            // The city's worker is marked as asked for help.
            game.Pump(() => CityProxy.Instance.City.FindWorker(4101).forHelp == 1);
            Assert.Equal(4101, asked);
            // Once help is asked, the flag goes from the job.
            Assert.False(MainGame.Instance.city.cityUI.HaveHelpFlag(CityProxy.Instance.City.FindWorker(4101)));

            // Two requests of others: the chrome's help button shows their count and opens the list.
            game.Answer(NetAPI.SendAPI.GET_ALLIANCE_TIP_TYPE, body => new Dictionary<string, int> { { "2", 2 } });
            // Asks for the help tip, answered above with a count of 2 under key "2".
            AllianceTipProxy.Instance.UpdateAllianceTip(AllianceTipConstants.HELP);
            Chrome chrome = MainGame.Instance.chrome;
            // The chrome's help button appears with that count.
            game.Pump(() => chrome.btnAllianceHelp.gameObject.activeSelf && chrome.lblAllianceHelpNumber.text == "2");
            var helps = new List<ApiAllianceHelpListVO> { Help(4101, me, "me", 0), Help(5001, 2001, "Ann", 1), Help(5002, 2002, "Bob", 3) };
            // The list holds the player's request and Ann's and Bob's.
            game.Answer(NetAPI.SendAPI.ALLIANCE_HELP_LIST, body => new ReceiveAllianceHelpListVO { cur_point = 20, max_point = 1000, list = helps });
            Click(chrome.btnAllianceHelp);
            AllianceHelp view = Content<AllianceHelp>(WindowID.ALLIANCE_HELP_LIST);
            // All three rows appear once the list reply is handled.
            game.Pump(() => view.GetComponentsInChildren<AllianceHelpListItem>().Length == 3);
            // Sorted by name, as the test does not rely on the view's order.
            AllianceHelpListItem[] rows = view.GetComponentsInChildren<AllianceHelpListItem>().OrderBy(r => r.lblName.text).ToArray();
            Assert.Equal(new[] { "Ann", "Bob", "me" }, rows.Select(r => r.lblName.text));
            // Only others' requests can be helped, so the player's row has no button.
            Assert.Equal(new[] { true, true, false }, rows.Select(r => r.btnHelp.gameObject.activeSelf));
            Assert.True(view.btnHelpAll.gameObject.activeSelf);

            // Ann is helped: the list and the chrome's count come again from the server.
            long helped = 0;
            // The reply records the job and raises Ann's count to 2.
            game.Answer(NetAPI.SendAPI.ALLIANCE_HELP_MEMBERS, body => {
                helped = body.GetProperty("job_id").GetInt64();
                helps[1].help_count = 2;
                return new ReceiveAllianceHelpListVO();
            });
            // After helping, the tips give a count of 1.
            game.Answer(NetAPI.SendAPI.GET_ALLIANCE_TIP_LIST, body => new AllianceTipListVO { tip_list = new Dictionary<string, int> { { "2", 1 } } });
            // rows[0] is Ann's row, after the sort by name.
            Click(rows[0].btnHelp);
            // The chrome now shows 1, and Ann's row shows her 2 helps out of 5.
            game.Pump(() => chrome.lblAllianceHelpNumber.text == "1"
                && view.GetComponentsInChildren<AllianceHelpListItem>().Single(r => r.lblName.text == "Ann").lblProgress.text == "2/5");
            // The help went to Ann's job 5001.
            Assert.Equal(5001, helped);

            // Help all: only the player's own request is left, and nothing more to help.
            game.Answer(NetAPI.SendAPI.ALLIANCE_HELP_ALL, body => { helps.RemoveRange(1, 2); return new ServerResponseVO(); });
            // The tip count drops to 0.
            game.Answer(NetAPI.SendAPI.GET_ALLIANCE_TIP_LIST, body => new AllianceTipListVO { tip_list = new Dictionary<string, int> { { "2", 0 } } });
            Click(view.btnHelpAll);
            // Open-all and the chrome's help button are hidden.
            game.Pump(() => !view.btnHelpAll.gameObject.activeSelf && !chrome.btnAllianceHelp.gameObject.activeSelf);
            // Only the player's own request is left.
            Assert.Equal(new[] { "me" }, view.GetComponentsInChildren<AllianceHelpListItem>().Select(r => r.lblName.text));
        }

        [Fact]
        public void MemberJoinsARallyFromTheWarList()
        {
            // A rank-2 member.
            AllianceDialog dialog = OpenOwnAlliance(2, 3);
            // 500 troops of type 101.
            CityProxy.Instance.SeedTroops(new Dictionary<string, int> { { "101", 500 } });
            // Server time, as the rally's start and end are set in it.
            int now = Settings.ServerTime;
            // Ann's rally of two slots: hers, and one kept for Bob.
            RallyAttackVO rally = new RallyAttackVO { a_player_id = 2001, a_player_name = "Ann", a_alliance_id = 77, a_alliance_tag = "LIO", a_city_id = 8001, a_x = 30, a_y = 40,
                a_member_count = 1, a_rally_start = now, a_rally_end = now + 600, a_hallofwar_capacity = 1000, a_slots_num = 2, a_slots_special = new Dictionary<string, string> { { "2002", "Bob" } },
                d_objtype = (int)MapTypeConstants.CITY, d_obj_id = 8101, d_player_name = "Zed", d_city_level = 5, d_x = 10, d_y = 20,
                rally_members = new List<RallyMemberVO> { new RallyMemberVO { job_id = 7001, march_id = 7101, player_id = 2001, player_name = "Ann", start_time = now, end_time = now,
                    dragon_type = -1, troops = new Dictionary<string, int> { { "101", 100 } } } } };
            // The reply returns this same rally object, so changes made to it later show in the
            // next list.
            game.Answer(NetAPI.SendAPI.CITY_HALLOFWAR_MARCH_LIST, body => new HallofwarRallyListResponseVO { rally_attack = new List<RallyAttackVO> { rally }, rally_defend = new List<RallyDefendVO>() });
            Click(dialog.transform.Find("MemberButtons/AllianceBattles"));
            AllianceWarNavigation war = Content<AllianceWarNavigation>(WindowID.ALLIANCE_DIALOG);
            AllianceWarItem row = null;
            game.Pump(() => (row = war.GetComponentsInChildren<AllianceWarItem>().SingleOrDefault()) != null);
            // Clicking the row opens its slots.
            Click(row);
            AllianceWarRallyView view = Content<AllianceWarRallyView>(WindowID.ALLIANCE_DIALOG);
            AllianceWarRallyItem[] slots = view.GetComponentsInChildren<AllianceWarRallyItem>();
            // Two slots: Ann's filled one and Bob's reserved one.
            Assert.Equal(new[] { true, false }, slots.Select(i => i.joinedObject.activeSelf));
            // The first slot shows Ann.
            Assert.Equal("Ann", slots[0].joinedName.text);

            // Bob's slot, and none free: the code's own message.
            Click(slots[1]);
            // Bob's slot is reserved for player 2002, so the player is turned away.
            Assert.Equal(I18n.T("alert.notice.rally.slot.notforyou"), Alert());
            GKFrameManager.Instance.Hide(WindowID.ALERT);
            // The troop selection was never opened.
            Assert.Null(Frame.getOpenWindow(WindowID.SELECT_TROOPS));

            // A third slot opened: the rally comes again, and the player joins it in the free slot.
            rally.a_slots_num = 3;
            // The list is asked for again, and now gives the three slots set just above.
            view.refreshRallyList();
            game.Pump(() => view.GetComponentsInChildren<AllianceWarRallyItem>().Length == 3);
            // The third slot is the free one.
            Click(view.GetComponentsInChildren<AllianceWarRallyItem>()[2]);
            // The free slot opens the troop selection.
            SELSAVIO.SelectTroopList troops = Content<SELSAVIO.SelectTroopList>(WindowID.SELECT_TROOPS);
            JsonElement sent = default(JsonElement);
            game.Answer(NetAPI.SendAPI.CREATE_MARCH, body => {
                sent = body.Clone();
                // The reply uses up the 101 troops and starts a rally-join march of 60 seconds to
                // 30,40.
                return new ReceiveMarchJob { troops = new Dictionary<string, int> { { "101", 0 } }, job = new ApiJobVO { id = 6002, type = (int)WorkerType.MARCH, status = (int)WorkerStatus.BUSY,
                    sub_type = (int)MarchSubType.RALLY_JOIN, start_time = now, end_time = now + 60, content = new Dictionary<string, object> { { "end_x", 30 }, { "end_y", 40 } } } };
            });
            // March sends the join.
            Click(troops.btnMarch);
            // The new job 6002 is in the city.
            game.Pump(() => CityProxy.Instance.getWorkerByID(6002) != null);
            // The request joins Ann's rally: march type RALLY_JOIN, target her city 8001, her
            // rally job 7001, with all 500 troops.
            Assert.Equal(new long[] { (int)MarchSubType.RALLY_JOIN, 8001, 7001, 500 }, new[] { "march_type", "target_objid", "target_job_id" }.Select(k => sent.GetProperty(k).GetInt64())
                .Concat(new[] { sent.GetProperty("troops").GetProperty("101").GetInt64() }));
            // After the march the map is shown.
            game.Pump(() => MainGame.Instance.map.gameObject.activeInHierarchy);
            // The scene-switch button takes the map back to the city.
            Click(MainGame.Instance.chrome.sceneSwitch.btnMap);
            // The wait ends once the city is active again.
            game.Pump(() => MainGame.Instance.city.gameObject.activeInHierarchy);
        }

        [Fact]
        public void MemberReinforcesAnAllyFromTheMapUpToTheRoomLeftInItsEmbassy()
        {
            // A rank-2 member.
            JoinAlliance(2, 3);
            // 500 troops of type 101.
            CityProxy.Instance.SeedTroops(new Dictionary<string, int> { { "101", 500 } });
            // The map opened at 400,400 with Ann's level-5 city of alliance 77 at 399,401.
            Map map = game.GoTo(400, 400, new ApiSceneObj { obj_type = (int)MapTypeConstants.CITY, obj_id = 8201, x = 399, y = 401, level = 5, player_id = 2001, player_name = "Ann", alliance_id = 77, alliance_tag = "LIO" });
            long asked = 0;
            // The capacity reply records whose embassy was asked for: 1000 room, 800 used.
            game.Answer(NetAPI.SendAPI.GET_REINFORCE_CAPACITY, body => {
                asked = body.GetProperty("target_player_id").GetInt64();
                return new ServerResponseEmbassyCapacityVO { capacity = 1000, used_capacity = 800, x = 399, y = 401, city_id = 8201 };
            });
            // Taps Ann's city and picks the reinforce icon from its menu.
            game.Tap(map, 399, 401, "ico_reinforce");
            ReinforceConfirm confirm = null;
            // The confirm window shows the capacity as "800/1,000".
            game.Pump(() => Frame.getOpenWindow(WindowID.REINFORCE_CONFIRM) != null && (confirm = Content<ReinforceConfirm>(WindowID.REINFORCE_CONFIRM)).lblCapacity.text.EndsWith("800/1,000"));
            // The capacity was asked for Ann, player 2001.
            Assert.Equal(2001, asked);
            // The target is named as a castle.
            Assert.Equal(I18n.T("building.castle.name"), confirm.lblTarget.text);

            // The Reinforce button is found by name under the confirm window.
            Click(confirm.transform.Find("Reinforce"));
            // The confirm window closes when the troop selection opens.
            Assert.Null(Frame.getOpenWindow(WindowID.REINFORCE_CONFIRM));
            SELSAVIO.SelectTroopList troops = Content<SELSAVIO.SelectTroopList>(WindowID.SELECT_TROOPS);
            JsonElement sent = default(JsonElement);
            int now = Settings.ServerTime;
            game.Answer(NetAPI.SendAPI.CREATE_MARCH, body => {
                sent = body.Clone();
                return new ReceiveMarchJob { troops = new Dictionary<string, int> { { "101", 300 } }, job = new ApiJobVO { id = 6003, type = (int)WorkerType.MARCH, status = (int)WorkerStatus.BUSY,
                    sub_type = (int)MarchSubType.REINFORCE, start_time = now, end_time = now + 60, content = new Dictionary<string, object> { { "end_x", 402 }, { "end_y", 401 } } } };
            });
            // The march takes at most the room left: capacity 1000 less 800 used gives 200 of the
            // 500 troops, and the reply leaves 300 at home.
            Click(troops.btnMarch);
            // The new job 6003 is in the city.
            game.Pump(() => CityProxy.Instance.getWorkerByID(6003) != null);
            // The 200 troops that the embassy still takes.
            Assert.Equal(new long[] { (int)MarchSubType.REINFORCE, (int)MapTypeConstants.CITY, 8201, 200 }, new[] { "march_type", "target_objtype", "target_objid" }.Select(k => sent.GetProperty(k).GetInt64())
                .Concat(new[] { sent.GetProperty("troops").GetProperty("101").GetInt64() }));
            // After the march the map is shown.
            game.Pump(() => MainGame.Instance.map.gameObject.activeInHierarchy);
            // The scene-switch button takes the map back to the city.
            Click(MainGame.Instance.chrome.sceneSwitch.btnMap);
            // The wait ends once the city is active again.
            game.Pump(() => MainGame.Instance.city.gameObject.activeInHierarchy);
        }

        private static RallyMemberVO Reinforcement(long jobId, int playerId, string name, Dictionary<string, int> troops)
        {
            // A staying reinforcement (REINFORCE_RESIDE) with no dragon (type -1) and the given
            // troops.
            return new RallyMemberVO { job_id = jobId, player_id = playerId, player_name = name, march_type = (int)MarchSubType.REINFORCE_RESIDE, dragon_type = -1, troops = troops };
        }

        [Fact]
        public void MemberSeesTheAlliesReinforcementsInTheEmbassyAndSendsOneHome()
        {
            // A rank-2 member.
            JoinAlliance(2, 3);
            // A level-1 embassy in slot 13.
            CityProxy.Instance.SeedBuilding(new ApiBuildingVO { building_id = 62, type_id = (int)BuildingConstants.EMBASSY, level = 1, slot = 13 });
            // Ann stays with 300 + 200 troops and Bob with 100.
            var staying = new List<RallyMemberVO> { Reinforcement(7201, 2001, "Ann", new Dictionary<string, int> { { "101", 300 }, { "102", 200 } }),
                Reinforcement(7202, 2002, "Bob", new Dictionary<string, int> { { "101", 100 } }) };
            // The list reply is built from the staying list on each call.
            game.Answer(NetAPI.SendAPI.GET_REINFORCE_MARCH_LIST, body => new ApiEmbassyReinforceList { list = staying });
            // Used room is summed from the list on each call: 500 + 100 = 600, and 500 once Bob
            // has gone.
            game.Answer(NetAPI.SendAPI.GET_REINFORCE_CAPACITY, body => new ServerResponseEmbassyCapacityVO { capacity = 1000, used_capacity = staying.Sum(r => r.troops.Values.Sum()) });
            City city = MainGame.Instance.city;
            // The embassy in place of the slot's ground (which a tap would offer to build on).
            game.Pump(() => city.buildings.FindBuilding(13) != null && !city.Slots.Find(s => s.Id == 13).isGround);
            // Taps the embassy's building in slot 13.
            StartedGame.TapCity(city.buildings.FindBuilding(13));
            // The tap opens the city's menu list.
            MenuList menu = MainGame.Instance.currentMenuList;
            // The wait needs the menu visible with its content shown.
            game.Pump(() => menu.Visible && menu.content.activeSelf);
            // The reinforce item is picked by its icon.
            menu.GetComponentsInChildren<MenuListItem>().Single(i => i.ico.spriteName == "ico_reinforce").gameObject.SendMessage("OnClick");
            EmbassyView view = null;
            // The embassy lists two rows and "600/1,000".
            game.Pump(() => Frame.getOpenWindow(WindowID.EMBASSY_DIALOG) != null && (view = Content<EmbassyView>(WindowID.EMBASSY_DIALOG)).GetComponentsInChildren<EmbassyViewItem>().Length == 2
                && view.lblCapacity.text.EndsWith("600/1,000"));
            EmbassyViewItem[] rows = view.GetComponentsInChildren<EmbassyViewItem>();
            // The rows keep the list's order.
            Assert.Equal(new[] { "Ann", "Bob" }, rows.Select(r => r.lblName.text));
            // Ann's troops total 300 + 200 = 500.
            Assert.EndsWith("500", rows[0].lblTroops.text);

            // Ann's troops, a tap away.
            Click(rows[0]);
            // A tap on Ann's row lists her troops: 300 and 200.
            Assert.Equal(new[] { "300", "200" }, rows[0].GetComponentsInChildren<EmbassyVIewLittleItem>().Select(t => t.lblCount.text));

            // Bob's sent home: the list and the room come again.
            long recalled = 0;
            // The recall reply records the job id and removes Bob from the staying list, returning
            // his job as a march going back.
            game.Answer(NetAPI.SendAPI.MARCH_CALL_BACK, body => {
                recalled = body.GetProperty("jw_id").GetInt64();
                staying.RemoveAt(1);
                return new ReceiveMarchRecallByItems { job = new ApiJobVO { id = 7202, player_id = 2002, type = (int)WorkerType.MARCH, sub_type = (int)MarchSubType.BACK, status = (int)WorkerStatus.BUSY } };
            });
            // Bob's row has its own SendBack button.
            Click(rows[1].transform.Find("SendBack"));
            // One row left and 500/1,000 used.
            game.Pump(() => view.GetComponentsInChildren<EmbassyViewItem>().Length == 1 && view.lblCapacity.text.EndsWith("500/1,000"));
            // The recall sends Bob's job id, 7202.
            Assert.Equal(7202, recalled);
            // Bob's march is not added to the player's own workers.
            Assert.Null(CityProxy.Instance.getWorkerByID(7202));
        }

        [Fact]
        public void MemberStartsARallyOnAnotherAlliancesCityFromTheMap()
        {
            // A rank-2 member.
            JoinAlliance(2, 3);
            // 500 troops of type 101.
            CityProxy.Instance.SeedTroops(new Dictionary<string, int> { { "101", 500 } });
            // Zed's level-5 city of alliance 88 at 402,401.
            ApiSceneObj enemy = new ApiSceneObj { obj_type = (int)MapTypeConstants.CITY, obj_id = 8101, x = 402, y = 401, level = 5, player_id = 2101, player_name = "Zed", alliance_id = 88, alliance_tag = "WLF" };
            // Lone's level-5 city, of no alliance, at 403,402.
            ApiSceneObj loner = new ApiSceneObj { obj_type = (int)MapTypeConstants.CITY, obj_id = 8102, x = 403, y = 402, level = 5, player_id = 2102, player_name = "Lone" };
            // The map opened at 400,400 with both cities.
            Map map = game.GoTo(400, 400, enemy, loner);

            // No hall of war, then a target of no alliance below level 15: the code's own messages.
            game.Tap(map, 402, 401, "ico_declare_war");
            // Without a hall of war the rally is refused.
            Assert.Equal(I18n.T("alert.notice.nohallofwar"), Alert());
            GKFrameManager.Instance.Hide(WindowID.ALERT);
            // A level-1 hall of war in slot 15.
            CityProxy.Instance.SeedBuilding(new ApiBuildingVO { building_id = 60, type_id = (int)BuildingConstants.HALLOFWAR, level = 1, slot = 15 });
            // Lone's city is a target of no alliance below level 15.
            game.Tap(map, 403, 402, "ico_declare_war");
            // A rally on it is refused with the rally-condition message.
            Assert.Equal(I18n.T("alert.notice.rallycondition"), Alert());
            GKFrameManager.Instance.Hide(WindowID.ALERT);
            // The rally confirm window never opened.
            Assert.Null(Frame.getOpenWindow(WindowID.ALLIANCEWARRALLY_CONFIRM));

            // Ten minutes to rally, then the troops.
            game.Tap(map, 402, 401, "ico_declare_war");
            // With a hall of war and a city of another alliance, the confirm window opens.
            AllianceWarRallyConfirm confirm = Content<AllianceWarRallyConfirm>(WindowID.ALLIANCEWARRALLY_CONFIRM);
            // The second toggle sets the rally time sent as 10.
            confirm.toggles[1].value = true;
            // Set closes the confirm window and opens the troop selection.
            Click(confirm.btnSet);
            Assert.Null(Frame.getOpenWindow(WindowID.ALLIANCEWARRALLY_CONFIRM));
            SELSAVIO.SelectTroopList troops = Content<SELSAVIO.SelectTroopList>(WindowID.SELECT_TROOPS);
            JsonElement sent = default(JsonElement);
            int now = Settings.ServerTime;
            game.Answer(NetAPI.SendAPI.CREATE_MARCH, body => {
                sent = body.Clone();
                // The reply uses up the 101 troops and starts a ten-minute rally on 402,401.
                return new ReceiveMarchJob { troops = new Dictionary<string, int> { { "101", 0 } }, job = new ApiJobVO { id = 6001, type = (int)WorkerType.MARCH, status = (int)WorkerStatus.BUSY,
                    sub_type = (int)MarchSubType.RALLY_STARTUP, start_time = now, end_time = now + 600, content = new Dictionary<string, object> { { "end_x", 402 }, { "end_y", 401 } } } };
            });
            // March sends the rally.
            Click(troops.btnMarch);
            // The new job 6001 is in the city.
            game.Pump(() => CityProxy.Instance.getWorkerByID(6001) != null);
            // The request starts a rally of 10 on Zed's city 8101.
            Assert.Equal(new[] { (int)MarchSubType.RALLY_STARTUP, 10, 8101 }, new[] { "march_type", "rally_time", "target_objid" }.Select(k => sent.GetProperty(k).GetInt32()));
            // The troop selection has closed.
            Assert.Null(Frame.getOpenWindow(WindowID.SELECT_TROOPS));
            // The scene-switch button takes the map back to the city.
            Click(MainGame.Instance.chrome.sceneSwitch.btnMap);
            // The wait ends once the city is active again.
            game.Pump(() => MainGame.Instance.city.gameObject.activeInHierarchy);
        }
    }
}
