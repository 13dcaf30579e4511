/*
 * Rune set list dialog. SetData groups sets by level into rows of a GKListView, with every level
 * starting expanded at height 70, and shows the active set's runes in a pooled grid above the
 * list. When a row's title is toggled, the row reports its new expand state and height, which are
 * stored and trigger a reload. Opening a set passes it to the "rune_dialog_details" content.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using SELSAVIO;
using SELSAVIO.MVC;
using GKClient;
using I18N = SELSAVIO.I18N.I18n;

[RegisterAttribute(typeof(RuneDialogMediator))]
[RequireComponent(typeof(__RegisterMediator))]
[ContentID("rune_dialog_content")]
public class RuneDialog : BaseRuneDialog 
{
    public UIGrid grid;
    public RuneItem runeItemTemplate;
    public UILabel lblActiveRune;

    #region Rune List
    public RuneSetItemList itemTemplate;
    public GKListView listView;

    List<RuneSetItemList> itemList;
    List<RuneItem> activeRuneItemList;

    List<RuneSet> runeSets;

    /// <summary>
    /// Keyed by rune level; list row i maps to level i + 1, so levels must run from 1 with no gaps.
    /// </summary>
    Dictionary<int, List<RuneSet>> runeDic;
    Dictionary<int, bool> statusDic;
    Dictionary<int, int> heightDic;

    int activeID;
    #endregion

    public override void Awake()
    {
        base.Awake();

        // The list view pulls its rows, row count and row heights through these delegates.
        listView.itemForRowAtIndexPath = GetItems;
        listView.numOfRows = GetTotal;
        listView.heightForRowAtIndexPath = GetHeight;

        runeItemTemplate.gameObject.SetActive(false);
    }

    public void SetData(List<RuneSet> sets)
    {
        // Stored first because SetActiveRunInfo searches it.
        runeSets = sets;

        SetActiveRunInfo();

        itemList = new List<RuneSetItemList>();
        runeDic = new Dictionary<int, List<RuneSet>>();
        statusDic = new Dictionary<int, bool>();
        heightDic = new Dictionary<int, int>();

        foreach (RuneSet runeSet in runeSets)
        {
            if (!runeDic.ContainsKey(runeSet.level))
            {
                runeDic[runeSet.level] = new List<RuneSet>();
            }

            runeDic[runeSet.level].Add(runeSet);

            statusDic[runeSet.level] = true;
            // The 70 height stands until a title click reports a new one through ClickTitle.
            heightDic[runeSet.level] = 70;
        }

        listView.ReloadData();
    }

    public void SetActiveRunInfo()
    {
        activeID = PlayerProxy.Instance.playerVO.activeRuneID;

        RuneSet set = runeSets.Find((RuneSet rset) =>
        {
            return rset.id == activeID;
        });

        if (set == null)
        {
            grid.gameObject.SetActive(false);
            lblActiveRune.text = I18N.T("common.none.active.rune");
        }
        else
        {
            grid.gameObject.SetActive(false);

            List<Rune> runes = set.runeList;

            // Pool of RuneItem objects reused between calls: all are hidden, then as many as the
            // set has runes are re-shown or created. Example: 5 pooled items and a 3-rune set
            // leave items 3 and 4 hidden.
            if (activeRuneItemList == null)
            {
                activeRuneItemList = new List<RuneItem>();
            }

            for (int i = 0; i < activeRuneItemList.Count; i++)
            {
                activeRuneItemList[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < runes.Count; i++)
            {
                RuneItem item = null;

                if (i < activeRuneItemList.Count)
                {
                    item = activeRuneItemList[i];
                }
                else
                {
                    item = (RuneItem)MonoBehaviour.Instantiate(runeItemTemplate);
                    item.transform.parent = runeItemTemplate.transform.parent;
                    item.transform.Reset();

                    grid.AddChild(item.transform);
                    activeRuneItemList.Add(item);
                }

                item.gameObject.SetActive(true);
            
                item.SetData(runes[i], false, false);
            }

            grid.gameObject.SetActive(true);
            grid.Reposition();

            lblActiveRune.text = I18N.T("common.actived") + ": " + set.name;
        }
    }

    #region list seg rline headers
    IListItem GetItems(GKListView listView, int index)
    {
        // Reuses a recycled row when the list has one; only new rows get the title handler, so
        // each row subscribes once.
        RuneSetItemList item = listView.DequeueReusableItem(RuneSetItemList.TypeName) as RuneSetItemList;

        if (item == null)
        {
            item = listView.CreateNewItem(itemTemplate) as RuneSetItemList;
            item.ClickTitleHandler += ClickTitle;
        }

		// Row 0 gets the tutorial marker; the null check stops a second one being added to a
		// reused row.
		if(index == 0)
		{
			TutorialHighlightTargetMarker runeItemListButtonMarker = item.GetComponent<TutorialHighlightTargetMarker>();

            if (runeItemListButtonMarker == null)
			{
				runeItemListButtonMarker = item.gameObject.AddComponent<TutorialHighlightTargetMarker>();	
				runeItemListButtonMarker.ID = "RuneItemListButton";
			}
		}

        item.SetData(runeDic[index + 1],statusDic[index + 1]);

        return item;
    }

    void ClickTitle(int index, int height, bool isExtend)
    {
        statusDic[index + 1] = isExtend;
        heightDic[index + 1] = height;
        listView.ReloadData();
    }
    int GetTotal(GKListView listView)
    {
        // Zero until SetData has built the dictionary.
        return runeDic == null ? 0 : runeDic.Count;
    }
    float GetHeight(GKListView listView, int index)
    {
        return heightDic[index + 1];
    }
    #endregion

    public void showRuneSetItemDetails(RuneSet runeSet)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["set"] = runeSet;
        // "isactive" carries the level's expanded flag from statusDic.
        dic["isactive"] = statusDic[runeSet.level];

        window.ShowContent("rune_dialog_details", dic);
    }

    public void showRuneOp(Rune rune)
    {
    }
}
