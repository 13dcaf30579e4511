/*
 * Drives the blacksmith's windows in the started game with simulated taps, then checks what they
 * show and which server commands they send. Each test seeds the proxies with chosen item,
 * equipment or building counts and opens the forge or storage box through Blacksmith. It clicks
 * buttons through SendMessage("OnClick"). Before any click that sends a request, it registers a
 * canned reply with game.Answer. game.Pump waits on frames until a window or value appears, and
 * game.Asked tells whether a command went out. The StartedGame fixture is shared across the
 * class's tests, so Blacksmith first hides every dialog an earlier test may have left open.
 */
using System.Collections.Generic;
using System.Linq;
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
        /// <summary>
        /// The shared started game. Its Pump, Answer and Asked drive the engine's frames and the
        /// scripted server replies for every test in this class.
        /// </summary>
        private readonly StartedGame game;

        public EquipmentTests(StartedGame game)
        {
            this.game = game;
            // xUnit builds a new instance for each test, so this runs before every test and sets
            // the player's equipment slot cap to 10 each time.
            PlayerProxy.Instance.playerVO.equip_max_slot = 10;
        }

        private static GKFrame Frame
        {
            get { return GKFrameManager.Instance.GKFrame; }
        }

        /// <summary>
        /// The blacksmith (built on slot 13) tapped in the city, then its menu's item of the given icon: the forge's
        /// craft or the storage box.
        /// </summary>
        private GKWindow Blacksmith(string ico, string windowId)
        {
            // A dialog left open by an earlier test could cover the city or be found in place of
            // the window sought, so each dialog these tests open is hidden first.
            foreach (string id in new[] { WindowID.ALERT, WindowID.EQUIP_DETAIL_DIALOG, WindowID.EQUIP_TYPE_BOARD_DIALOG, WindowID.PLAYER_EQUIP_LIST_DIALOG, WindowID.EQUIP_MATERIALS_DIALOG, WindowID.GEM_SELECT_DIALOG, WindowID.GEM_LIST_DIALOG, WindowID.EQUIPMATERIALGETVIEW_DIALOG, WindowID.TASKVIEW_DIALOG, WindowID.EQUIP_SET_DETAIL_DIALOG })
                GKFrameManager.Instance.Hide(id);
            // One engine frame lets the hides take effect before the city's visibility is polled.
            UnityEngine.EngineLoop.RunFrame();
            City city = MainGame.Instance.city;
            // The city shows again once the windows over it are gone.
            game.Pump(() => city.gameObject.activeInHierarchy);
            // The forge's tutorial, which the first blacksmith starts, done before.
            UnityEngine.PlayerPrefs.SetString(PlayerProxy.Instance.playerId + "_forgeFte", "1");
            // Seeds a level-1 blacksmith on slot 13 only when the slot is empty, so across the
            // shared fixture it is added at most once.
            if (CityProxy.Instance.City.FindBuildingBySlot(13) == null)
                CityProxy.Instance.SeedBuilding(new ApiBuildingVO { building_id = 64, type_id = (int)BuildingConstants.BLACKSMITH, level = 1, slot = 13 });
            // Waits until slot 13 no longer shows bare ground, that is, until the seeded building
            // has been placed in the city.
            game.Pump(() => !city.Slots.Find(s => s.Id == 13).isGround);
            MenuList menu = MainGame.Instance.currentMenuList;
            // A tap on a building whose menu still stands (an earlier tap's) closes it: tapped again.
            for (int tap = 0; tap < 3 && !(menu.Visible && menu.content.activeSelf); tap++)
            {
                StartedGame.TapCity(city.buildings.FindBuilding(13));
                // Each tap gets a bounded wait of 100 for the menu to appear. After three taps the
                // Pump below fails the test if the menu is still closed.
                GKClient.Host.Program.RunUntil(() => menu.Visible && menu.content.activeSelf, 100);
            }
            game.Pump(() => menu.Visible && menu.content.activeSelf);
            // Single throws when no menu item, or more than one, carries the icon's sprite name,
            // so a changed menu fails here rather than later.
            menu.GetComponentsInChildren<MenuListItem>().Single(i => i.ico.spriteName == ico).gameObject.SendMessage("OnClick");
            game.Pump(() => Frame.getOpenWindow(windowId) != null);
            return Frame.getOpenWindow(windowId);
        }

        /// <summary>
        /// The forge's instant craft, with the materials it takes, of the item with the given name in the list that the
        /// board's button opens: the server's item made shows in its detail.
        /// </summary>
        private GKWindow Craft(System.Action<EquipTypeBoard> list, string name, PlayerEqupment made)
        {
            // Holds two of item 11 before the forge opens, so the crafting view is built with that
            // stock.
            ItemProxy.Instance.ChangePlayerItems(new Dictionary<string, int> { { "11", 2 } });
            GKWindow window = Blacksmith("ico_forge", WindowID.EQUIP_TYPE_BOARD_DIALOG);
            // The caller's action chooses which list the board shows: a type tab, or the event
            // group in the set-piece test.
            list(window.content.GetComponentInChildren<EquipTypeBoard>());
            // The row is matched by the end of its name, because the name text begins with the
            // level line. If nothing matches, Array.Find returns null and the click throws.
            System.Array.Find(window.content.GetComponentInChildren<EquipTypeListView>().listView.GetComponentsInChildren<EquipTypeItem>(), i => i.name.text.EndsWith(I18n.T(name))).button.SendMessage("OnClick");
            // The reply must be registered before the click. The instant craft's request (13623)
            // then gets back the given item and no inventory changes.
            game.Answer(13623, body => new ApiEquipmentInstantCraftVO { equip_info = made, inventory = new Dictionary<string, int>() });
            // The instant button is lblInstant's parent object, which receives the click.
            window.content.GetComponentInChildren<EquipCraftingView>().lblInstant.transform.parent.gameObject.SendMessage("OnClick");
            game.Pump(() => Frame.getOpenWindow(WindowID.EQUIP_DETAIL_DIALOG) != null);
            return Frame.getOpenWindow(WindowID.EQUIP_DETAIL_DIALOG);
        }

        /// <summary>The row of the player's equipment list that holds the item.</summary>
        private static UnityEngine.GameObject Row(PlayerEquipListView list, long id)
        {
            // Rows without an equipVO are skipped. First throws if no row holds the given id.
            return list.listView.GetComponentsInChildren<PlayerEquipItem>().First(i => i.equipVO != null && i.equipVO.PlayerEquipID == id).gameObject;
        }

        [Fact]
        public void TheForgeCraftsAWeaponFromItsMaterialsAndShowsIt()
        {
            // Items 11 and 12 are held two each, and 13 to 16 none. These counts give the "2/2"
            // below, the refusal of 13 and the acceptance of 12.
            ItemProxy.Instance.ChangePlayerItems(new Dictionary<string, int> { { "11", 2 }, { "12", 2 }, { "13", 0 }, { "14", 0 }, { "15", 0 }, { "16", 0 } });
            // The blacksmith's craft button.
            GKWindow window = Blacksmith("ico_forge", WindowID.EQUIP_TYPE_BOARD_DIALOG);
            window.content.GetComponentInChildren<EquipTypeBoard>().btnTypes[0].SendMessage("OnClick");

            EquipTypeItem item = window.content.GetComponentInChildren<EquipTypeListView>().listView.GetComponentInChildren<EquipTypeItem>();
            // The list row shows level and name on two lines. The detail view below joins the same
            // two parts with a space.
            Assert.Equal(I18n.T("common.lv") + "1\n" + I18n.T("equipment.6"), item.name.text);
            Assert.Equal(I18n.T("common.craft"), item.lblCraft.text);
            item.button.SendMessage("OnClick");

            EquipCraftingView craft = window.content.GetComponentInChildren<EquipCraftingView>();
            Assert.True(craft.craftButtons.activeSelf);
            // The first material slot shows held over needed: 2 held of 2 needed gives "2/2".
            Assert.Equal("2/2", craft.lblMaterialNumbers[0].text);

            // Too little silver: the code's own notice, nothing sent.
            PlayerProxy.Instance.Silver = 0;
            craft.lblCraft.transform.parent.gameObject.SendMessage("OnClick");
            // The notice's text is read from the GKAlert in the open alert window.
            Assert.Equal(I18n.T("alert.notice.equipment.silver_not_enough"), Frame.getOpenWindow(WindowID.ALERT).content.GetComponentInChildren<GKAlert>().lblContent.text);
            Assert.False(game.Asked(13622));

            // Its material slot offers the materials of its kind: one held too few can't be put in, one held enough can.
            craft.transform.Find("materials/0").gameObject.SendMessage("OnClick");
            Assert.True(craft.selectMaterial.activeSelf);
            // Item 13 is held 0, too few, so choosing it only raises a toast and the slot stays as
            // it was.
            craft.materialItems.Single(m => m.Id == 13).gameObject.SendMessage("OnClick");
            Assert.Contains(UnityEngine.Object.FindObjectOfType<ToasterFactory>().GetComponentsInChildren<ToasterView>(), v => v.lblMsg.text == I18n.T("equipment.material_not_enough"));
            // Item 12 is held 2, which is enough, so it goes into the slot and becomes the
            // material the craft sends.
            craft.materialItems.Single(m => m.Id == 12).gameObject.SendMessage("OnClick");

            // The reply echoes the request: the material id sent as p0 gets a count of 0. If p0 is
            // 12, the inventory {"12":0} empties item 12 and item 11 keeps its 2, as asserted at
            // the end.
            game.Answer(13623, body => new ApiEquipmentInstantCraftVO { equip_info = new PlayerEqupment { id = 7101, e_type_id = 606, status = 1 },
                inventory = new Dictionary<string, int> { { body.GetProperty("p0").GetInt32().ToString(), 0 } } });
            craft.lblInstant.transform.parent.gameObject.SendMessage("OnClick");
            game.Pump(() => Frame.getOpenWindow(WindowID.EQUIP_DETAIL_DIALOG) != null);
            EquipmentDetailView detail = Frame.getOpenWindow(WindowID.EQUIP_DETAIL_DIALOG).content.GetComponentInChildren<EquipmentDetailView>();
            Assert.Equal(I18n.T("common.lv") + "1 " + I18n.T("equipment.6"), detail.lblEquipName.text);
            Assert.True(detail.collection.activeSelf);
            // The reply's equip_info has been stored in the equipment proxy: item 7101 now has
            // type 606.
            Assert.Equal(606, EquipProxy.Instance.getPlayerEquipVO(7101).ID);
            // The material put in is the one sent (and taken).
            Assert.Equal(0, ItemProxy.Instance.getPlayerItemCount(12));
            Assert.Equal(2, ItemProxy.Instance.getPlayerItemCount(11));
        }

        [Fact]
        public void TheNewHelmIsWornFromTheListOfHelmsAndTakenOffAgain()
        {
            // Seeds a second helm, 7202 of type 707, next to the crafted 7201. The list opens on
            // it, as its name label "equipment.7" shows below.
            EquipProxy.Instance.ChangePlayerEquip(new List<PlayerEqupment> { new PlayerEqupment { id = 7202, e_type_id = 707, status = 1 } });
            // The crafted helm's detail, whose "equip now" lists the helms, the highest first.
            GKWindow detail = Craft(b => b.btnTypes[1].SendMessage("OnClick"), "equipment.8", new PlayerEqupment { id = 7201, e_type_id = 808, status = 1 });
            detail.content.GetComponentInChildren<EquipmentDetailView>().lblChangeEquip.transform.parent.gameObject.SendMessage("OnClick");

            PlayerEquipListView list = Frame.getOpenWindow(WindowID.PLAYER_EQUIP_LIST_DIALOG).content.GetComponentInChildren<PlayerEquipListView>();
            Assert.Equal(I18n.T("equipment.player_not_equip"), list.lblPlayerEquipmentStatus.text);
            Assert.Equal(I18n.T("equipment.7"), list.label_name.text);

            // A helm above the lord's level: the code's notice, nothing sent.
            list.btn_equip.gameObject.SendMessage("OnClick");
            Assert.Equal(I18n.T("alert.notice.equipment.not_reach_level"), Frame.getOpenWindow(WindowID.ALERT).content.GetComponentInChildren<GKAlert>().lblContent.text);
            Assert.False(game.Asked(13626));

            // Selecting the crafted helm 7201 switches the button to "equip" and makes it the item
            // the equip request sends.
            list.clickItem(EquipProxy.Instance.getPlayerEquipVO(7201));
            Assert.Equal(I18n.T("common.equip"), list.label_equip.text);
            // The reply puts the sent e_id into equip_on_list under "2". Once the proxy applies
            // it, 7201 counts as worn.
            game.Answer(13626, body => new ApiEquipmentEquipVO { equip_on_list = new Dictionary<string, long> { { "2", body.GetProperty("e_id").GetInt64() } } });
            list.btn_equip.gameObject.SendMessage("OnClick");
            game.Pump(() => EquipProxy.Instance.getPlayerEquipVO(7201).isEquiped);
            Assert.Equal(I18n.T("equipment.player_equiped", new Dictionary<string, object> { { "name", I18n.T("equipment.8") } }), list.lblPlayerEquipmentStatus.text);

            // After equipping, the same button takes the helm off. The unequip reply (13627) has
            // an empty equip_on_list, so nothing stays worn.
            game.Answer(13627, body => new ApiEquipmentUnequipVO { equip_on_list = new Dictionary<string, long>() });
            list.btn_equip.gameObject.SendMessage("OnClick");
            game.Pump(() => !EquipProxy.Instance.getPlayerEquipVO(7201).isEquiped);
            Assert.Equal(I18n.T("equipment.player_not_equip"), list.lblPlayerEquipmentStatus.text);
        }

        [Fact]
        public void FourMaterialsOfTheStorageBoxCombineIntoOneOfTheNextQuality()
        {
            // Three of item 12 and none of 13: one short of the four a combine needs. Cell 1 shows
            // item 12 and cell 2 shows item 13.
            ItemProxy.Instance.ChangePlayerItems(new Dictionary<string, int> { { "12", 3 }, { "13", 0 } });
            // The blacksmith's storage box button; its materials tab.
            GKWindow window = Blacksmith("ico_storagebox", WindowID.EQUIP_MATERIALS_DIALOG);
            StorageBoxListView box = window.content.GetComponentInChildren<StorageBoxListView>();
            // Setting the tab toggle's value switches the box to its materials list.
            box.tabMaterials.value = true;
            StorageBoxItem item = System.Array.Find(box.listView.GetComponentsInChildren<StorageBoxItem>(), i => i.Id == 12);
            item.gameObject.SendMessage("OnClick");

            MaterialsCombineView combine = window.content.GetComponentInChildren<MaterialsCombineView>();
            Assert.Equal("3", combine.gridcells[1].lblNum.text);
            // Three of four: the code's own message, no combine button.
            Assert.Equal(I18n.T("equipment.material_not_enough"), combine.notEnough.text);
            Assert.False(combine.combineButton.gameObject.activeSelf);
            // The page left open 3 s: its icons fly only when a combine plays them.
            GKClient.Host.Program.RunUntil(() => false, 90);

            // Raising item 12 to four and tapping its cell again rebuilds the view with enough
            // stock to combine.
            ItemProxy.Instance.ChangePlayerItems(new Dictionary<string, int> { { "12", 4 } });
            combine.gridcells[1].gameObject.SendMessage("OnClick");
            // The reply trades four for one: item 12 drops to 0 and item 13 rises to 1.
            game.Answer(13628, body => new MaterialCombineVO { inventory = new Dictionary<string, int> { { "12", 0 }, { "13", 1 } } });
            combine.combineButton.gameObject.SendMessage("OnClick");
            // The window's back is off while the icons fly; their tweens' end refreshes the cells and turns it on again.
            game.Pump(() => !window.head.backButton.isEnabled);
            game.Pump(() => combine.gridcells[2].lblNum.text == "1" && window.head.backButton.isEnabled);
            Assert.Equal("0", combine.gridcells[1].lblNum.text);
            Assert.Equal(1, ItemProxy.Instance.getPlayerItemCount(13));
        }

        [Fact]
        public void AMaterialOfTheHighestQualityOpensOnItsDecomposePageAndBreaksIntoFour()
        {
            // One of item 16 and none of 15. Item 16 is the material the test opens on its
            // decompose page.
            ItemProxy.Instance.ChangePlayerItems(new Dictionary<string, int> { { "16", 1 }, { "15", 0 } });
            GKWindow window = Blacksmith("ico_storagebox", WindowID.EQUIP_MATERIALS_DIALOG);
            StorageBoxListView box = window.content.GetComponentInChildren<StorageBoxListView>();
            box.tabMaterials.value = true;
            System.Array.Find(box.listView.GetComponentsInChildren<StorageBoxItem>(), i => i.Id == 16).gameObject.SendMessage("OnClick");

            // The view found is the decompose view, not the combine view, because item 16 was
            // tapped.
            MaterialsDecomposeView decompose = window.content.GetComponentInChildren<MaterialsDecomposeView>();
            Assert.True(decompose.combineButton.gameObject.activeSelf);
            // The decompose reply (13640) turns the single item 16 into four of item 15.
            game.Answer(13640, body => new MaterialCombineVO { inventory = new Dictionary<string, int> { { "16", 0 }, { "15", 4 } } });
            decompose.combineButton.gameObject.SendMessage("OnClick");
            // Cell 4 shows item 15 and cell 5 shows item 16. With no item 16 left, the button
            // hides.
            game.Pump(() => decompose.gridcells[4].lblNum.text == "4");
            Assert.Equal("0", decompose.gridcells[5].lblNum.text);
            Assert.False(decompose.combineButton.gameObject.activeSelf);
        }

        [Fact]
        public void AGemOfTheSocketsShapeIsChosenAndInlaidFromTheWornItemsSockets()
        {
            // Starts with no gem 4011, so the first selector opened below is empty.
            ItemProxy.Instance.ChangePlayerItems(new Dictionary<string, int> { { "4011", 0 } });
            // The crafted helm 7401 carries status 3 and the socket fields h_1 = 1 and h_2 = 100.
            // The view shows socket 0 with sprite "o_1" and socket 1 locked.
            GKWindow detail = Craft(b => b.btnTypes[1].SendMessage("OnClick"), "equipment.8", new PlayerEqupment { id = 7401, e_type_id = 808, status = 3, h_1 = 1, h_2 = 100 });
            detail.content.GetComponentInChildren<EquipmentDetailView>().lblChangeEquip.transform.parent.gameObject.SendMessage("OnClick");
            PlayerEquipListView list = Frame.getOpenWindow(WindowID.PLAYER_EQUIP_LIST_DIALOG).content.GetComponentInChildren<PlayerEquipListView>();
            // Selects the helm's row. Its view button then opens the inlay detail inside the same
            // list window.
            Row(list, 7401).SendMessage("OnClick");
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
            // The empty selector is hidden so the next socket tap opens it again with the new
            // stock.
            GKFrameManager.Instance.Hide(WindowID.GEM_SELECT_DIALOG);

            // Two of gem 4011 are now held, so the selector's row shows "2" and its inlay buttons
            // appear.
            ItemProxy.Instance.ChangePlayerItems(new Dictionary<string, int> { { "4011", 2 } });
            sockets.hole[0].gameObject.SendMessage("OnClick");
            select = Frame.getOpenWindow(WindowID.GEM_SELECT_DIALOG).content.GetComponentInChildren<GemSelectView>();
            Assert.Equal("2", select.listView.GetComponentInChildren<GemSelectItem>().number.text);
            // The reply echoes the sent equip_id and gem_type back as the item's id and g_1, and
            // sets gem 4011 to one. The socket then shows 4011 and one gem is left.
            game.Answer(13631, body => new ApiGemInlay { equip_info = new PlayerEqupment { id = body.GetProperty("equip_id").GetInt64(), e_type_id = 808, status = 3, h_1 = 1, h_2 = 100,
                g_1 = body.GetProperty("gem_type").GetInt32() }, item = new Dictionary<string, int> { { "4011", 1 } } });
            select.btnInlay.gameObject.SendMessage("OnClick");
            game.Pump(() => sockets.gems[0] == 4011);
            // A successful inlay closes the selector.
            Assert.Null(Frame.getOpenWindow(WindowID.GEM_SELECT_DIALOG));
            Assert.Equal(4011, EquipProxy.Instance.getPlayerEquipVO(7401).Gems[0]);
            Assert.Equal(1, ItemProxy.Instance.getPlayerItemCount(4011));
        }
    

        [Fact]
        public void TheStorageBoxsGemTabShowsTheShowcaseOfTheHighestGems()
        {
            // The storage box's gem tab has a craft button that opens the gem list. That list
            // shows gem 4016's name and lists it as the first row.
            GKWindow window = Blacksmith("ico_storagebox", WindowID.EQUIP_MATERIALS_DIALOG);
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
            GKWindow window = Blacksmith("ico_forge", WindowID.EQUIP_TYPE_BOARD_DIALOG);
            // The event button is looked up by its object name "btnActivity" under the board, not
            // through a field.
            window.content.GetComponentInChildren<EquipTypeBoard>().transform.Find("btnActivity").gameObject.SendMessage("OnClick");
            EquipActivityItem[] groups = window.content.GetComponentInChildren<EquipActivityBoard>().listView.GetComponentsInChildren<EquipActivityItem>();
            Assert.Equal(I18n.T("equip.group.1001"), groups[0].lblActivityName.text);

            // The second group is closed: tapping it only raises a "coming soon" toast, and no
            // list opens.
            groups[1].gameObject.SendMessage("OnClick");
            Assert.Contains(UnityEngine.Object.FindObjectOfType<ToasterFactory>().GetComponentsInChildren<ToasterView>(), v => v.lblMsg.text == I18n.T("common.comingsoon"));
            // The open first group shows its item list, with a buy button and "equipment.20" as
            // its first row.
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
            GKWindow window = Blacksmith("ico_forge", WindowID.EQUIP_TYPE_BOARD_DIALOG);
            window.content.GetComponentInChildren<EquipTypeBoard>().btnTypes[0].SendMessage("OnClick");
            System.Array.Find(window.content.GetComponentInChildren<EquipTypeListView>().listView.GetComponentsInChildren<EquipTypeItem>(), i => i.name.text.EndsWith(I18n.T("equipment.6"))).button.SendMessage("OnClick");
            // The "more" button is found by its object name among the crafting view's buttons.
            System.Array.Find(window.content.GetComponentInChildren<EquipCraftingView>().GetComponentsInChildren<UIButton>(), b => b.name == "btnMore").gameObject.SendMessage("OnClick");
            // The window's transition shows its content.
            game.Pump(() => Frame.getOpenWindow(WindowID.EQUIPMATERIALGETVIEW_DIALOG).content.GetComponentInChildren<EquipMaterialGetView>() != null);

            EquipMaterialGetItem[] sources = Frame.getOpenWindow(WindowID.EQUIPMATERIALGETVIEW_DIALOG).content.GetComponentInChildren<EquipMaterialGetView>().listView.GetComponentsInChildren<EquipMaterialGetItem>();
            Assert.Equal(I18n.T("common.get_material_from.store"), sources[0].lblText.text);
            // The fourth source's goto closes the material window and opens the task view in its
            // place.
            sources[3].spGoto.gameObject.SendMessage("OnClick");
            Assert.Null(Frame.getOpenWindow(WindowID.EQUIPMATERIALGETVIEW_DIALOG));
            Assert.NotNull(Frame.getOpenWindow(WindowID.TASKVIEW_DIALOG).content.GetComponentInChildren<TaskView>());
        }
    

        [Fact]
        public void ASetPiecesDetailShowsItsSetAndItsBonuses()
        {
            // The crafted set piece (the forge's event equipment): its "equip now" lists the weapons; the piece's row, then its set's details.
            GKWindow detail = Craft(b => { b.transform.Find("btnActivity").gameObject.SendMessage("OnClick");
                // The event board's first group opens, and the craft picks "equipment.20" from it.
                // The reply makes item 7501 of type 2006 with status 3.
                b.window.content.GetComponentInChildren<EquipActivityBoard>().listView.GetComponentInChildren<EquipActivityItem>().gameObject.SendMessage("OnClick"); }, "equipment.20", new PlayerEqupment { id = 7501, e_type_id = 2006, status = 3 });
            detail.content.GetComponentInChildren<EquipmentDetailView>().lblChangeEquip.transform.parent.gameObject.SendMessage("OnClick");
            PlayerEquipListView list = Frame.getOpenWindow(WindowID.PLAYER_EQUIP_LIST_DIALOG).content.GetComponentInChildren<PlayerEquipListView>();
            Row(list, 7501).SendMessage("OnClick");
            // "Desc/Detail" under the list view opens the set's detail inside the same list
            // window.
            list.transform.Find("Desc/Detail").gameObject.SendMessage("OnClick");
            EquipSetDetailView set = Frame.getOpenWindow(WindowID.PLAYER_EQUIP_LIST_DIALOG).content.GetComponentInChildren<EquipSetDetailView>();
            Assert.Equal(I18n.T("equip.group.1001"), set.lblName.text);
            // Two pieces worn: effect 1 by 5.
            Assert.Contains("5", set.lblBuffs.text);
        }
    }
}
