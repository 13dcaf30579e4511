/*
 * A dialog content that lists helper entries. UpdateData stores the list, fills the busy/total
 * ratio and the slider, and reloads the list view, which then pulls its rows through GetItem and
 * GetTotal. Goto forwards a chosen entry to GotoHandler, which HelperViewMediator subscribes to.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

using GKClient;

namespace GKView
{
    [ContentID("help_content")]
    [Register(typeof(HelperViewMediator))]
    [RequireComponent(typeof(__RegisterMediator))]
    public class HelperView : GKContent
    {
        public Action<HelperVO> GotoHandler;

        public UISlider buffPercent;
        public UILabel helperRatio;
        public UILabel helperDesc;
        public GKListView listView;
        public HelperViewItem helperItemPrefab;

        List<HelperVO> helpList;

        void Awake()
        {
            // GetItem and GetTotal read helpList, so UpdateData must supply the list before the
            // list view loads.
            listView.itemForRowAtIndexPath = GetItem;
            listView.numOfRows = GetTotal;
            helperDesc.text = I18n.T("dialog.helper.desc");
        }

        public void RefreshUI()
        {
            int busy = 0;
            int all = 0;
            foreach (var vo in helpList)
            {
                busy += vo.busyCount;
                all += vo.totalCount;
            }

            helperRatio.text = string.Format("{0}/{1}", busy, all);
            // Sums over all entries. For example, busy 3 and total 5 give "3/5" and a slider value
            // of 0.6.
            buffPercent.value = (float)busy / all;
        }

        public void UpdateData(List<HelperVO> list)
        {
            helpList = list;
            RefreshUI();
            listView.ReloadData();
        }

        /// <summary>
        /// Receives the "Goto" message that HelperViewItem.ClickGoto sends up the hierarchy.
        /// </summary>
        public void Goto(HelperVO vo)
        {
            if (GotoHandler != null)
            {
                GotoHandler(vo);
            }
        }

        IListItem GetItem(GKListView listView, int index)
        {
            // Reuses a pooled row with the same type name and only creates a new one from the
            // prefab when none is free.
            var item = listView.DequeueReusableItem(HelperViewItem.TypeName) as HelperViewItem;
            if (item == null)
            {
                item = listView.CreateNewItem(helperItemPrefab) as HelperViewItem;
            }

            item.SetData(helpList[index]);

            return item;
        }

        int GetTotal(GKListView listView)
        {
            return helpList.Count;
        }
    }
}
