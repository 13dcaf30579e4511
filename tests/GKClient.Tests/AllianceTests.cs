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
        private readonly StartedGame game;

        public AllianceTests(StartedGame game)
        {
            this.game = game;
        }

        private static GKFrame Frame
        {
            get { return GKFrameManager.Instance.GKFrame; }
        }

        private static T Content<T>(string windowId) where T : Component
        {
            GKWindow window = Frame.getOpenWindow(windowId);
            Assert.True(window != null, windowId + " is not open");
            return window.content.GetComponentInChildren<T>();
        }

        private static void Click(Component button)
        {
            button.gameObject.SendMessage("OnClick");
            EngineLoop.RunFrame();
        }

        private static string Alert()
        {
            GKWindow window = Frame.getOpenWindow(WindowID.ALERT);
            return window == null ? null : window.content.GetComponentInChildren<GKAlert>().lblContent.text;
        }

        private static AllianceInfoVO Alliance(long id, string name, string tag, int members = 1)
        {
            return new AllianceInfoVO { id = id, name = name, tag = tag, icon = "010203", language = "en", member_count = members, max_member_count = 50, leader_name = "leader" };
        }

        /// <summary>The player as the server tells it: in the alliance allianceId (0: in none) at rank pos.</summary>
        private static void SetAlliance(long allianceId, int pos = 0)
        {
            PlayerVO me = PlayerProxy.Instance.playerVO;
            PlayerProxy.Instance.SeedConfig(new ApiPlayerConfig { id = me.id, name = me.name, level = me.level, alliance_id = allianceId, alliance_pos = pos });
        }

        /// <summary>The player's own alliance of members members, at rank pos, opened by the chrome's alliance button.</summary>
        private AllianceDialog OpenOwnAlliance(int pos, int members)
        {
            SetAlliance(77, pos);
            game.Answer(16002, body => new AllianceInfoResponseVO { alliance = Alliance(77, "Lions", "LIO", members), title_list = new List<ApiAllianceTitleVO>() });
            Object.FindObjectOfType<LeftButtonList>().OnAlliance();
            AllianceDialog dialog = Content<AllianceDialog>(WindowID.ALLIANCE_DIALOG);
            game.Pump(() => dialog.lblMembers.text == members + "/50");
            return dialog;
        }

        private static void Confirm()
        {
            Click(Content<GKAlert>(WindowID.ALERT).btnOk);
        }

        private static AllianceMemberVO Member(long id, string name, int pos)
        {
            return new AllianceMemberVO { id = id, name = name, alliance_id = 77, alliance_pos = pos, power = 1000 * pos };
        }

        [Fact]
        public void AllianceIsCreatedFromTheTutorialAndShown()
        {
            SetAlliance(0);
            Object.FindObjectOfType<LeftButtonList>().OnAlliance();
            EngineLoop.RunFrame();
            AllianceTutorialView tutorial = Content<AllianceTutorialView>(WindowID.ALLIANCE_TUTORIAL_DIALOG);
            Click(tutorial.lblCreate.transform.parent);
            Assert.Null(Frame.getOpenWindow(WindowID.ALLIANCE_TUTORIAL_DIALOG));
            CreateAlliance create = Content<CreateAlliance>(WindowID.CREATE_ALLIANCE_DIALOG);
            Component button = create.transform.Find("Create");

            // No name: the code's own message, nothing sent.
            Click(button);
            Assert.Equal(I18n.T("alert.notice.input.name.nothing"), Alert());
            Assert.False(game.Asked(16003));

            JsonElement sent = default(JsonElement);
            game.Answer(16003, body => {
                sent = body.Clone();
                return new CreateAllianceInfoVO { alliance = Alliance(77, "Lions", "LIO"),
                    player_config = new ApiPlayerConfig { id = PlayerProxy.Instance.playerId, level = 1, alliance_id = 77 } };
            });
            game.Answer(16002, body => new AllianceInfoResponseVO { alliance = Alliance(77, "Lions", "LIO") });
            create.txtAllianceName.value = "Lions";
            create.txtAllianceTag.value = "LIO";
            foreach (UIToggle language in create.cbxLangs) language.value = language.name == "fr";
            Click(button);
            game.Pump(() => Frame.getOpenWindow(WindowID.ALLIANCE_DIALOG) != null);

            Assert.Equal(new[] { "Lions", "LIO", "fr", "000000" }, new[] { "name", "tag", "lang", "icon" }.Select(k => sent.GetProperty(k).GetString()));
            Assert.Null(Frame.getOpenWindow(WindowID.CREATE_ALLIANCE_DIALOG));
            AllianceDialog dialog = Content<AllianceDialog>(WindowID.ALLIANCE_DIALOG);
            Assert.Equal(77, PlayerProxy.Instance.allianceID);
            Assert.Equal("[LIO]Lions", dialog.lblName.text);
            Assert.True(dialog.memberButtons.activeSelf);
        }

        [Fact]
        public void AllianceIsFoundShownAppliedToAndJoinedFromTheList()
        {
            SetAlliance(0);
            game.Answer(16023, body => new PlayerAllianceAppliedResponseVO { list = new Dictionary<string, long>() });
            var searched = new List<string>();
            game.Answer(16001, body => {
                searched.Add(body.GetProperty("search").ToString());
                return new AllianceRecommentResponseVO { count = 2, list = new List<AllianceInfoVO> { Alliance(77, "Lions", "LIO"), Alliance(88, "Wolves", "WLF") } };
            });
            game.Answer(16002, body => new AllianceInfoResponseVO { alliance = Alliance(body.GetProperty("alliance_id").GetInt64(), "Wolves", "WLF") });
            Object.FindObjectOfType<LeftButtonList>().OnAlliance();
            EngineLoop.RunFrame();
            Click(Content<AllianceTutorialView>(WindowID.ALLIANCE_TUTORIAL_DIALOG).lblJoin.transform.parent);
            JoinAllianceView view = Content<JoinAllianceView>(WindowID.JOINALLIANCEVIEW_DIALOG);
            game.Pump(() => view.GetComponentsInChildren<JoinAllianceItem>().Length == 2);
            JoinAllianceItem[] rows = view.GetComponentsInChildren<JoinAllianceItem>();
            Assert.Equal(new[] { "(LIO)Lions", "(WLF)Wolves" }, rows.Select(r => r.lblName.text));

            // A name too short to search for: the code's own message, nothing sent.
            view.searchInput.value = "ab";
            Click(view.btnSearch);
            Assert.Equal(I18n.T("alert.notice.alliance.search.range"), Alert());
            GKFrameManager.Instance.Hide(WindowID.ALERT);

            // Its application waits for the alliance: the row offers to withdraw it.
            game.Answer(NetAPI.SendAPI.ALLIANCE_APPLY_JOIN, body => new AllianceJoinResponseVO { need_check = 1 });
            game.Answer(16023, body => new PlayerAllianceAppliedResponseVO { list = new Dictionary<string, long> { { "77", 501 } } });
            Click(rows[0].lblJoin.transform.parent);
            game.Pump(() => view.GetComponentsInChildren<JoinAllianceItem>().Any(r => r.lblName.text == "(LIO)Lions" && r.lblJoin.text == I18n.T("common.cancel")));

            // Another alliance shown from its row, as a visitor sees it.
            view.GetComponentsInChildren<JoinAllianceItem>().Single(r => r.lblName.text == "(WLF)Wolves").gameObject.SendMessage("OnClick");
            game.Pump(() => view.window.content.GetComponentInChildren<AllianceDialog>() != null
                && view.window.content.GetComponentInChildren<AllianceDialog>().lblName.text == "[WLF]Wolves");
            AllianceDialog other = view.window.content.GetComponentInChildren<AllianceDialog>();
            Assert.True(other.visitorButtons.activeSelf);
            Assert.False(other.memberButtons.activeSelf);

            // One that takes members at once: the player is in it and sees it as a member.
            game.Answer(NetAPI.SendAPI.ALLIANCE_APPLY_JOIN, body => new AllianceJoinResponseVO { alliance = Alliance(88, "Wolves", "WLF"),
                player_config = new ApiPlayerConfig { id = PlayerProxy.Instance.playerId, level = 1, alliance_id = 88 } });
            Click(other.lblJoin.transform.parent);
            game.Pump(() => PlayerProxy.Instance.allianceID == 88 && Frame.getOpenWindow(WindowID.ALLIANCE_DIALOG) != null
                && Content<AllianceDialog>(WindowID.ALLIANCE_DIALOG).memberButtons.activeSelf);
            Assert.Null(Frame.getOpenWindow(WindowID.JOINALLIANCEVIEW_DIALOG));
            Assert.DoesNotContain("ab", searched);
        }

        [Fact]
        public void LeaderPromotesAndKicksMembersInTheMemberList()
        {
            AllianceDialog dialog = OpenOwnAlliance(5, 3);
            game.Answer(16010, body => new AllianceMemberResponseVO { list = new List<AllianceMemberVO> {
                Member(PlayerProxy.Instance.playerId, "me", 5), Member(2001, "Ann", 2), Member(2002, "Bob", 1) } });
            game.Answer(NetAPI.SendAPI.ALLIANCE_APPLY_LIST, body => new AllianceApplyResponseVO { list = new List<AllianceApplyVO>() });
            Click(dialog.transform.Find("MemberButtons/AllianceMembers"));
            AllianceMembersView view = Content<AllianceMembersView>(WindowID.ALLIANCE_DIALOG);
            game.Pump(() => view.ranks[3].numberLabel.text == "1" && view.ranks[4].numberLabel.text == "1");

            long promoted = 0;
            game.Answer(16012, body => { promoted = body.GetProperty("target_id").GetInt64(); return new AlliancePromoteMemberResponseVO(); });
            Click(view.ranks[3].titleSprite);
            AllianceMembersItem ann = view.ranks[3].grid.GetComponentInChildren<AllianceMembersItem>();
            Assert.Equal("Ann", ann.playerName.text);
            Click(ann.menuButton);
            Click(ann.allianceMemeberEditPage.btnPromote);
            Confirm();
            game.Pump(() => view.ranks[2].numberLabel.text == "1");
            Assert.Equal(2001, promoted);
            Assert.Equal("0", view.ranks[3].numberLabel.text);

            game.Answer(16011, body => new AllianceKickMemberResponseVO { alliance = Alliance(77, "Lions", "LIO", 2) });
            Click(view.ranks[4].titleSprite);
            AllianceMembersItem bob = view.ranks[4].grid.GetComponentInChildren<AllianceMembersItem>();
            Click(bob.menuButton);
            Click(bob.allianceMemeberEditPage.btnKick);
            Confirm();
            game.Pump(() => view.ranks[4].numberLabel.text == "0");
            Assert.Equal(2, AllianceProxy.Instance.alliance.MemberCount);
        }

        [Fact]
        public void MemberLeavesTheAllianceButALeaderWithMembersMayNot()
        {
            // A leader with members: the code's own message, nothing sent.
            AllianceDialog dialog = OpenOwnAlliance(5, 3);
            Click(dialog.lblDisbandQuit.transform.parent);
            Assert.Equal(I18n.T("alert.notice.alliance.disband"), Alert());
            GKFrameManager.Instance.Hide(WindowID.ALERT);
            GKFrameManager.Instance.Hide(WindowID.ALLIANCE_DIALOG);

            dialog = OpenOwnAlliance(1, 3);
            game.Answer(NetAPI.SendAPI.ALLIANCE_EXIT, body => new AllianceInfoResponseVO());
            Click(dialog.lblDisbandQuit.transform.parent);
            Confirm();
            game.Pump(() => Frame.getOpenWindow(WindowID.ALLIANCE_DIALOG) == null);
            Assert.False(AllianceProxy.Instance.HasAlliance);
        }
    }
}
