using System.Collections.Generic;
using System.Linq;
using GKServer;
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
    }
}
