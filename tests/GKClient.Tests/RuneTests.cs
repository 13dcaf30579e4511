using System.Collections.Generic;
using System.Linq;
using GKServer;
using SELSAVIO.I18N;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// The runes through their windows in the started main scene: the goddess's rune spells (the
    /// sets by level, a set's details, activating it) and the rune box.
    /// </summary>
    public class RuneTests : IClassFixture<StartedGame>
    {
        private readonly StartedGame game;

        public RuneTests(StartedGame game)
        {
            this.game = game;
        }

        private static GKFrame Frame
        {
            get { return GKFrameManager.Instance.GKFrame; }
        }

        /// <summary>
        /// A finger on the city's goddess, with the castle at the level given,
        /// then on her menu's item of the given icon.
        /// </summary>
        private void Goddess(string ico)
        {
            MenuList menu = MainGame.Instance.currentMenuList;
            CityProxy.Instance.City.getCastleBuilding().level = GameConfigGDS.rune_unlock_level;
            StartedGame.TapCity(MainGame.Instance.city.goddess);
            game.Pump(() => menu.Visible && menu.content.activeSelf);
            menu.GetComponentsInChildren<MenuListItem>().Single(i => i.ico.spriteName == ico).gameObject.SendMessage("OnClick");
        }

        [Fact]
        public void ASetWhoseRunesAreAllHeldIsActivatedFromItsDetailsWhileAnIncompleteOneIsNot()
        {
            ItemProxy.Instance.ChangePlayerItems(new Dictionary<string, int> { { "90101", 1 }, { "90102", 0 } });
            // Below the runes' unlock level the goddess only warns.
            CityProxy.Instance.City.getCastleBuilding().level = 1;
            StartedGame.TapCity(MainGame.Instance.city.goddess);
            Assert.Equal(I18n.T("alert.warning.rune.limitlevel"), Frame.getOpenWindow(WindowID.ALERT).content.GetComponentInChildren<GKAlert>().lblContent.text);
            Frame.getOpenWindow(WindowID.ALERT).CloseWindow();

            Goddess("ico_rune_spell");
            game.Pump(() => Frame.getOpenWindow(WindowID.RUNE_DIALOG) != null);
            GKWindow window = Frame.getOpenWindow(WindowID.RUNE_DIALOG);
            RuneDialog spells = window.content.GetComponentInChildren<RuneDialog>();
            Assert.Equal(I18n.T("common.none.active.rune"), spells.lblActiveRune.text);
            // The sets of a level show when its title is opened.
            spells.listView.GetComponentInChildren<RuneSetItemList>().GetComponentInChildren<UIButton>().gameObject.SendMessage("OnClick");
            RuneSetItem set = spells.listView.GetComponentInChildren<RuneSetItem>();
            Assert.Equal(I18n.T("runeset.1001.name"), set.lblBuffName.text);
            set.gameObject.SendMessage("OnClick");

            // One of its two runes is missing: the activate button is off and nothing is sent.
            RuneDialogDetails details = window.content.GetComponentInChildren<RuneDialogDetails>();
            Assert.Equal("0", details.runeGrid.GetComponentsInChildren<RuneItem>()[1].lblNumber.text);
            details.btnActive.gameObject.SendMessage("OnClick");
            Assert.False(game.Asked(13802));

            ItemProxy.Instance.ChangePlayerItems(new Dictionary<string, int> { { "90102", 1 } });
            window.head.backButton.gameObject.SendMessage("OnClick");
            set.gameObject.SendMessage("OnClick");
            Assert.True(details.btnActive.isEnabled);
            game.Answer(13802, body => new ActivePlayerRuneServerVO { player_config = new ApiPlayerConfig { fte_step = PlayerProxy.Instance.playerVO.fte_step, active_rune_group_id = body.GetProperty("group_id").GetInt32() } });
            details.btnActive.gameObject.SendMessage("OnClick");
            game.Pump(() => details.btnUnActive.gameObject.activeSelf);
            Assert.Equal(1001, PlayerProxy.Instance.playerVO.activeRuneID);
            Assert.False(details.btnActive.gameObject.activeSelf);
        }
    

        [Fact]
        public void TwoRunesOfTheBoxFuseIntoOneOfTheNextLevelWhileAnAbsentOneCannotBePicked()
        {
            // No set active, which would hold one of each of its runes.
            PlayerProxy.Instance.playerVO.activeRuneID = 0;
            ItemProxy.Instance.ChangePlayerItems(new Dictionary<string, int> { { "90101", 5 }, { "90102", 0 } });
            Goddess("ico_rune_box");
            game.Pump(() => Frame.getOpenWindow(WindowID.RUNE_BOX_DIALOG) != null);
            RuneDialogUse box = Frame.getOpenWindow(WindowID.RUNE_BOX_DIALOG).content.GetComponentInChildren<RuneDialogUse>();
            RuneItem[] runes = box.grid.GetComponentsInChildren<RuneItem>();
            Assert.Equal("5", runes[0].lblNumber.text);

            // None held: the code's own toaster, nothing picked.
            runes[1].gameObject.SendMessage("OnClick");
            Assert.Equal(I18n.T("toaster.rune.empty"), UnityEngine.Object.FindObjectOfType<ToasterFactory>().GetComponentInChildren<ToasterView>().lblMsg.text);
            Assert.False(box.btnOp.isEnabled);

            runes[0].gameObject.SendMessage("OnClick");
            Assert.Equal(runes[1].lblLevel.text, box.lblTopLevel.text);
            // The absent one tapped after it: the fuse button goes off and sends nothing.
            runes[1].gameObject.SendMessage("OnClick");
            box.btnOp.gameObject.SendMessage("OnClick");
            Assert.False(GKClient.Host.Program.RunUntil(() => game.Asked(13803), 20));
            runes[0].gameObject.SendMessage("OnClick");
            // Five make two at most; one typed (the count's input submitted), then one more by its add button.
            box.countInput.value = "1";
            box.countInput.Submit();
            box.countInput.transform.parent.Find("btnAdd").gameObject.SendMessage("OnClick");
            Assert.Equal("2", box.countInput.value);
            game.Answer(13803, body => new OpPlayerRuneServerVO { inventory = new Dictionary<string, int> { { "90101", 5 - 2 * body.GetProperty("count").GetInt32() }, { "90102", body.GetProperty("count").GetInt32() } } });
            box.btnOp.gameObject.SendMessage("OnClick");
            game.Pump(() => runes[1].lblNumber.text == "2");
            // The one left stays picked, which alone can't be fused.
            Assert.Equal("1", runes[0].lblNumber.text);
            Assert.False(box.btnOp.isEnabled);
            Assert.Equal(I18n.T("toaster.fuse.success"), UnityEngine.Object.FindObjectOfType<ToasterFactory>().GetComponentInChildren<ToasterView>().lblMsg.text);

            // Two thousand held: the count shown with its comma ("1,000") submitted as it stands.
            ItemProxy.Instance.ChangePlayerItems(new Dictionary<string, int> { { "90101", 2000 } });
            runes[0].gameObject.SendMessage("OnClick");
            box.countInput.Submit();
            Assert.Equal(1000.FormatWithComma(), box.countInput.value);
        }
    }
}
