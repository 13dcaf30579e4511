/*
 * Detail view for one rune set: its runes in a pooled banner grid, its effects as pooled buff
 * labels, and an activate or cancel button depending on whether it is the player's active set.
 * SetData fills all three, while SetActive alone is rerun when player status changes. Active and
 * UnActive hand the set to handlers that the mediator assigns.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using SELSAVIO;
using SELSAVIO.MVC;
using GKClient;
using I18N = SELSAVIO.I18N.I18n;

[RegisterAttribute(typeof(RuneDialogDetailsMediator))]
[RequireComponent(typeof(__RegisterMediator))]
[ContentID("rune_dialog_details")]
public class RuneDialogDetails : BaseRuneDialog 
{
    /// <summary>
    /// Called without a null check, so the mediator must assign them before the buttons are used.
    /// </summary>
    public Action<RuneSet> activeHandler;
    public Action<RuneSet> unActiveHandler;

    public UIGrid runeGrid;
    public RuneItem itemTemplate;

    public UIGrid grid;
    public RuneBuffLabel labelTemplate;

    public UIButton btnActive;
    public UIButton btnUnActive;

    public UILabel lblActive;
    public UILabel lblUnActive;

    RuneSet set;
    bool isActive;
    List<RuneBuffLabel> itemList = new List<RuneBuffLabel>();
    List<RuneItem> runeItemList = new List<RuneItem>();

    public override void Awake()
    {
        base.Awake();
        lblActive.text = I18N.T("common.activerune");
        lblUnActive.text = I18N.T("common.cancel");

        itemTemplate.gameObject.SetActive(false);
    }

    public void SetData(RuneSet set, bool isActive)
    {
        this.set = set;
        // SetActive runs first because UpdateBanner reads the isActive value it computes.
        SetActive();
        UpdateBanner();
        UpdateGrid();
    }

    void UpdateBanner()
    {
        for (int i = 0; i < runeItemList.Count; i++)
        {
            runeItemList[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < set.runeList.Count; i++)
        {
            RuneItem item = null;

            if (i < runeItemList.Count)
            {
                item = runeItemList[i];
            }
            else
            {
                item = (RuneItem)MonoBehaviour.Instantiate(itemTemplate);
                item.transform.parent = itemTemplate.transform.parent;
                item.transform.Reset();

                runeGrid.AddChild(item.transform);

                runeItemList.Add(item);
            }

            item.gameObject.SetActive(true);

            item.SetData(set.runeList[i], false, isActive);
        }
        runeGrid.Reposition();
    }

    public void SetActive()
    {
        // Active state comes from the player's activeRuneID, not from a passed flag.
        isActive = PlayerProxy.Instance.playerVO.activeRuneID == set.id;

        btnActive.gameObject.SetActive(!isActive);
        btnUnActive.gameObject.SetActive(isActive);

        // Refreshes only pooled items that already exist; UpdateBanner creates any missing ones.
        for (int i = 0; i < runeItemList.Count; i++)
        {
            if (i < set.runeList.Count)
            {
                runeItemList[i].SetData(set.runeList[i], false, isActive);
            }
        }

        // An unavailable set keeps its activate button visible but disabled.
        if (!set.IsAvaliable)
        {
            Utils.disabledButton(btnActive);
        }
        else
        {
            Utils.enabledButton(btnActive);
        }
    }

    void UpdateGrid()
    {
        int i = 0;
        //hide all
        for (i = 0; i < itemList.Count; i++)
        {
            itemList[i].gameObject.SetActive(false);
        }

        i = 0;

        // One label per effect entry, reusing pooled labels in iteration order.
        foreach (var kv in set.effectDic)//use all
        {
            RuneBuffLabel item = null;

            if (i < itemList.Count)
            {
                item = itemList[i];
            }
            else
            {
                item = (RuneBuffLabel)MonoBehaviour.Instantiate(labelTemplate);
                item.transform.parent = labelTemplate.transform.parent;
                item.transform.Reset();

                grid.AddChild(item.transform);
                itemList.Add(item);
            }

            item.gameObject.SetActive(true);

            string name = Utils.getPropertyName(PropertyProxy.Instance.GetProperyEnum(kv.Key));
            // The % suffix is added when getPercent returns 0. Example: an effect of 5 with
            // getPercent 0 reads "+5%", and -3 with any other result reads "-3".
            string percent = PropertyProxy.Instance.getPercent(kv.Key) == 0 ? "%" : string.Empty;
            string value = (kv.Value > 0 ? "+":string.Empty)  + kv.Value + percent;
            item.SetData(name, value);

            i++;
        }

        grid.Reposition();
    }

    public void Active()
    {
        activeHandler(set);
    }

    public void UnActive()
    {
        unActiveHandler(set);
    }
}
