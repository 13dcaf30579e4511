using System.Collections.Generic;
using GKServer;
using SELSAVIO.I18N;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// The equipment's jobs through their windows in the started main scene: the forge's lists and
    /// crafting, an item's detail, wearing and taking it off, the storage box's materials.
    /// </summary>
    public class EquipmentTests : IClassFixture<StartedGame>
    {
        private readonly StartedGame game;

        public EquipmentTests(StartedGame game)
        {
            this.game = game;
            PlayerProxy.Instance.playerVO.equip_max_slot = 10;
        }

        private static GKFrame Frame
        {
            get { return GKFrameManager.Instance.GKFrame; }
        }

        private static GKWindow Show(string windowId, string contentId, object data, string style)
        {
            foreach (string id in new[] { WindowID.ALERT, WindowID.EQUIP_DETAIL_DIALOG, WindowID.EQUIP_TYPE_BOARD_DIALOG, WindowID.PLAYER_EQUIP_LIST_DIALOG, WindowID.EQUIP_MATERIALS_DIALOG, WindowID.GEM_SELECT_DIALOG, WindowID.GEM_LIST_DIALOG, WindowID.EQUIPMATERIALGETVIEW_DIALOG, WindowID.TASKVIEW_DIALOG, WindowID.EQUIP_SET_DETAIL_DIALOG })
                GKFrameManager.Instance.Hide(id);
            UnityEngine.EngineLoop.RunFrame();
            GKFrameManager.Instance.Show(windowId, contentId, data, style);
            return Frame.getOpenWindow(windowId);
        }

        [Fact]
        public void TheForgeCraftsAWeaponFromItsMaterialsAndShowsIt()
        {
            ItemProxy.Instance.ChangePlayerItems(new Dictionary<string, int> { { "11", 2 }, { "12", 0 }, { "13", 0 }, { "14", 0 }, { "15", 0 }, { "16", 0 } });
            // The blacksmith's craft button.
            GKWindow window = Show(WindowID.EQUIP_TYPE_BOARD_DIALOG, "equip_type_board_content", null, "popbigwindow");
            window.content.GetComponentInChildren<EquipTypeBoard>().btnTypes[0].SendMessage("OnClick");

            EquipTypeItem item = window.content.GetComponentInChildren<EquipTypeListView>().listView.GetComponentInChildren<EquipTypeItem>();
            Assert.Equal(I18n.T("common.lv") + "1\n" + I18n.T("equipment.6"), item.name.text);
            Assert.Equal(I18n.T("common.craft"), item.lblCraft.text);
            item.button.SendMessage("OnClick");

            EquipCraftingView craft = window.content.GetComponentInChildren<EquipCraftingView>();
            Assert.True(craft.craftButtons.activeSelf);
            Assert.Equal("2/2", craft.lblMaterialNumbers[0].text);

            // Too little silver: the code's own notice, nothing sent.
            PlayerProxy.Instance.Silver = 0;
            craft.lblCraft.transform.parent.gameObject.SendMessage("OnClick");
            Assert.Equal(I18n.T("alert.notice.equipment.silver_not_enough"), Frame.getOpenWindow(WindowID.ALERT).content.GetComponentInChildren<GKAlert>().lblContent.text);
            Assert.False(game.Asked(13622));

            game.Answer(13623, body => new ApiEquipmentInstantCraftVO { equip_info = new PlayerEqupment { id = 7101, e_type_id = 606, status = 1 },
                inventory = new Dictionary<string, int> { { body.GetProperty("p0").GetInt32().ToString(), 0 } } });
            craft.lblInstant.transform.parent.gameObject.SendMessage("OnClick");
            game.Pump(() => Frame.getOpenWindow(WindowID.EQUIP_DETAIL_DIALOG) != null);
            EquipmentDetailView detail = Frame.getOpenWindow(WindowID.EQUIP_DETAIL_DIALOG).content.GetComponentInChildren<EquipmentDetailView>();
            Assert.Equal(I18n.T("common.lv") + "1 " + I18n.T("equipment.6"), detail.lblEquipName.text);
            Assert.True(detail.collection.activeSelf);
            Assert.Equal(606, EquipProxy.Instance.getPlayerEquipVO(7101).ID);
            Assert.Equal(0, ItemProxy.Instance.getPlayerItemCount(11));
        }

        [Fact]
        public void TheNewHelmIsWornFromTheListOfHelmsAndTakenOffAgain()
        {
            EquipProxy.Instance.ChangePlayerEquip(new List<PlayerEqupment> { new PlayerEqupment { id = 7201, e_type_id = 808, status = 1 }, new PlayerEqupment { id = 7202, e_type_id = 707, status = 1 } });
            // The collected helm's detail (the blacksmith's collect), whose "equip now" lists the helms, the highest first.
            GKWindow detail = Show(WindowID.EQUIP_DETAIL_DIALOG, "equip_detail_content", new EquipmentDetailData { type = 1, equipVO = EquipProxy.Instance.getPlayerEquipVO(7201) }, "transformwindow");
            detail.content.GetComponentInChildren<EquipmentDetailView>().lblChangeEquip.transform.parent.gameObject.SendMessage("OnClick");

            PlayerEquipListView list = Frame.getOpenWindow(WindowID.PLAYER_EQUIP_LIST_DIALOG).content.GetComponentInChildren<PlayerEquipListView>();
            Assert.Equal(I18n.T("equipment.player_not_equip"), list.lblPlayerEquipmentStatus.text);
            Assert.Equal(I18n.T("equipment.7"), list.label_name.text);

            // A helm above the lord's level: the code's notice, nothing sent.
            list.btn_equip.gameObject.SendMessage("OnClick");
            Assert.Equal(I18n.T("alert.notice.equipment.not_reach_level"), Frame.getOpenWindow(WindowID.ALERT).content.GetComponentInChildren<GKAlert>().lblContent.text);
            Assert.False(game.Asked(13626));

            list.clickItem(EquipProxy.Instance.getPlayerEquipVO(7201));
            Assert.Equal(I18n.T("common.equip"), list.label_equip.text);
            game.Answer(13626, body => new ApiEquipmentEquipVO { equip_on_list = new Dictionary<string, long> { { "2", body.GetProperty("e_id").GetInt64() } } });
            list.btn_equip.gameObject.SendMessage("OnClick");
            game.Pump(() => EquipProxy.Instance.getPlayerEquipVO(7201).isEquiped);
            Assert.Equal(I18n.T("equipment.player_equiped", new Dictionary<string, object> { { "name", I18n.T("equipment.8") } }), list.lblPlayerEquipmentStatus.text);

            game.Answer(13627, body => new ApiEquipmentUnequipVO { equip_on_list = new Dictionary<string, long>() });
            list.btn_equip.gameObject.SendMessage("OnClick");
            game.Pump(() => !EquipProxy.Instance.getPlayerEquipVO(7201).isEquiped);
            Assert.Equal(I18n.T("equipment.player_not_equip"), list.lblPlayerEquipmentStatus.text);
        }

        [Fact]
        public void FourMaterialsOfTheStorageBoxCombineIntoOneOfTheNextQuality()
        {
            ItemProxy.Instance.ChangePlayerItems(new Dictionary<string, int> { { "12", 3 }, { "13", 0 } });
            // The blacksmith's storage box button; its materials tab.
            GKWindow window = Show(WindowID.EQUIP_MATERIALS_DIALOG, "equip_materials_content", null, "popbigwindow");
            StorageBoxListView box = window.content.GetComponentInChildren<StorageBoxListView>();
            box.tabMaterials.value = true;
            StorageBoxItem item = System.Array.Find(box.listView.GetComponentsInChildren<StorageBoxItem>(), i => i.Id == 12);
            item.gameObject.SendMessage("OnClick");

            MaterialsCombineView combine = window.content.GetComponentInChildren<MaterialsCombineView>();
            Assert.Equal("3", combine.gridcells[1].lblNum.text);
            // Three of four: the code's own message, no combine button.
            Assert.Equal(I18n.T("equipment.material_not_enough"), combine.notEnough.text);
            Assert.False(combine.combineButton.gameObject.activeSelf);

            ItemProxy.Instance.ChangePlayerItems(new Dictionary<string, int> { { "12", 4 } });
            combine.clickGridCell(1);
            game.Answer(13628, body => new MaterialCombineVO { inventory = new Dictionary<string, int> { { "12", 0 }, { "13", 1 } } });
            combine.combineButton.gameObject.SendMessage("OnClick");
            game.Pump(() => combine.gridcells[2].lblNum.text == "1");
            Assert.Equal("0", combine.gridcells[1].lblNum.text);
            Assert.Equal(1, ItemProxy.Instance.getPlayerItemCount(13));
        }

        [Fact]
        public void AMaterialOfTheHighestQualityOpensOnItsDecomposePageAndBreaksIntoFour()
        {
            ItemProxy.Instance.ChangePlayerItems(new Dictionary<string, int> { { "16", 1 }, { "15", 0 } });
            GKWindow window = Show(WindowID.EQUIP_MATERIALS_DIALOG, "equip_materials_content", 1, "popbigwindow");
            StorageBoxListView box = window.content.GetComponentInChildren<StorageBoxListView>();
            System.Array.Find(box.listView.GetComponentsInChildren<StorageBoxItem>(), i => i.Id == 16).gameObject.SendMessage("OnClick");

            MaterialsDecomposeView decompose = window.content.GetComponentInChildren<MaterialsDecomposeView>();
            Assert.True(decompose.combineButton.gameObject.activeSelf);
            game.Answer(13640, body => new MaterialCombineVO { inventory = new Dictionary<string, int> { { "16", 0 }, { "15", 4 } } });
            decompose.combineButton.gameObject.SendMessage("OnClick");
            game.Pump(() => decompose.gridcells[4].lblNum.text == "4");
            Assert.Equal("0", decompose.gridcells[5].lblNum.text);
            Assert.False(decompose.combineButton.gameObject.activeSelf);
        }

        [Fact]
        public void AnItemTakenOffIsBrokenUpFromItsDetailWhileAWornOneIsNot()
        {
            EquipProxy.Instance.ChangePlayerEquip(new List<PlayerEqupment> { new PlayerEqupment { id = 7301, e_type_id = 808, status = 1 } });
            EquipVO equip = EquipProxy.Instance.getPlayerEquipVO(7301);
            GKWindow window = Show(WindowID.EQUIP_DETAIL_DIALOG, "equip_detail_content", new EquipmentDetailData { type = 0, equipVO = equip }, "transformwindow");
            EquipmentDetailView detail = window.content.GetComponentInChildren<EquipmentDetailView>();

            // A worn item: the code's warning, no disassembly.
            equip.isEquiped = true;
            detail.btnBreak.gameObject.SendMessage("OnClick");
            Assert.Equal(I18n.T("alert.warning.break.equipitem"), Frame.getOpenWindow(WindowID.ALERT).content.GetComponentInChildren<GKAlert>().lblContent.text);
            Assert.Null(Frame.getOpenWindow(WindowID.EQUIP_DISASSEMBLE_DIALOG));

            equip.isEquiped = false;
            detail.btnBreak.gameObject.SendMessage("OnClick");
            EquipDisassembleView disassemble = Frame.getOpenWindow(WindowID.EQUIP_DISASSEMBLE_DIALOG).content.GetComponentInChildren<EquipDisassembleView>();
            Assert.True(disassemble.rewards[0].gameObject.activeSelf);
            Assert.False(disassemble.rewards[1].gameObject.activeSelf);
            game.Answer(13625, body => new ApiEquipmentDecomposeVO { equip_info = new PlayerEqupment { id = body.GetProperty("e_id").GetInt64(), e_type_id = 808, status = 0 } });
            disassemble.btnConfirm.gameObject.SendMessage("OnClick");
            game.Pump(() => EquipProxy.Instance.getPlayerEquipVO(7301) == null);
            Assert.Null(Frame.getOpenWindow(WindowID.EQUIP_DISASSEMBLE_DIALOG));
        }
    

        [Fact]
        public void AGemOfTheSocketsShapeIsChosenAndInlaidFromTheWornItemsSockets()
        {
            EquipProxy.Instance.ChangePlayerEquip(new List<PlayerEqupment> { new PlayerEqupment { id = 7401, e_type_id = 808, status = 3, h_1 = 1, h_2 = 100 } });
            ItemProxy.Instance.ChangePlayerItems(new Dictionary<string, int> { { "4011", 0 } });
            GKWindow detail = Show(WindowID.EQUIP_DETAIL_DIALOG, "equip_detail_content", new EquipmentDetailData { type = 1, equipVO = EquipProxy.Instance.getPlayerEquipVO(7401) }, "transformwindow");
            detail.content.GetComponentInChildren<EquipmentDetailView>().lblChangeEquip.transform.parent.gameObject.SendMessage("OnClick");
            PlayerEquipListView list = Frame.getOpenWindow(WindowID.PLAYER_EQUIP_LIST_DIALOG).content.GetComponentInChildren<PlayerEquipListView>();
            list.clickItem(EquipProxy.Instance.getPlayerEquipVO(7401));
            list.btn_view.gameObject.SendMessage("OnClick");

            EquipInlayDetailView inlay = Frame.getOpenWindow(WindowID.PLAYER_EQUIP_LIST_DIALOG).content.GetComponentInChildren<EquipInlayDetailView>();
            EquipInlay sockets = inlay.GetComponentInChildren<EquipInlay>();
            Assert.Equal("o_1", sockets.hole[0].spriteName);
            Assert.True(sockets.locks[1].activeSelf);
            // No gem of the socket's shape: the code's own message and no inlay button.
            sockets.hole[0].gameObject.SendMessage("OnClick");
            GemSelectView select = Frame.getOpenWindow(WindowID.GEM_SELECT_DIALOG).content.GetComponentInChildren<GemSelectView>();
            Assert.Equal(I18n.T("gem.select.empty"), select.lblEmptyWarning.text);
            Assert.False(select.objButtons.activeSelf);
            GKFrameManager.Instance.Hide(WindowID.GEM_SELECT_DIALOG);

            ItemProxy.Instance.ChangePlayerItems(new Dictionary<string, int> { { "4011", 2 } });
            sockets.hole[0].gameObject.SendMessage("OnClick");
            select = Frame.getOpenWindow(WindowID.GEM_SELECT_DIALOG).content.GetComponentInChildren<GemSelectView>();
            Assert.Equal("2", select.listView.GetComponentInChildren<GemSelectItem>().number.text);
            game.Answer(13631, body => new ApiGemInlay { equip_info = new PlayerEqupment { id = body.GetProperty("equip_id").GetInt64(), e_type_id = 808, status = 3, h_1 = 1, h_2 = 100,
                g_1 = body.GetProperty("gem_type").GetInt32() }, item = new Dictionary<string, int> { { "4011", 1 } } });
            select.btnInlay.gameObject.SendMessage("OnClick");
            game.Pump(() => sockets.gems[0] == 4011);
            Assert.Null(Frame.getOpenWindow(WindowID.GEM_SELECT_DIALOG));
            Assert.Equal(4011, EquipProxy.Instance.getPlayerEquipVO(7401).Gems[0]);
            Assert.Equal(1, ItemProxy.Instance.getPlayerItemCount(4011));
        }
    

        [Fact]
        public void TheStorageBoxsGemTabShowsTheShowcaseOfTheHighestGems()
        {
            GKWindow window = Show(WindowID.EQUIP_MATERIALS_DIALOG, "equip_materials_content", null, "popbigwindow");
            StorageBoxListView box = window.content.GetComponentInChildren<StorageBoxListView>();
            box.tabGem.value = true;
            box.btnCraft.gameObject.SendMessage("OnClick");
            GemHelpListView showcase = Frame.getOpenWindow(WindowID.GEM_LIST_DIALOG).content.GetComponentInChildren<GemHelpListView>();
            Assert.Equal(EquipProxy.Instance.getGemName(4016), showcase.label_name.text);
            Assert.Equal(4016, showcase.listView.GetComponentInChildren<GemHelpItem>().vo.ID);
        }
    

        [Fact]
        public void TheForgesEventEquipmentListsTheOpenGroupsItemsWhileAClosedGroupIsComingSoon()
        {
            GKWindow window = Show(WindowID.EQUIP_TYPE_BOARD_DIALOG, "equip_type_board_content", null, "popbigwindow");
            window.content.GetComponentInChildren<EquipTypeBoard>().transform.Find("btnActivity").gameObject.SendMessage("OnClick");
            EquipActivityItem[] groups = window.content.GetComponentInChildren<EquipActivityBoard>().listView.GetComponentsInChildren<EquipActivityItem>();
            Assert.Equal(I18n.T("equip.group.1001"), groups[0].lblActivityName.text);

            groups[1].gameObject.SendMessage("OnClick");
            Assert.Equal(I18n.T("common.comingsoon"), UnityEngine.Object.FindObjectOfType<ToasterFactory>().GetComponentInChildren<ToasterView>().lblMsg.text);
            groups[0].gameObject.SendMessage("OnClick");
            EquipTypeListView list = window.content.GetComponentInChildren<EquipTypeListView>();
            Assert.True(list.btnBuy.gameObject.activeSelf);
            Assert.Equal(I18n.T("common.lv") + "1\n" + I18n.T("equipment.20"), list.listView.GetComponentInChildren<EquipTypeItem>().name.text);
        }
    

        [Fact]
        public void TheCraftsMoreButtonTellsWhereMaterialsComeFromAndGoesToTheVipQuests()
        {
            // Too few materials: the craft's "more" shows in place of its buttons.
            ItemProxy.Instance.ChangePlayerItems(new Dictionary<string, int> { { "11", 0 }, { "12", 0 }, { "13", 0 }, { "14", 0 }, { "15", 0 }, { "16", 0 } });
            GKWindow window = Show(WindowID.EQUIP_TYPE_BOARD_DIALOG, "equip_type_board_content", null, "popbigwindow");
            window.content.GetComponentInChildren<EquipTypeBoard>().btnTypes[0].SendMessage("OnClick");
            System.Array.Find(window.content.GetComponentInChildren<EquipTypeListView>().listView.GetComponentsInChildren<EquipTypeItem>(), i => i.name.text.EndsWith(I18n.T("equipment.6"))).button.SendMessage("OnClick");
            System.Array.Find(window.content.GetComponentInChildren<EquipCraftingView>().GetComponentsInChildren<UIButton>(), b => b.name == "btnMore").gameObject.SendMessage("OnClick");
            // The window's transition shows its content.
            game.Pump(() => Frame.getOpenWindow(WindowID.EQUIPMATERIALGETVIEW_DIALOG).content.GetComponentInChildren<EquipMaterialGetView>() != null);

            EquipMaterialGetItem[] sources = Frame.getOpenWindow(WindowID.EQUIPMATERIALGETVIEW_DIALOG).content.GetComponentInChildren<EquipMaterialGetView>().listView.GetComponentsInChildren<EquipMaterialGetItem>();
            Assert.Equal(I18n.T("common.get_material_from.store"), sources[0].lblText.text);
            sources[3].spGoto.gameObject.SendMessage("OnClick");
            Assert.Null(Frame.getOpenWindow(WindowID.EQUIPMATERIALGETVIEW_DIALOG));
            Assert.NotNull(Frame.getOpenWindow(WindowID.TASKVIEW_DIALOG).content.GetComponentInChildren<TaskView>());
        }
    

        [Fact]
        public void ASetPiecesDetailShowsItsSetAndItsBonuses()
        {
            EquipProxy.Instance.ChangePlayerEquip(new List<PlayerEqupment> { new PlayerEqupment { id = 7501, e_type_id = 2006, status = 3 } });
            GKWindow window = Show(WindowID.EQUIP_DETAIL_DIALOG, "equip_detail_content", new EquipmentDetailData { type = 0, equipVO = EquipProxy.Instance.getPlayerEquipVO(7501) }, "transformwindow");
            window.content.GetComponentInChildren<EquipmentDetailView>().btnDetail.gameObject.SendMessage("OnClick");
            EquipSetDetailView set = Frame.getOpenWindow(WindowID.EQUIP_SET_DETAIL_DIALOG).content.GetComponentInChildren<EquipSetDetailView>();
            Assert.Equal(I18n.T("equip.group.1001"), set.lblName.text);
            // Two pieces worn: effect 1 by 5.
            Assert.Contains("5", set.lblBuffs.text);
        }
    }
}
