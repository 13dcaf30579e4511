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

        private static AllianceInfoVO Alliance(long id, string name, string tag)
        {
            return new AllianceInfoVO { id = id, name = name, tag = tag, icon = "010203", language = "en", member_count = 1, max_member_count = 50, leader_name = "leader" };
        }

        /// <summary>The player as the server tells it: in the alliance allianceId (0: in none).</summary>
        private static void SetAlliance(long allianceId)
        {
            PlayerVO me = PlayerProxy.Instance.playerVO;
            PlayerProxy.Instance.SeedConfig(new ApiPlayerConfig { id = me.id, name = me.name, level = me.level, alliance_id = allianceId });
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
    }
}
