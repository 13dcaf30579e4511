/*
 * Shows the player's backpack as a grid, with a detail panel for the selected item and controls
 * for how many to use. initData and resetListView build the row data with getItems, which filters
 * and sorts by id, and then choose the selected item. ItemForRowAtIndexPath fills rows on demand
 * and records which items have been shown. clickItemUse sends a gift, opens the rename window,
 * opens a choice dialog, or uses the item through ItemProxy. The count controls keep useCount
 * between 1 and totalCount and keep the slider, the input and the label in step.
 */
using System;
using System.Collections.Generic;
using GKClient;
using Object = UnityEngine.Object;
using Math = System.Math;
using SELSAVIO.I18N;
using SELSAVIO.APP_VERSION;
using SELSAVIO.MVC;
using UnityEngine;

[SELSAVIO.MVC.Register(typeof(PlayerItemListMediator))]
[ContentID("player_item")]
[RequireComponent(typeof(__RegisterMediator))]
public class PlayerItemListView : GridItemListView
{
    public UILabel label_name;
    public UILabel label_useCount;//可使用数量
    public UISlider slider_use;
    public UILabel label_desc;
    public UILabel label_use;
    public UITexture texture_ico;
    public UIButton btn_use;
    public UIInput countInput;
    public UILabel label_type_desc;

    private int useCount;//本次使用数量
    private int totalCount = 0;//总共可使用数量
    /// <summary>
    /// Maps each item id that has appeared in a built row to its count at that moment.
    /// removeNewItemsFlag compares this count with the current one.
    /// </summary>
    private Dictionary<int, int> sawItems;
    /// <summary>
    /// Null in plain mode. initData sets it, and resetListView reuses it so that rebuilds keep the
    /// same filters and mode.
    /// </summary>
    private PlayerItemData playerItemData;

    public new void Awake()
    {
        base.Awake();
        listView.dragPanel.GetComponent<UIPanel>().clipSoftness = new Vector2(0, 8);
        // Rows are built lazily by ItemForRowAtIndexPath whenever the list view asks for one.
        listView.itemForRowAtIndexPath = new GKListView.GetItem(ItemForRowAtIndexPath);
        label_use.text = I18n.T("common.use");
        sawItems = new Dictionary<int, int>();
    }

    public void initData(Dictionary<int, ItemVO> playerItemList, PlayerItemData playerItemData = null)
    {
        this.playerItemData = playerItemData;
        List<GKClientVO> items = getItems(playerItemList, playerItemData);
        initData(items);
        // datas holds one list of items per grid row, filled by the base initData. The first item
        // of the first row becomes the selected item.
        if (datas.Count > 0)
        {
            ItemVO iv = (ItemVO)datas[0][0];
            setItemDesc(iv);
            setSelcet(iv.id, true);
            showDesc();
        }
        else
        {
            hideDesc();
        }
        // Clears the new flag for the items recorded in sawItems so far, then empties the record.
        removeNewItemsFlag();
        setLocalPosition();
        setPlayerItemData();
    }

    private void setItemDesc(ItemVO iv)
    {
        if (iv == null)
        {
            return;
        }
        // Every new selection starts the use count at 1, out of the item's full count.
        useCount = 1;
        totalCount = iv.count;
        currItem = iv.id;
        label_name.text = iv.name;


        ItemProxy.Instance.loadItemIconTexture2D(iv.getIcoPath(), receive =>
        {
            if (texture_ico != null)
            {
                texture_ico.mainTexture = receive;
            }
        }, null);
        if (AppVersion.IS_ARABIC_VERSION)
        {
            texture_ico.transform.localScale = new Vector3(-1, 1, 1);

        }
        label_desc.text = ItemProxy.Instance.getItemDesc(iv.id);
        if (AppVersion.IS_ARABIC_VERSION)
        {
            label_useCount.text = string.Format("{0}/", totalCount.FormatWithComma());
        }
        else
        {
            label_useCount.text = string.Format("/{0}", totalCount.FormatWithComma());
        }

        // The count controls appear in plain mode when ItemProxy says the item can be used from
        // this list, or in any mode when isMultiUse is set; otherwise they are hidden. Because &&
        // binds tighter than ||, each side is a complete condition.
        if (playerItemData == null && ItemProxy.Instance.isShowUseInPlayerItem(iv) ||
            playerItemData != null && playerItemData.isMultiUse)
        {
            showCount(iv);
        }
        else
        {
            hideCount(iv);
        }
    }


    public IListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        ListGridItem item = initListViewCell(listView, index);
        item.addItemIntoGrid(datas[index]);
        // Building a row marks its items as seen, which lets removeNewItemsFlag clear their new
        // flag later.
        saveSawItems(index);
        return item;
    }

    public void clickItem(string id)
    {
        int item_id = Convert.ToInt32(id);
        // Clicking the item that is already selected is ignored. Otherwise the old highlight is
        // cleared before the detail panel switches.
        if (item_id == currItem)
        {
            return;
        }
        if (currItem != -1)
        {
            setSelcet(currItem, false);
        }

        base.clickItem(id);
        setItemDesc(ItemProxy.Instance.getPlayerItemVO(item_id));
        setSelcet(currItem, true);
    }

    public void clickItemUse()
    {
        // currItem is -1 when the list is empty.
        if (currItem == -1 || useCount < 1)
        {
            return;
        }

        // In gift mode the button is disabled and the window closes right after the request is
        // sent. The callback only shows a toast with the gift item's name and icon.
        if (isSendGift())
        {
            Utils.disabledButton(btn_use);
            // obj holds the receiver's id at index 0 and name at index 1, both as strings.
            string[] playerIds = (string[])playerItemData.obj;
            int gid = Convert.ToInt32(playerIds[0]);
            NetProxy.Instance.OnSendGift(gid, (int)currItem, useCount, () =>
			{
                ItemVO iv = ItemProxy.Instance.getGdsItemVO(ItemProxy.ID_SENDGIFT);
                string name = iv.name;
                string ico = iv.getIcoPath();
                string desc = string.Format(I18n.T("toaster.item.apply.successfully"), name,1);
                ToasterProxy.Instance.ShowToaster(desc, ico, 0);
            });
            GKFrameManager.Instance.Hide(window.id);
        }
        else if (currItem == ItemProxy.ID_CHANGE_NAME || currItem == ItemProxy.ID_CHANGE_DRAGON_NAME)
        {
            GetAndUseItemData data = new GetAndUseItemData(new int[] { (int)currItem }, null, string.Empty);
            QuickWindow.instance.Show("player_changename_content", data);
        }
        else
        {
            Utils.disabledButton(btn_use);
            ItemVO itemVO = ItemProxy.Instance.getPlayerItemVO((int)currItem);
            // On both remaining paths the button is disabled first and the callbacks re-enable it.
            // The this != null check covers the case where the Unity object was destroyed before a
            // callback runs.
            if (itemVO.IsChooseBox)
            {
                GKView.ChooseItemVO data = new GKView.ChooseItemVO(itemVO, useCount, () =>
                {
                    if (this != null && btn_use != null)
                    {
                        Utils.enabledButton(btn_use);
                    }
                });
                GKFrameManager.Instance.Show("choose_item_dialog", "choose_item_content", data, "transformwindow");
            }
            else
            {
                Action hideAction = () =>
                {
                    if (this != null && btn_use != null)
                    {
                        Utils.enabledButton(btn_use);
                    }
                };

                Action cancelAction = () =>
                {
                    if (this != null && btn_use != null)
                    {
                        Utils.enabledButton(btn_use);
                    }
                };

                ItemProxy.Instance.useItem((int)currItem, useCount, null, true, hideAction, cancelAction);
            }
        }
    }

    public void onSliderChange()
    {
        // Converts the slider's 0..1 position into a count. Convert.ToInt32 rounds to the nearest
        // integer, so 0.26 of 10 gives 3. A result of 0 is raised to 1, and the slider is moved
        // back to 1/totalCount.
        useCount = Convert.ToInt32(slider_use.value * totalCount);
        if (useCount < 1)
        {
            useCount = 1;
            slider_use.value = ((float)useCount) / totalCount;
        }
        countInput.value = useCount.FormatWithComma();
        if (AppVersion.IS_ARABIC_VERSION)
        {
            label_useCount.text = string.Format("{0}/", totalCount.FormatWithComma());
        }
        else
        {
            label_useCount.text = string.Format("/{0}", totalCount.FormatWithComma());
        }
    }

    public void onInputReturn()
    {
        if (countInput.value == null || countInput.value.Length == 0)
        {
            return;
        }
        // Commas are stripped before parsing, so "1,200" gives 1200. The value is then clamped to
        // 1..totalCount; for example, 50 with a totalCount of 30 becomes 30.
        useCount = Convert.ToInt32(countInput.value.Replace(",", ""));
        if (useCount > totalCount)
        {
            useCount = totalCount;
        }
        else if (useCount < 1)
        {
            useCount = 1;
        }
        // Uses float division, so 3 of 12 puts the slider at 0.25.
        slider_use.value = ((float)useCount) / totalCount;
        countInput.value = useCount.FormatWithComma();
    }

    public void onClickSubCount()
    {
        // Decrements, then clamps at 1 so the count never reaches 0.
        useCount--;
        if (useCount < 1)
        {
            useCount = 1;
        }
        countInput.value = useCount.FormatWithComma();
        slider_use.value = ((float)useCount) / totalCount;
    }

    public void onClickAddCount()
    {
        // Increments, then clamps at the item's total count.
        useCount++;
        if (useCount > totalCount)
        {
            useCount = totalCount;
        }
        countInput.value = useCount.FormatWithComma();
        slider_use.value = ((float)useCount) / totalCount;
    }

    private void showCount(ItemVO iv)
    {
        // In gift mode the button's visibility is left unchanged here.
        if (!isSendGift())
        {
            btn_use.gameObject.SetActive(true);
        }
        // A multipleUse of 1 shows the slider, the input and the count label. Any other value
        // hides them, so only the use button remains.
        if (iv.multipleUse == 1)
        {
            slider_use.gameObject.SetActive(true);
            slider_use.value = ((float)useCount) / totalCount;
            countInput.gameObject.SetActive(true);
            countInput.value = useCount.FormatWithComma();

            label_useCount.gameObject.SetActive(true);
            if (AppVersion.IS_ARABIC_VERSION)
            {
                label_useCount.text = string.Format("{0}/", totalCount.FormatWithComma());
            }
            else
            {
                label_useCount.text = string.Format("/{0}", totalCount.FormatWithComma());
            }
        }
        else
        {
            slider_use.gameObject.SetActive(false);
            countInput.gameObject.SetActive(false);
            label_useCount.gameObject.SetActive(false);
        }
    }

    private void hideCount(ItemVO iv)
    {
        if (!isSendGift())
        {
            btn_use.gameObject.SetActive(false);
        }
        slider_use.gameObject.SetActive(false);
        countInput.gameObject.SetActive(false);
        label_useCount.gameObject.SetActive(false);
    }

    public void showDesc()
    {
        label_name.transform.parent.gameObject.SetActive(true);
    }

    public void hideDesc()
    {
        label_name.transform.parent.gameObject.SetActive(false);
    }

    public void setChangeItem()
    {
        // Reloading rebuilds the visible rows, so the highlight is applied again. The detail panel
        // is refreshed only if a visible cell holds the selected item.
        listView.ReloadData();
        if (setSelcet(currItem, true))
        {
            setItemDesc(ItemProxy.Instance.getPlayerItemVO((int)currItem));
        }
    }

    public void resetListView(Dictionary<int, ItemVO> playerItemList)
    {
        List<GKClientVO> list = getItems(playerItemList, playerItemData);
        formatDatas(list);
        setEmptyWarning();
        listView.ReloadData();
        // Keeps the current selection if ItemProxy still has that item; otherwise the first item
        // of the first row is selected and shown.
        if (datas.Count > 0)
        {
            ItemVO iv = ItemProxy.Instance.getPlayerItemVO((int)currItem);
            if (iv == null)
            {
                iv = (ItemVO)datas[0][0];
                setItemDesc(iv);
                setSelcet(iv.id, true);
                showDesc();
            }
        }
        else
        {
            // -1 marks that nothing is selected, which clickItemUse checks.
            currItem = -1;
            hideDesc();
        }
        setLocalPosition();
        setPlayerItemData();
    }


    private void setLocalPosition()
    {
        // For any window other than "itemnavigationdialog", the child named "GameObject" is moved
        // to y = 0.
        if (window.id != "itemnavigationdialog")
        {
            Transform child = transform.Find("GameObject");
            if (child != null)
            {
                Vector3 position = child.localPosition;
                position.y = 0;
                child.localPosition = position;
            }
        }
    }

    private void setPlayerItemData()
    {
        // Only in gift mode: the button reads "send" and the description names the receiver from
        // obj index 1.
        if (playerItemData != null && isSendGift())
        {
            label_use.text = I18n.T("common.send");

            Dictionary<string, object> nameArgs = new Dictionary<string, object>();
            string[] playerInfo = (string[])playerItemData.obj;
            nameArgs["playername"] = playerInfo[1];
            label_type_desc.text = I18n.T("tip.gift.send", nameArgs);
        }
    }

    /// <summary>
    /// Searches only the cells of the currently visible rows, stopping at the first match. Returns
    /// false when no visible row holds a cell for that id.
    /// </summary>
    public bool setSelcet(long itemID, bool isSelcet)
    {
        bool result = false;
        List<IListItem> items = listView.VisibleItems;
        foreach (PlayerListGridItem item in items)
        {
            PlayerItem playerItem = item.getItem((int)itemID);
            if (playerItem != null)
            {
                playerItem.setSelect(isSelcet);
                result = true;
                break;
            }
        }
        return result;
    }

    public void OnDestroy()
    {
        // Flags for items recorded during this view's life are cleared when the view goes away.
        clearData();
        removeNewItemsFlag();
    }

    private void saveSawItems(int index)
    {
        List<GKClientVO> list = datas[index];
        foreach (GKClientVO clientVO in list)
        {
            ItemVO item = (ItemVO)clientVO;
            if (sawItems.ContainsKey(item.id))
            {
                sawItems[item.id] = item.count;
            }
            else
            {
                sawItems.Add(item.id, item.count);
            }
        }
    }

    public void removeNewItemsFlag()
    {
        if (ItemProxy.Instance == null)
        {
            return;
        }
        // An id that is no longer in the backpack has its stored preference removed. An item still
        // present loses its new flag only if its count has not grown since it was seen: seen at 5
        // and now 5 or 3 clears it, now 7 keeps it.
        foreach (KeyValuePair<int, int> pair in sawItems)
        {
            ItemVO item = ItemProxy.Instance.getPlayerItemVO(pair.Key);
            if (item == null)
            {
                ItemProxy.Instance.removeItemPlayerPrefs(pair.Key);
            }
            else
            {
                if (item.count <= pair.Value)
                {
                    ItemProxy.Instance.removePlayerItemNewFlag(item);
                }
            }
        }
        // The record is emptied, and a notification is sent so the indicator for new items is
        // refreshed.
        sawItems.Clear();
        //更新红点
        SELSAVIO.MVC.Facade.Instance.SendNotification(new ItemNotication("player_item_new_point_change", null));
    }

    /// <summary>
    /// Searches every row in order and returns null when the id is not in the list.
    /// </summary>
    public ItemVO getItem(int id)
    {
        foreach (List<GKClientVO> list in datas)
        {
            foreach (GKClientVO gkc in list)
            {
                ItemVO item = (ItemVO)gkc;
                if (item.id == id)
                {
                    return item;
                }
            }
        }
        return null;
    }

    private List<GKClientVO> getItems(Dictionary<int, ItemVO> playerItemList, PlayerItemData playerItemData)
    {
        List<GKClientVO> items = new List<GKClientVO>(playerItemList.Count);
        foreach (ItemVO itemVO in playerItemList.Values)
        {
            if (playerItemData != null)
            {
                if (playerItemData.hideItems != null)
                {
                    // List<int>.Find returns the matching id itself, or 0 when nothing matches. A
                    // nonzero result therefore means the id is in hideItems, and the item is
                    // skipped.
                    int index = playerItemData.hideItems.Find(delegate(int p)
                    {
                        return p == itemVO.id;
                    });
                    if (index != 0)
                    {
                        continue;
                    }
                }

                if (playerItemData.showItems != null)
                {
                    // In the same way, a result of 0 means the id is absent from showItems, so
                    // only listed items are kept.
                    int index = playerItemData.showItems.Find(delegate(int p)
                    {
                        return p == itemVO.id;
                    });
                    if (index == 0)
                    {
                        continue;
                    }
                }
            }
            items.Add(itemVO);
        }

        // Orders the items by ascending id.
        items.Sort((t1, t2) =>
        {
            ItemVO o1 = (ItemVO)t1;
            ItemVO o2 = (ItemVO)t2;
            if (o1.id < o2.id)
            {
                return -1;
            }
            return 1;
        });
        return items;
    }

    private bool isSendGift()
    {
        // SENDGIFT is the enum's only member and the field's default, so a non-null playerItemData
        // normally means gift mode.
        return (playerItemData != null) && playerItemData.type == PlayerItemData.ItemDataType.SENDGIFT;
    }
}
