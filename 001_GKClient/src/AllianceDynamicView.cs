/*
 * Shows a paged list of alliance chat messages. A trailing "more" row appears while the server
 * total exceeds the loaded count. Clicking that row sends "DynLoadMore" up the hierarchy with the
 * next page number.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AllianceDynamicView : MonoBehaviour
{

    public GKListView listView;
    public AllianceDynamicViewItem dynamicItemPrefab;
    public ListViewItemMore itemMoreTemplate;

    public List<GKView.ChatVO> msgList = new List<GKView.ChatVO>();
    public int totalMsg = 0;

    const int Limit = 10;

    void Awake() {
        listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;
        listView.numOfRows = GetTotalNum;
    }

    /// <summary>
    /// Ignored while the object is inactive, so both the list and the total keep their old values.
    /// </summary>
    public void Show(List<GKView.ChatVO> list, int total) {
        if(gameObject.activeSelf) {
            msgList = list;
            totalMsg = total;
            listView.ReloadData();
        }
    }

    IListItem ItemForRowAtIndexPath(GKListView listView, int index) {

        if(index < msgList.Count) {
            var item = listView.DequeueReusableItem(AllianceDynamicViewItem.TypeName);
            if(null == item) {
                item = listView.CreateNewItem(dynamicItemPrefab) as AllianceDynamicViewItem;
            }
            item.Data = msgList[index];
            return item;
        } else {
            // The template is switched on only around dequeue and creation, then switched off
            // again, so it never shows as a row itself.
            itemMoreTemplate.gameObject.SetActive(true);
            var item = listView.DequeueReusableItem(ListViewItemMore.TypeName) as ListViewItemMore;

            if(null == item) {
                item = listView.CreateNewItem(itemMoreTemplate) as ListViewItemMore;
                // Attached only when a new item is created, so a reused item never gets the
                // handler twice.
                item.clickItemHandler += OnClickLoadMoreHandler;

            }
            item.state = ListViewItemMore.State.Normal;
            itemMoreTemplate.gameObject.SetActive(false);
            return item;
        }
    }

    void OnClickLoadMoreHandler(object sender, ViewListItem.ItemEventArgs e) {
        // Does nothing once every message is loaded.
        if(msgList.Count >= totalMsg) {
            return;
        }
        SendMessageUpwards("DynLoadMore", new object[] { 5, GetPage(), ((ListViewItemMore)sender).gameObject });
    }

    /// <summary>
    /// For example, a total of 35 with 10 loaded gives ceil(25 / 10) = 3.
    /// </summary>
    public int GetPage() {
        return Mathf.CeilToInt((float)(totalMsg - msgList.Count) / Limit);
    }

    /// <summary>
    /// With a total of 35 and 10 loaded, this returns 11: ten messages plus the "more" row. If the
    /// total is at most the loaded count, only the messages are counted, and an empty list gives 0.
    /// </summary>
    int GetTotalNum(GKListView listView) {
        if(totalMsg <= msgList.Count) {
            return msgList.Count;
        }
        if(totalMsg == 0 || msgList.Count == 0) {
            return 0;
        }

        return msgList.Count + 1;

    }
}
