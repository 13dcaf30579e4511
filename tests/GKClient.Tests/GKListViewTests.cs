/*
 * Builds a bare scroll view holding a GKListView fed by a counting data source, then checks which
 * rows are laid out and how often new ones are made. The source first asks the list for a reusable
 * row and creates one from its template only when none is free, so its created counter shows
 * reuse. Rows are 100 units tall and the clip is 300 units, so three rows fill it. Scrolling is
 * done with MoveRelative plus an engine frame, and focusing is timed through onMoveFinished.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// GKListView as the list views use it: rows asked from the data source, laid out only inside
    /// the scroll view's clipping, rows scrolled out reused through DequeueReusableItem, and Focus.
    /// </summary>
    public class GKListViewTests
    {
        public class Row : ViewListItem
        {
            public const string TypeName = "Row";

            public override string Type
            {
                get { return TypeName; }
            }
        }

        private class Source
        {
            /// <summary>
            /// How many rows numOfRows reports. It can be changed before ReloadData.
            /// </summary>
            public int rows = 10;
            /// <summary>
            /// Counts rows built from the template. Reused rows do not add to it.
            /// </summary>
            public int created;
            public Row template;

            public IListItem GetItem(GKListView listView, int index)
            {
                Row row = listView.DequeueReusableItem(Row.TypeName) as Row;
                if (row == null)
                {
                    row = listView.CreateNewItem(template) as Row;
                    created++;
                }
                // Reused rows keep their old Data, so it is always reset to the row's index.
                row.Data = index;
                return row;
            }
        }

        // A vertical scroll view clipping 300 units from its top at y 0, holding a list of 100-unit
        // rows.
        private static GKListView MakeList(Source source, out UIScrollView scrollView)
        {
            GameObject root = new GameObject("scroll");
            UIPanel panel = root.AddComponent<UIPanel>();
            // The clip is centered at y -150 with height 300, so it spans y 0 down to y -300.
            panel.baseClipRegion = new Vector4(0, -150, 400, 300);
            scrollView = root.AddComponent<UIScrollView>();
            scrollView.movement = UIScrollView.Movement.Vertical;

            GameObject go = new GameObject("list");
            go.transform.parent = root.transform;
            GKListView list = go.AddComponent<GKListView>();
            list.numOfRows = lv => source.rows;
            list.heightForRowAtIndexPath = (lv, i) => 100f;
            list.itemForRowAtIndexPath = source.GetItem;

            source.template = new GameObject("row").AddComponent<Row>();
            return list;
        }

        [Fact]
        public void LaysOutTheClippedRowsAndReusesThoseScrolledOut()
        {
            Source source = new Source();
            UIScrollView scrollView;
            GKListView list = MakeList(source, out scrollView);

            list.ReloadData();
            List<IListItem> shown = list.VisibleItems;
            // Rows 0, 1 and 2 sit at y 0, -100 and -200 and fill the 300 units. A fourth row would
            // start at -300, the clip's edge, so only three are made.
            Assert.Equal(new[] { 0, 1, 2 }, shown.Select(i => i.ItemIndex));
            Assert.Equal(new[] { 0f, -100f, -200f }, shown.Select(i => ((Component)i).transform.localPosition.y));
            Assert.Equal(3, source.created);

            // Moving up 250 shows y 250 to 550 of the list, which covers rows 2 to 5. Rows 0 and 1
            // leave and are reused for two of the three new rows, so only one more is created,
            // making four.
            scrollView.MoveRelative(new Vector3(0, 250, 0));
            EngineLoop.RunFrame();
            shown = list.VisibleItems;
            Assert.Equal(new[] { 2, 3, 4, 5 }, shown.Select(i => i.ItemIndex));
            Assert.Equal(new object[] { 2, 3, 4, 5 }, shown.Select(i => i.Data));
            Assert.Equal(4, source.created);

            // With one row, ReloadData back at the top lays out only row 0, hides the other pooled
            // rows and creates none.
            source.rows = 1;
            scrollView.MoveRelative(new Vector3(0, -250, 0));
            list.ReloadData();
            Assert.Equal(new[] { 0 }, list.VisibleItems.Select(i => i.ItemIndex));
            Assert.Equal(1, list.transform.GetComponentsInChildren<Row>(true).Count(r => r.Visible));
            Assert.Equal(4, source.created);
        }

        [Fact]
        public void FocusBringsTheRowToTheFocusPointAndTellsWhenThere()
        {
            Source source = new Source();
            UIScrollView scrollView;
            GKListView list = MakeList(source, out scrollView);
            list.focusOffset = 50;
            int finished = 0;
            list.onMoveFinished = () => finished++;
            list.ReloadData();

            // The focus animates over frames. The loop stops after 60 frames at most, or as soon
            // as onMoveFinished fires.
            list.Focus(6, 0.5f);
            for (int i = 0; i < 60 && finished == 0; i++)
            {
                EngineLoop.RunFrame();
            }

            Assert.Equal(1, finished);
            Assert.Equal(6, list.FocusedItemIndex);
            Assert.Equal(new[] { 6, 7, 8 }, list.VisibleItems.Select(i => i.ItemIndex));

            // The last rows cannot come to the focus point: the list stops at its end.
            list.Focus(9, 0, true);
            Assert.Equal(2, finished);
            Assert.Equal(new[] { 7, 8, 9 }, list.VisibleItems.Select(i => i.ItemIndex));
        }
    }
}
