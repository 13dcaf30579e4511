using System;
using System.Collections.Generic;
using System.Linq;
using GKServer;
using UnityEngine;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// The world map's windows in the main scene that the host starts.
    /// </summary>
    public class WorldMapTests : IClassFixture<StartedGame>
    {
        private readonly StartedGame game;

        public WorldMapTests(StartedGame game)
        {
            this.game = game;
        }

        /// <summary>
        /// The map shown through the chrome's switch and its search window gone to (x, y) with the reply's
        /// objects there.
        /// </summary>
        private Map GoTo(int x, int y, params ApiSceneObj[] objs)
        {
            game.Answer(NetAPI.SendAPI.GETMAP, body => new ReceiveMapVO { scene_objs = objs.ToList() });
            // A tapped cell's menu offers a bookmark after the player's bookmarks come: none.
            game.Answer(NetAPI.SendAPI.GET_BOOKMARK_LIST, body => new ReceiveBookmarkListVO { bookmark_list = new List<ApiReceiveBookMarkVO>() });
            if (MainGame.state != SceneState.MAP) MainGame.Instance.chrome.sceneSwitch.btnCity.gameObject.SendMessage("OnClick");
            Map map = MainGame.Instance.map;
            game.Pump(() => map.gameObject.activeInHierarchy);
            MainGame.Instance.chrome.transform.Find("bottom/bookmark/btnSearch").gameObject.SendMessage("OnClick");
            SearchMap search = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.SEARCH_MAP_DIALOG).content.GetComponentInChildren<SearchMap>();
            search.txtX.value = x.ToString();
            search.txtY.value = y.ToString();
            search.transform.Find("btnGoto").gameObject.SendMessage("OnClick");
            game.Pump(() => objs.All(o => map.hexLayer.FindCell(o.x, o.y) != null && map.hexLayer.FindCell(o.x, o.y).VO.obj_type == o.obj_type));
            Assert.Null(GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.SEARCH_MAP_DIALOG));
            return map;
        }

        /// <summary>A tap on the cell as the map's gesture hands it on: the screen point under it.</summary>
        private MenuList Tap(Map map, int x, int y)
        {
            HexCell cell = map.hexLayer.FindCell(x, y);
            map.hexLayer.Hit(map.mapCamera.GetComponent<Camera>().WorldToScreenPoint(cell.transform.position));
            MenuList menu = map.mapUI.circleMenu;
            game.Pump(() => menu.Visible && menu.GetComponentsInChildren<MenuListItem>().Length > 0);
            return menu;
        }

        [Fact]
        public void TappedTilesOpenTheirMenusAndWindows()
        {
            // Around the middle of the map, which is always in view.
            Map map = GoTo(400, 400,
                new ApiSceneObj { obj_type = (int)MapTypeConstants.FOOD, obj_id = 11, x = 402, y = 401, level = 1 },
                new ApiSceneObj { obj_type = (int)MapTypeConstants.CITY, obj_id = 12, x = 401, y = 401, level = 3, player_id = 99, player_name = "neighbour" },
                new ApiSceneObj { obj_type = (int)MapTypeConstants.MONSTER, obj_id = 13, obj_typeid = 1, x = 403, y = 402, level = 1 });
            // A resource: its details, and the troops to gather it.
            MenuList menu = Tap(map, 402, 401);
            Assert.Equal(CoordUtils.FormatCoord2D(402, 401), menu.titleList[0].text);
            menu.GetMenuItemByIcoName("ico_tile_details").SendMessage("OnClick");
            Assert.False(string.IsNullOrEmpty(Open<FTEMapAlert>(WindowID.FTE_MAP_ALERT_DIALOG).titleLabel.text));
            Close(WindowID.FTE_MAP_ALERT_DIALOG);
            Tap(map, 402, 401).GetMenuItemByIcoName("ico_occpy").SendMessage("OnClick");
            Open<SELSAVIO.SelectTroopList>(WindowID.SELECT_TROOPS);
            Close(WindowID.SELECT_TROOPS);
            // Another city: scouting it costs its level's food (GDS scoutCost).
            Tap(map, 401, 401).GetMenuItemByIcoName("ico_scout").SendMessage("OnClick");
            Assert.Equal("300", Open<ScoutView>(WindowID.SCOUT_VIEW_DIALOG).lblCostNum.text);
            Close(WindowID.SCOUT_VIEW_DIALOG);
            // A monster: its attack window names it.
            Tap(map, 403, 402).GetMenuItemByIcoName("ico_attack").SendMessage("OnClick");
            Assert.Equal("@@monster.name.goblin", Open<AttackMonsterView>(WindowID.ATTACKMONSTERVIEW_DIALOG).monsterNameLabel.text);
            Close(WindowID.ATTACKMONSTERVIEW_DIALOG);
        }

        [Fact]
        public void BookmarkWindowSavesTheCellUnderItsName()
        {
            game.Answer(NetAPI.SendAPI.SAVE_BOOKMARK_INFO, body => new ReceiveBookmarkVO { bookmark_info = new ApiReceiveBookMarkVO {
                id = 7, world_id = body.GetProperty("world_id").GetInt32(), x = body.GetProperty("x").GetInt32(), y = body.GetProperty("y").GetInt32(),
                name = body.GetProperty("name").GetString(), type = body.GetProperty("type").GetInt32() } });
            // As the map menu's bookmark button opens it for a cell that has none.
            GKFrameManager.Instance.Show("add_book_mark_dialog", "add_bookmark", new GKView.BookMarkVO(0, 1, 12, 34, "camp", BookMarkType.FAVORITE, true), "popsmallwindow");
            GKWindow window = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.ADD_BOOK_MARK_DIALOG);
            AddBookMark content = window.content.GetComponentInChildren<AddBookMark>();
            Assert.Equal("camp", content.txtName.value);

            content.toggles[(int)BookMarkType.ENEMIES].value = true;
            content.OnSelect();
            content.btnOK.gameObject.SendMessage("OnClick");
            game.Pump(() => BookmarkProxy.Instance.BookMarkList.Any(b => b.id == 7));
            GKView.BookMarkVO saved = BookmarkProxy.Instance.GetBookMarkByXY(1, 12, 34);
            Assert.Equal("camp", saved.name);
            Assert.Equal(BookMarkType.ENEMIES, saved.type);
            Assert.Null(GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.ADD_BOOK_MARK_DIALOG));
        }

        private T Open<T>(string id) where T : Component
        {
            GKWindow window = null;
            game.Pump(() => (window = GKFrameManager.Instance.GKFrame.getOpenWindow(id)) != null);
            return window.content.GetComponentInChildren<T>();
        }

        private void Close(string id)
        {
            GKFrameManager.Instance.Hide(id);
            game.Pump(() => GKFrameManager.Instance.GKFrame.getOpenWindow(id) == null);
        }
    }
}
