/*
 * Shows the dragon travel dialog in one of two states, chosen from the dragon's idle flag each
 * time SetData runs. When the dragon is idle, it lists the items from travelItemIds in a reusable
 * list view and switches its texts when a travel reward is pending. When the dragon is travelling,
 * it starts a one-second timer that writes the remaining time and closes the window at zero.
 * Button clicks go out through the ClickHandler delegate, which the mediator subscribes to.
 * GetFlyPos gives the mediator a start point for the reward effect.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using UnityEngine;

[ContentIDAttribute("dragon_traval_confirm")]
[RegisterAttribute(typeof(DragonTravalConfirmMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class DragonTravalConfirm : GKContent
{
    /// <summary>
    /// Receives the dragon on OnClick; the mediator adds and removes its handler as it registers
    /// and is removed.
    /// </summary>
    public Action<DragonVO> ClickHandler;

    public GameObject travalGroup;
    public UILabel lblDesc;
    public GKListView listView;
    public GameObject empty;
    public AttackMonsterItem itemTemplate;


    public GameObject travalingGroup;
    public UILabel lblTravalDesc;
    public UILabel lblBtn;
    public UILabel lblCenterDesc;

    public UIButton btnGotomap;

    public UIButton btnSet;

    private DragonVO dragon;
    /// <summary>
    /// Rebuilt from the dragon on each UpdateListView, and read by GetItems and GetTotal.
    /// </summary>
    private List<AttackMonsterItemVo> items = new List<AttackMonsterItemVo>();

    public void SetData(DragonVO dragon)
    {
        this.dragon = dragon;
        // SetData can run again on status updates, so any running timer is stopped first;
        // otherwise repeating timers would stack.
        if (IsInvoking("updatetime"))
            CancelInvoke("updatetime");

        if (dragon.IsIdle)
        {
            travalGroup.SetActive(true);
            travalingGroup.SetActive(false);
            lblCenterDesc.text = string.Empty;
            

            // A pending reward turns the dialog into a claim screen with confirm texts; the same
            // status also sets the reward flag in GetItems.
            if (dragon.TravalRewardStatus != DragonTravalRewardStatus.PENDING)
            {
                lblDesc.text = I18n.T("dialogs.dragontraval.desc");
                lblBtn.text = I18n.T("common.dragontraval");
            }
            else
            {
                lblDesc.text = I18n.T("dialogs.dragontraval.finish.desc");
                lblBtn.text = I18n.T("common.confirm");
            }


            listView.itemForRowAtIndexPath = GetItems;
            listView.numOfRows = GetTotal;



            // Captures the list's clip region and position only on the first idle call, while the
            // stored region is still zero.
            if (clipRegion == Vector4.zero)
            {
                clipRegion = listView.dragPanel.panel.baseClipRegion;
                clipPosition = listView.transform.localPosition;
            }

            UpdateListView();
        }
        else
        {
            travalGroup.SetActive(false);
            travalingGroup.SetActive(true);
            lblTravalDesc.text = I18n.T("dialogs.dragontraval.travaling");
            lblDesc.text = string.Empty;
            lblBtn.text = I18n.T("common.finishdragontraval");

            // Runs at once and then every second until updatetime finds no time left.
            InvokeRepeating("updatetime", 0, 1);
            btnGotomap.normalSprite = "ico_dragoneye_" + this.dragon.DragonType;
            // Sends the notification after a 0.1 second delay rather than during SetData.
            Invoke("SendAlreadyEye", 0.1f);
        }
    }

    private void SendAlreadyEye()
    {
        Facade.Instance.SendNotification(new DefaultNotication("ALREADY_DRAGON_EYE"));
    }

    private void UpdateListView()
    {
        items.Clear();

        // With no items, the default travel description replaces whatever SetData wrote, even when
        // a reward is pending.
        if (dragon.travelItemIds.Count == 0)
        {
            empty.gameObject.SetActive(true);
            lblDesc.text = I18n.T("dialogs.dragontraval.desc");

            // For the Arabic version, the label's own rtlConvert is turned off and the text goes
            // through GKRTL.Convert instead.
            if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
            {
                lblCenterDesc.rtlConvert = false;
                lblCenterDesc.text = "[242217]" + GKRTL.Convert(I18n.T("dialogs.dragontraval.noitems.desc"));
            } else {
                lblCenterDesc.text = "[242217]" + I18n.T("dialogs.dragontraval.noitems.desc");
            }
            listView.gameObject.SetActive(false);
        }
        else
        {
            empty.gameObject.SetActive(false);
            listView.gameObject.SetActive(true);
            // Each entry is a pair of item id at index 0 and count at index 1, turned into a
            // reward row of item type.
            foreach (var vo in dragon.travelItemIds)
            {
                var realItem = ItemProxy.Instance.getGdsItemVO(vo[0]);
                var item = new AttackMonsterItemVo();
                item.item = realItem;
                item.ico = realItem.getIcoPath();

                item.count = vo[1];
                item.type = RewardTypeConstants.ITEM;
                items.Add(item);
            }

            listView.ReloadData();
        }
    }

    void updatetime()
    {
        // Under the Arabic-version flag, the time comes before the caption and each part is
        // converted separately.
        if (dragon.travalTime > 0)
        {
            if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION) {
                lblCenterDesc.rtlConvert = false;
                lblCenterDesc.text = "[00519c]" + GKRTL.Convert(Formatter.FormatTime(dragon.travalTime, false)) + " [242217]" + GKRTL.Convert(I18n.T("dialogs.dragontraval.travaling.time"));
            } else {
                lblCenterDesc.text = "[242217]" + I18n.T("dialogs.dragontraval.travaling.time") + " [00519c]" + Formatter.FormatTime(dragon.travalTime, false);
            }
        }
        else
        {
            // At zero, the timer stops and the window closes itself.
            CancelInvoke("updatetime");
            window.CloseWindow();
        }
    }

    public void OnClick()
    {
        if (ClickHandler != null)
        {
            ClickHandler(dragon);
        }
    }

    public void GotoMap()
    {
        // Both dialogs are hidden first; the scene switches to the map only when the player is in
        // the city.
        GKFrameManager.Instance.Hide("dragon_traval_dialog");
        GKFrameManager.Instance.Hide("dragon_dialog");
        if (SceneProxy.Instance.inCity())
        {
            SceneProxy.Instance.ChangeScene(SceneState.MAP,true);
        }
    }

    #region listview

    /// <summary>
    /// Reuses a dequeued row when one exists, otherwise builds one from itemTemplate; the last
    /// initData flag is true only for an idle dragon with a pending reward.
    /// </summary>
    private IListItem GetItems(GKListView listView, int index)
    {
        var itemObj = listView.DequeueReusableItem(AttackMonsterItem.TypeName) as AttackMonsterItem;
        if (itemObj == null)
        {
            itemObj = listView.CreateNewItem(itemTemplate) as AttackMonsterItem;
        }
        if (dragon.IsIdle && dragon.TravalRewardStatus == DragonTravalRewardStatus.PENDING)
        {
            itemObj.initData(items[index], true, true);
        }
        else
        {
            itemObj.initData(items[index], true, false);
        }

        return itemObj;
    }

    private int GetTotal(GKListView listView)
    {
        return items.Count;
    }

    #endregion

    #region reward effect layout

    Vector4 clipRegion = Vector4.zero;
    Vector4 clipPosition = Vector4.zero;

    /// <summary>
    /// World position of the list, used by the mediator as the start point of the reward-fly
    /// effect.
    /// </summary>
    public Vector3 GetFlyPos()
    {
        return listView.transform.position;
    }

    #endregion
}
