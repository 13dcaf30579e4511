using System.Linq;
using GKServer;
using SELSAVIO.I18N;
using UnityEngine;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// The player's profile in the started main scene: his own from the chrome's avatar, another
    /// player's from the server, and a mail written to him from it.
    /// </summary>
    public class PlayerTests : IClassFixture<StartedGame>
    {
        private readonly StartedGame game;

        public PlayerTests(StartedGame game)
        {
            this.game = game;
        }

        private static GKWindow Profile
        {
            get { return GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.PLAYER_INFO_VIEW_DIALOG); }
        }

        [Fact]
        public void OwnProfileShowsNameAndPowerAndAnothersProfileTakesAMail()
        {
            game.Pump(() => EquipProxy.Instance.currEquipedSetBonus != null);
            UnityEngine.Object.FindObjectOfType<Chrome>().avatar.OnClick();
            PlayerInfoView view = Profile.content.GetComponentInChildren<PlayerInfoView>();
            Assert.Equal(PlayerProxy.Instance.Name, Profile.head.title);
            Assert.Equal(PlayerProxy.Instance.GetPower(), view.Info_power_value.text);
            Assert.Equal(PlayerProxy.Instance.Power.FormatWithComma(), view.descView.TotalPower_value.text);
            Assert.True(view.Title_changename_btn.gameObject.activeSelf);
            Assert.True(view.avatarView.Avatar_skills_label.transform.parent.gameObject.activeSelf);
            Assert.False(view.avatarView.Avatar_message_label.transform.parent.gameObject.activeSelf);
            EngineLoop.RunFrame();
            Profile.head.closeButton.gameObject.SendMessage("OnClick");
            EngineLoop.RunFrame();
            Assert.Null(Profile);

            // Another player's profile, from the server: a mail to him goes out from it.
            game.Answer(NetAPI.SendAPI.OTHER_PLAYER_INFO, b => new GKServer.ServerResponseOtherPlayerInfo {
                player_id = 2, player_name = "Rival", level = 2, power = 12345, attacks_won = 3 });
            NetProxy.Instance.OnGetOtherPlayerInfo(2);
            game.Pump(() => Profile != null);
            view = Profile.content.GetComponentInChildren<PlayerInfoView>();
            Assert.Equal("Rival", Profile.head.title);
            Assert.Equal("12,345", view.Info_power_value.text);
            Assert.Equal("3", view.descView.AttacksWon_value.text);
            Assert.False(view.Title_changename_btn.gameObject.activeSelf);
            Assert.False(view.descView.Desc_power_panel.activeSelf);

            view.avatarView.Avatar_message_label.transform.parent.gameObject.SendMessage("OnClick");
            SendMessage mail = Object.FindObjectsOfType<SendMessage>().Single(s => s.gameObject.activeInHierarchy);
            string sent = null;
            game.Answer(NetAPI.SendAPI.SEND_MESSAGE, b =>
            {
                sent = b.GetProperty("to_id").GetInt32() + ":" + b.GetProperty("content").GetString();
                return new ReceiveSendMessageVO { update_message = new ApiUpdateMessage { channel = 2, type = 2, max = 0 } };
            });
            mail.txtInput.value = "Hello Rival";
            mail.btnSend.gameObject.SendMessage("OnClick");
            game.Pump(() => sent != null);
            Assert.StartsWith("2:Hello Rival", sent);
            Assert.False(mail.gameObject.activeInHierarchy);
            EngineLoop.RunFrame();
            Profile.head.closeButton.gameObject.SendMessage("OnClick");
            EngineLoop.RunFrame();
            Assert.Null(Profile);
        }

        [Fact]
        public void NameIsChangedWithTheItemButAnEmptyNameIsNotSent()
        {
            game.Pump(() => EquipProxy.Instance.currEquipedSetBonus != null);
            ItemProxy.Instance.ChangePlayerItems(new System.Collections.Generic.Dictionary<string, int> { { "40101", 1 } });
            UnityEngine.Object.FindObjectOfType<Chrome>().avatar.OnClick();
            PlayerInfoView view = Profile.content.GetComponentInChildren<PlayerInfoView>();
            view.Title_changename_btn.gameObject.SendMessage("OnClick");
            ChangePlayerNameWindow rename = QuickWindow.instance.GetComponentInChildren<ChangePlayerNameWindow>();
            Assert.Equal("1", rename.listView.VisibleItems.OfType<GetAndUseItem>().Single().transform.Find("number").GetComponent<UILabel>().text);

            // An empty name: the code's notice, nothing sent.
            rename.input.value = "  ";
            rename.use.gameObject.SendMessage("OnClick");
            Assert.Equal("alert.notice.input.name.nothing".T(), GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.ALERT).content.GetComponentInChildren<GKAlert>().lblContent.text);
            Assert.False(game.Asked(NetAPI.SendAPI.PLAYER_CHANGE_NAME));

            game.Answer(NetAPI.SendAPI.PLAYER_CHANGE_NAME, b => new ReceiveChangePlayerConfigVO { item = new System.Collections.Generic.Dictionary<string, int> { { "40101", 0 } },
                player_config = new ApiPlayerConfig { id = PlayerProxy.Instance.playerId, name = b.GetProperty("name").GetString(), level = PlayerProxy.Instance.Level, avatar = PlayerProxy.Instance.Avatar } });
            rename.input.value = "NewName";
            rename.use.gameObject.SendMessage("OnClick");
            game.Pump(() => PlayerProxy.Instance.Name == "NewName");
            Assert.Equal("NewName", Profile.head.title);
            Assert.Equal(0, ItemProxy.Instance.getPlayerItemCount(40101));
        }
    }
}
