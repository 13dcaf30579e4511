/*
 * Tests the profile window of the shared started game, opened from the chrome's avatar. Each test
 * first pumps until the equipment proxy has a set bonus, then works through one flow: showing the
 * own and another player's profile, writing a mail, renaming, adding stamina, changing the avatar,
 * and learning and resetting skills. Items are put straight into the item proxy, and the fake
 * server's answers hand back new player configs and item counts, so the checks show that the
 * client applied what came back. Most tests close the profile with a frame run on either side of
 * the close button, because the shared game carries on into the next test.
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
    /// The player's profile in the started main scene: his own from the chrome's avatar, another
    /// player's from the server, and a mail written to him from it.
    /// </summary>
    public class PlayerTests : IClassFixture<StartedGame>
    {
        /// <summary>
        /// The class fixture's single started game, shared by all these tests.
        /// </summary>
        private readonly StartedGame game;

        public PlayerTests(StartedGame game)
        {
            this.game = game;
        }

        /// <summary>
        /// The open profile window, or null once it has been closed.
        /// </summary>
        private static GKWindow Profile
        {
            get { return GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.PLAYER_INFO_VIEW_DIALOG); }
        }

        [Fact]
        public void OwnProfileShowsNameAndPowerAndAnothersProfileTakesAMail()
        {
            // Frames are pumped until the equipment set bonus is known, before the profile is
            // opened.
            game.Pump(() => EquipProxy.Instance.currEquipedSetBonus != null);
            UnityEngine.Object.FindObjectOfType<Chrome>().avatar.gameObject.SendMessage("OnClick");
            PlayerInfoView view = Profile.content.GetComponentInChildren<PlayerInfoView>();
            Assert.Equal(PlayerProxy.Instance.Name, Profile.head.title);
            // The power label shows GetPower's text, while the description panel shows Power with
            // thousands commas.
            Assert.Equal(PlayerProxy.Instance.GetPower(), view.Info_power_value.text);
            Assert.Equal(PlayerProxy.Instance.Power.FormatWithComma(), view.descView.TotalPower_value.text);
            // The own profile has the rename button and the skills entry, but not the message
            // entry.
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
            // Asking for player 2's info opens the profile once the answer is in, which the pump
            // waits for.
            NetProxy.Instance.OnGetOtherPlayerInfo(2);
            game.Pump(() => Profile != null);
            view = Profile.content.GetComponentInChildren<PlayerInfoView>();
            Assert.Equal("Rival", Profile.head.title);
            Assert.Equal("12,345", view.Info_power_value.text);
            Assert.Equal("3", view.descView.AttacksWon_value.text);
            // Another player's profile has no rename button and no power breakdown panel.
            Assert.False(view.Title_changename_btn.gameObject.activeSelf);
            Assert.False(view.descView.Desc_power_panel.activeSelf);

            view.avatarView.Avatar_message_label.transform.parent.gameObject.SendMessage("OnClick");
            // The one active send-mail form; Single throws if there are none or several.
            SendMessage mail = Object.FindObjectsOfType<SendMessage>().Single(s => s.gameObject.activeInHierarchy);
            string sent = null;
            // Records the send request's recipient and content as "to_id:content", then answers
            // with a channel 2 update.
            game.Answer(NetAPI.SendAPI.SEND_MESSAGE, b =>
            {
                sent = b.GetProperty("to_id").GetInt32() + ":" + b.GetProperty("content").GetString();
                return new ReceiveSendMessageVO { update_message = new ApiUpdateMessage { channel = 2, type = 2, max = 0 } };
            });
            mail.txtInput.value = "Hello Rival";
            mail.btnSend.gameObject.SendMessage("OnClick");
            game.Pump(() => sent != null);
            // StartsWith leaves room for anything the client adds after the typed text.
            Assert.StartsWith("2:Hello Rival", sent);
            // A successful send hides the form.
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
            // Grants one rename item, 40101, which the rename window lists with a count of 1.
            ItemProxy.Instance.ChangePlayerItems(new System.Collections.Generic.Dictionary<string, int> { { "40101", 1 } });
            UnityEngine.Object.FindObjectOfType<Chrome>().avatar.gameObject.SendMessage("OnClick");
            PlayerInfoView view = Profile.content.GetComponentInChildren<PlayerInfoView>();
            view.Title_changename_btn.gameObject.SendMessage("OnClick");
            ChangePlayerNameWindow rename = QuickWindow.instance.GetComponentInChildren<ChangePlayerNameWindow>();
            // The window shown whole, over its mask.
            Assert.True(QuickWindow.instance.mask.activeSelf);
            // The item row's count is read from its child named number.
            Assert.Equal("1", rename.listView.VisibleItems.OfType<GetAndUseItem>().Single().transform.Find("number").GetComponent<UILabel>().text);

            // An empty name: the code's notice, nothing sent.
            rename.input.value = "  ";
            // Whitespace alone counts as empty: the not-entered alert opens and no rename request
            // is sent.
            rename.use.gameObject.SendMessage("OnClick");
            Assert.Equal("alert.notice.input.name.nothing".T(), GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.ALERT).content.GetComponentInChildren<GKAlert>().lblContent.text);
            Assert.False(game.Asked(NetAPI.SendAPI.PLAYER_CHANGE_NAME));

            // The rename answer echoes the requested name in a player config that keeps the other
            // fields, and sets item 40101 to 0.
            game.Answer(NetAPI.SendAPI.PLAYER_CHANGE_NAME, b => new ReceiveChangePlayerConfigVO { item = new System.Collections.Generic.Dictionary<string, int> { { "40101", 0 } },
                player_config = new ApiPlayerConfig { fte_step = PlayerProxy.Instance.playerVO.fte_step, id = PlayerProxy.Instance.playerId, name = b.GetProperty("name").GetString(), level = PlayerProxy.Instance.Level, avatar = PlayerProxy.Instance.Avatar } });
            rename.input.value = "NewName";
            // Submit is called on the input before the use button is clicked.
            rename.input.Submit();
            rename.use.gameObject.SendMessage("OnClick");
            // Pumps until the proxy holds the new name; the profile title and the item count then
            // follow it.
            game.Pump(() => PlayerProxy.Instance.Name == "NewName");
            Assert.Equal("NewName", Profile.head.title);
            Assert.Equal(0, ItemProxy.Instance.getPlayerItemCount(40101));
        }

        [Fact]
        public void StaminaIsAddedFromTheProfileWithAStaminaItem()
        {
            game.Pump(() => EquipProxy.Instance.currEquipedSetBonus != null);
            // The current player's data, copied into the answers below so that only the stamina
            // changes.
            PlayerVO me = PlayerProxy.Instance.playerVO;
            // The player, as the profile asks the server for him: 10 stamina of 100.
            game.Answer(NetAPI.SendAPI.INIT_PLAYER_INFO, b => new ReceiveInitPlayerVO { player_id = me.id, player_name = me.name, level = me.level, avatar = me.avatar,
                fte_step = me.fte_step, campsite_action_time = me.campsite_action_time, stamina = 10, stamina_update = Settings.ServerTime });
            // Grants two stamina items, 80101, which the item window lists.
            ItemProxy.Instance.ChangePlayerItems(new Dictionary<string, int> { { "80101", 2 } });
            UnityEngine.Object.FindObjectOfType<Chrome>().avatar.gameObject.SendMessage("OnClick");
            PlayerAvatarView avatar = Profile.content.GetComponentInChildren<PlayerInfoView>().avatarView;
            // The profile's stamina is loaded from the server's answer; pumping waits for
            // "10/100".
            game.Pump(() => avatar.Avatar_stamina_label.text == "10/100");
            avatar.Avatar_addstamina_btn.gameObject.SendMessage("OnClick");
            FastUseItemWindow items = QuickWindow.instance.content.GetComponentInChildren<FastUseItemWindow>();
            Assert.True(QuickWindow.instance.mask.activeSelf);
            // The item window opens with the stamina icon and the current stamina as its progress.
            Assert.Equal("ico_stamina", items.ico.spriteName);
            Assert.Equal("2", items.listView.VisibleItems.OfType<GetAndUseItem>().Single().transform.Find("number").GetComponent<UILabel>().text);
            game.Pump(() => items.lblProgress.text.StartsWith("10/100"));

            string sent = null;
            // The answer to request 13041 records the item id and count, then returns one item
            // 80101 left and stamina 60.
            game.Answer(13041, b =>
            {
                sent = b.GetProperty("item_id").GetInt32() + "x" + b.GetProperty("item_count").GetInt32();
                return new ReceiveUseItemVO { item = new Dictionary<string, int> { { "80101", 1 } }, player_config = new ApiPlayerConfig { id = me.id, name = me.name,
                    level = me.level, avatar = me.avatar, fte_step = me.fte_step, stamina = 60, stamina_update = Settings.ServerTime } };
            });
            items.use.gameObject.SendMessage("OnClick");
            // Both the item window and the profile must show 60/100 before the checks.
            game.Pump(() => items.lblProgress.text.StartsWith("60/100") && avatar.Avatar_stamina_label.text == "60/100");
            Assert.Equal("80101x1", sent);
            // The slider is the stamina fraction, 60 of 100 giving 0.6, compared to two digits.
            Assert.Equal(0.6f, items.slider.value, 2);
            // The fixed 10-stamina answer is removed, so it does not answer later player-info
            // requests in the shared game.
            game.Server.Replies.TryRemove(NetAPI.SendAPI.INIT_PLAYER_INFO, out _);
            QuickWindow.instance.Hide();
            EngineLoop.RunFrame();
            Profile.head.closeButton.gameObject.SendMessage("OnClick");
            EngineLoop.RunFrame();
        }

        [Fact]
        public void AvatarIsChangedWithTheItemButTheCurrentOneIsNotSent()
        {
            game.Pump(() => EquipProxy.Instance.currEquipedSetBonus != null);
            UnityEngine.Object.FindObjectOfType<Chrome>().avatar.gameObject.SendMessage("OnClick");
            PlayerInfoView view = Profile.content.GetComponentInChildren<PlayerInfoView>();
            view.avatarView.Avatar_changeavatar_btn.SendMessage("OnClick");
            Assert.True(view.changeAvatarView.isShow());
            Transform icos = view.changeAvatarView.icos.transform;
            // The current avatar's icon shows its select mark.
            Assert.True(icos.Find(PlayerProxy.Instance.Avatar + "/select").gameObject.activeSelf);

            // The current avatar confirmed: nothing to buy or send.
            view.changeAvatarView.okButton.SendMessage("OnClick");
            // Confirming the avatar already in use opens no item window, so nothing is sent.
            Assert.Null(QuickWindow.instance.content.GetComponentInChildren<GetAndUseItemWindow>());

            // Picks the next avatar, wrapping 8 to 1: 3 gives 4 and 8 gives 1, so from 1 to 8 it
            // always differs from the current one.
            int chosen = PlayerProxy.Instance.Avatar % 8 + 1;
            ItemProxy.Instance.ChangePlayerItems(new Dictionary<string, int> { { "40102", 1 } });
            // The answer to request 13101 sets the avatar sent in the request and sets item 40102
            // to 0.
            game.Answer(13101, b => new ReceiveChangePlayerConfigVO { item = new Dictionary<string, int> { { "40102", 0 } },
                player_config = new ApiPlayerConfig { fte_step = PlayerProxy.Instance.playerVO.fte_step, id = PlayerProxy.Instance.playerId, name = PlayerProxy.Instance.Name, level = PlayerProxy.Instance.Level, avatar = b.GetProperty("avatar").GetInt32() } });
            icos.Find(chosen.ToString()).gameObject.SendMessage("OnClick");
            Assert.True(icos.Find(chosen + "/select").gameObject.activeSelf);
            view.changeAvatarView.okButton.SendMessage("OnClick");
            // The chosen avatar costs an item, so confirming opens the use-item window, and its
            // use button sends the change.
            QuickWindow.instance.content.GetComponentInChildren<GetAndUseItemWindow>().use.gameObject.SendMessage("OnClick");
            game.Pump(() => PlayerProxy.Instance.Avatar == chosen);
            // After the change the picker closes and the avatar view is shown again.
            Assert.False(view.changeAvatarView.isShow());
            Assert.True(view.avatarView.gameObject.activeSelf);
            Assert.Equal(0, ItemProxy.Instance.getPlayerItemCount(ItemProxy.ID_CHANGE_AVATAR));
            EngineLoop.RunFrame();
            Profile.head.closeButton.gameObject.SendMessage("OnClick");
            EngineLoop.RunFrame();
        }

        [Fact]
        public void SkillIsLearnedInItsTreeAndThePointsAreResetWithTheItem()
        {
            game.Pump(() => EquipProxy.Instance.currEquipedSetBonus != null);
            // Gives the player one skill point.
            PlayerProxy.Instance.skillPointNormal = 1;
            // Builds the player config the answers send back, with the given skill points and
            // every other field as the proxy holds it.
            System.Func<int, ApiPlayerConfig> config = points => new ApiPlayerConfig { fte_step = PlayerProxy.Instance.playerVO.fte_step, id = PlayerProxy.Instance.playerId, name = PlayerProxy.Instance.Name,
                level = PlayerProxy.Instance.Level, avatar = PlayerProxy.Instance.Avatar, hero_skill_point = points };
            UnityEngine.Object.FindObjectOfType<Chrome>().avatar.gameObject.SendMessage("OnClick");
            Profile.content.GetComponentInChildren<PlayerInfoView>().avatarView.Avatar_skills_label.transform.parent.gameObject.SendMessage("OnClick");
            SkillNavigation skills = Profile.content.GetComponentInChildren<SkillNavigation>();
            Assert.Equal("1", skills.lblDevelopPoints.text);

            skills.transform.Find("Develop").gameObject.SendMessage("OnClick");
            GKWindow treeWindow = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.SKILLTREEVIEWDEVELOP_DIALOG);
            SkillNode[] tree = treeWindow.content.GetComponentsInChildren<SkillNode>();
            // Each node is shown as "id level locked". At the start 1001 is unlocked at 0/3 and
            // 1002 is locked.
            Assert.Equal(new[] { "1001 0/3 False", "1002 0/3 True" }, tree.Select(n => n.ID + " " + n.lblLevel.text + " " + n.lockObj.activeSelf));

            // Learn the first: its level goes up, the point is spent and the second skill unlocks.
            int learned = 0;
            // Counts learn requests and answers each with no points left and the skill set to the
            // requested level.
            game.Answer(NetAPI.SendAPI.LEVELUP_PLAYER_SKILL, b =>
            {
                learned++;
                return new ReceiveLevelUpSkillVO { player_config = config(0), skills = new Dictionary<string, int> {
                    { b.GetProperty("skill_id").GetInt64().ToString(), b.GetProperty("to_level").GetInt32() } } };
            });
            tree[0].gameObject.SendMessage("OnClick");
            SkillInfoWindow info = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.SKILLINFO_WINDOW_DIALOG).content.GetComponentInChildren<SkillInfoWindow>();
            Assert.True(info.btnLearn.isEnabled);
            info.btnLearn.gameObject.SendMessage("OnClick");
            game.Pump(() => SkillProxy.Instance.getPlayerSkillLevel("1001") == 1);
            Assert.Equal("1/3", info.node.lblLevel.text);
            // Learning 1001 raises it to 1/3 and unlocks 1002.
            Assert.Equal(new[] { "1001 1/3 False", "1002 0/3 False" }, tree.Select(n => n.ID + " " + n.lblLevel.text + " " + n.lockObj.activeSelf));
            Assert.Equal("0", skills.lblDevelopPoints.text);

            // No point left: the skill can't be learned, nothing is sent.
            Assert.False(info.btnLearn.isEnabled);
            // With no point left the learn button is disabled; clicking it sends nothing, so the
            // count stays at one.
            info.btnLearn.gameObject.SendMessage("OnClick");
            EngineLoop.RunFrame();
            Assert.Equal(1, learned);
            // The info and tree windows are hidden so that the reset starts from the skill
            // navigation.
            GKFrameManager.Instance.Hide(WindowID.SKILLINFO_WINDOW_DIALOG);
            GKFrameManager.Instance.Hide(WindowID.SKILLTREEVIEWDEVELOP_DIALOG);

            // Reset with the reset item: the skills are unlearned and the point comes back.
            ItemProxy.Instance.ChangePlayerItems(new Dictionary<string, int> { { "22001", 1 } });
            // The reset answer gives one point back, sets item 22001 to 0 and sends an empty skill
            // map, so 1001 drops to level 0.
            game.Answer(NetAPI.SendAPI.RESET_PLAYER_SKILL, b => new ReceiveResetSkillVO { player_config = config(1),
                item = new Dictionary<string, int> { { "22001", 0 } }, skills = new Dictionary<string, int>() });
            skills.transform.Find("Reset").gameObject.SendMessage("OnClick");
            QuickWindow.instance.content.GetComponentInChildren<GetAndUseItemWindow>().use.gameObject.SendMessage("OnClick");
            game.Pump(() => SkillProxy.Instance.getPlayerSkillLevel("1001") == 0);
            Assert.Equal("1", skills.lblDevelopPoints.text);
            Assert.Equal(0, ItemProxy.Instance.getPlayerItemCount(22001));
            EngineLoop.RunFrame();
            Profile.head.closeButton.gameObject.SendMessage("OnClick");
            EngineLoop.RunFrame();
        }
    }
}
