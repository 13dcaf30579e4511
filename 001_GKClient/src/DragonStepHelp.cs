/*
 * Shows a scrollable table of a dragon's stage and step progression. SetData keeps only the step
 * rows for the dragon's type and builds a header from the effects of one sample row. It then
 * scrolls so the current step is visible and reloads the list. The list then calls
 * ItemForRowAtIndexPath for each row. Each row reuses the itemData buffer and the effectCount and
 * percent values set by SetData, so SetData must run before any row is drawn.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;

[ContentID("dragon_step_help")]
[RegisterAttribute(typeof(DragonStepHelpMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class DragonStepHelp : BaseListView
{
    public DragonStepHelpItem header = null;
    
    private List<DragonStepGDS> stepList = null;
    private DragonVO dragon;
    private int currStep;
    private string[] percent = null;
    private int effectCount;

    /// <summary>
    /// Five-slot buffer holding two label columns and up to three effect columns. It is overwritten
    /// for the header and for every row.
    /// </summary>
    string[] itemData = new string[5];

	public void Awake()
	{
	    base.Awake();
	}

    public void SetData(DragonVO dragon)
    {
        base.initUI();
        this.dragon = dragon;

        stepList = GDSManager.Instance.dragonStepGDS.FindAll(delegate (DragonStepGDS d)
        {
            return d.DRAGON_TYPE == dragon.DragonType;
        });
        currStep = dragon.stage_step;

        itemData[0] = SELSAVIO.I18N.I18n.T("common.stage");
        itemData[1] = SELSAVIO.I18N.I18n.T("common.step");
        if (null != stepList && stepList.Count > 0)
        {
            float[][] effects;
            // Mathf.Min picks the second row when there are at least two, otherwise the first. For
            // example, a Count of 1 gives index 0. That row's effects fix the column count and
            // units for every row.
            stepList[Mathf.Min(1, stepList.Count - 1)].ParseEffects(out effects);
            if (null != effects)
            {
                effectCount = effects.Length;
                percent = new string[effectCount];
                for (int i = 0; i < effectCount; ++i)
                {
                    string property = Utils.getPropertyName((int)effects[i][0]);
                    itemData[2 + i] = property;
                    // The "%" suffix is added only when getPercent returns 0.
                    percent[i] = (PropertyProxy.Instance.getPercent((int)effects[i][0]) == 0) ?"%": string.Empty;
                }
            }
        }

        header.SetData(itemData, false, true);

        // FindIndex returns -1 when no row matches. setListPosition then gets (index + 1) = 0 and
        // does not scroll, as long as the view height is not negative.
        int index = stepList.FindIndex(delegate (DragonStepGDS s)
        {
            return s.STAGE == dragon.stage && s.STEP == currStep;
        });

        setListPosition(index, stepList.Count);

        listView.ReloadData();
    }

    public override ViewListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        DragonStepHelpItem item = (DragonStepHelpItem)base.ItemForRowAtIndexPath(listView, index);
        item.ItemIndex = index;

        DragonStepGDS info = stepList[index];

        bool isCurrStep = dragon.stage == info.STAGE && currStep == info.STEP;

        itemData[0] = SELSAVIO.I18N.I18n.T("common.dragonstage." + info.STAGE);
        itemData[1] = "" + info.STEP;

        float[][] effects;
        info.ParseEffects(out effects);
        if (null != effects)
        {
            for (int i = 0; i < effectCount; ++i)
            {
                // Each row shows the absolute value of each effect's second element, using the
                // column count taken from the sample row.
                itemData[2 + i] = "" + (effects.Length > 0  ?Mathf.Abs(effects[i][1]) : 0) + percent[i];
            }
            // Clears the leftover columns. For example, an effectCount of 1 blanks slots 3 and 4.
            if (2 + effectCount < itemData.Length)
            {
                for (int j = 2 + effectCount; j < itemData.Length; j++)
                {
                    itemData[j] = string.Empty;
                }
            }
        }
        else
        {
            itemData[2] = itemData[3] = itemData[4] = string.Empty;
        }
        
        item.SetData(itemData, isCurrStep,false);

        return item;
    }

    protected override int GetTotalNum(GKListView listView)
    {
        if (null == stepList)
        {
            return 0;
        }
        return stepList.Count;
    }

    public void OnClickClose()
    {
        gameObject.SetActive(false);
    }

    private void setListPosition(int index, int count)
    {
        UIPanel panel = listView.GetComponentInChildren<UIPanel>();
        float height = ((DragonStepHelpItem)listItem).GetComponent<BoxCollider>().size.y;
        Vector2 clipOffset = panel.clipOffset;
        float viewHeight = panel.GetViewSize().y;
        // With a view height of 400, a row height of 50 and index 9, this gives 400 - 500 = -100.
        // The clip offset moves by -100 and the panel moves up by 100. With index 5 the result is
        // +100, so the row already fits and nothing moves.
        clipOffset.y = viewHeight - (index + 1) * height;
        if (clipOffset.y >= 0)
        {
            return;
        }
        else
        {
            panel.clipOffset = clipOffset;

            Vector3 panelPos = panel.transform.localPosition;
            panelPos.y = -clipOffset.y;
            panel.transform.localPosition = panelPos;
        }
    }
    
    /// <summary>
    /// Reloading after the clear makes GetTotalNum report 0 rows.
    /// </summary>
    public override void clearData()
    {
        if (null != stepList)
        {
            stepList.Clear();
        }
        if (listView != null)
        {
            listView.ReloadData();
        }
    }
}
