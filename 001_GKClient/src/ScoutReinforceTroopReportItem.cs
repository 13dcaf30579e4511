/*
 * Shows one reinforcing player's block in a scout report: name, level and troops laid out two per
 * row. Each row is a new ScoutDefenseDoubleTroopItem added to the grid. setData also works out
 * ItemHeight, which the enclosing list reads to size this block.
 */
using UnityEngine;
using SELSAVIO;
using System;
using System.Collections.Generic;
using GKClient;
using I18N = SELSAVIO.I18N;

public class ScoutReinforceTroopReportItem : ViewListItem
{
    public UITexture bg;
    public UILabel lblPlayerName;
    public UILabel lblPlayerLevel;
    public UIGrid content;
    public ScoutDefenseDoubleTroopItem itemTemplate;
    private int itemHeight;

    public static string TypeName = "ScoutReinforceTroopReportItem";
    public override string Type
    {
        get { return ScoutReinforceTroopReportItem.TypeName; }
    }

    public void setData(string playerName, int playerLevel, List<TroopVO> troops,bool isRough)
    {
        this.lblPlayerName.text = playerName;
        this.lblPlayerLevel.text = I18N.I18n.T("common.lv") + " " + playerLevel.ToString();

        // With no troops, the height is just the background plus 6.
        if (troops == null || troops.Count == 0)
            itemHeight = this.bg.height + 6;
        else
        {
            // Rows are ceil(count/2). For example, 5 troops give 3 rows holding indexes (0,1),
            // (2,3) and (4), with the third row's right slot hidden.
            int rowCount = Mathf.CeilToInt(troops.Count / 2f);
            for (int i = 0; i < rowCount; i++)
            {
                ScoutDefenseDoubleTroopItem item = UnityEngine.GameObject.Instantiate(itemTemplate) as ScoutDefenseDoubleTroopItem;
                content.AddChild(item.transform);
                item.transform.localScale = Vector3.one;

                int leftIndex = i * 2;
                item.left.SetData(troops[leftIndex],isRough);

                int rightIndex = i * 2 + 1;
                bool showRight = rightIndex < troops.Count;
                if (showRight)
                {
                    item.right.SetData(troops[rightIndex],isRough);
                }
                item.right.gameObject.SetActive(showRight);
            }
            if (rowCount >= 1)
                itemHeight = (int)content.cellHeight * rowCount + Mathf.Abs((int)content.transform.localPosition.y) + 6;
        }
    }

    public int ItemHeight
    {
        get { return itemHeight; }
    }
}
