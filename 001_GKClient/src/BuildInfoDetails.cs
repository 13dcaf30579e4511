/*
 * Shows a level table for a building or a research node, with a header row and one row per level.
 * Awake wires the list view's row, count and height callbacks. SetData or SetResearchData builds
 * the columns and reloads the list through RenderRows. Rows whose first column equals the current
 * level are highlighted by BuildInfoDetailsItem. A depot gets an extra text column with rows of
 * varying height.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GKView;
using GKClient;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using I18N = SELSAVIO.I18N.I18n;

[ContentID("buildinginfodetails")]
[RequireComponent(typeof(__RegisterMediator))]
[SELSAVIO.MVC.Register(typeof(BuildInfoDetailsMediator))]
public class BuildInfoDetails : GKContent
{
    public GKListView listView;

    public BuildInfoDetailsItem header;
    public BuildInfoDetailsItem itemTemplate;
    /// <summary>
    /// GetItem checks buildVO before researchNode, so once a building is set its level is used for
    /// highlighting.
    /// </summary>
    BuildingVO buildVO;
    List<BuildingInfoDetailsVO> rows;
    ResearchNode researchNode;

    public BuildInfoDetails()
    {
    }

    public void Awake()
    {
        // Starting with an empty list makes GetTotal return 0 before any data is set.
        rows = new List<BuildingInfoDetailsVO>();
        listView.itemForRowAtIndexPath = GetItem;
        listView.numOfRows = GetTotal;
        listView.heightForRowAtIndexPath = GetHeight;
    }

    IListItem GetItem(GKListView listView, int index)
    {
        // Reuses a row from the list view when one is free, else makes one from the template;
        // ItemIndex drives the light and dark striping.
        var item = listView.DequeueReusableItem(BuildInfoDetailsItem.TypeName) as BuildInfoDetailsItem;
        if (item == null)
        {
            item = listView.CreateNewItem(itemTemplate) as BuildInfoDetailsItem;
        }
        item.ItemIndex = index;
        if (buildVO != null)
        {
            item.SetData(rows[index], buildVO.level, IsSpecial, header);
        }
        else if (researchNode != null)
        {
            item.SetData(rows[index], researchNode.Level, IsSpecial, header);
        }
        return item;
    }

    int GetTotal(GKListView listView)
    {
        return rows.Count;
    }

    float GetHeight(GKListView listView, int index)
    {
        // Depot rows take their height from the text in the last column; all other rows have a
        // fixed height.
        return itemTemplate.GetHeight(rows[index], IsSpecial, header);
    }

    public void SetData(BuildingVO buildVO)
    {
        this.buildVO = buildVO;
        ShowTables();
    }

    void ShowTables()
    {
        BuildingInfoDetailsVO tableHeader = new BuildingInfoDetailsVO();
        List<BuildingInfoDetailsVO> tableValues = new List<BuildingInfoDetailsVO>();
        List<BuildingLevelGDS> datas = GDSManager.Instance.GetBuildingLevels(buildVO.type_id);

        tableHeader.cols.Add(I18N.T("common.level"));
        // Header columns come from the building's current effects and each row from its level's
        // parsed effects. Both skip ALLIANCE_HELP_TIME, so the columns line up only while each
        // level has the same properties in the same order.
        foreach (var kvp in buildVO.effects)
        {
            PropertyConstants property = PropertyProxy.Instance.GetProperyEnum((int)kvp.Key);
            if (property == PropertyConstants.ALLIANCE_HELP_TIME)
            {
                continue;
            }
            string name = Utils.getPropertyName(kvp.Key);
            tableHeader.cols.Add(name);
        }

        tableHeader.cols.Add(I18N.T("common.power"));

        BuildingInfoDetailsVO row;
        // Row i reads datas[i - 1], so the level list must be ordered from level 1; three entries
        // give rows "1", "2", "3".
        for (int i = 1; i <= datas.Count; i++)
        {
            row = new BuildingInfoDetailsVO();

            row.cols.Add(i.ToString());

            Dictionary<PropertyConstants, int> effects;
            datas[i - 1].ParseEffect(out effects);
            foreach (var kvp in effects)
            {
                PropertyConstants property = PropertyProxy.Instance.GetProperyEnum((int)kvp.Key);
                if (property == PropertyConstants.ALLIANCE_HELP_TIME)
                {
                    continue;
                }
                //速度和税率类属性显示百分比
                switch (property)
                {
                    case PropertyConstants.RESEARCH_SPEED:
                    case PropertyConstants.FORGING_SPEED:
                    case PropertyConstants.RESOURCE_GETHERING_SPEED:
                    case PropertyConstants.TRAINING_SPEED:
                    case PropertyConstants.TRADE_TAX_RATE:
                        // Speed and tax properties show as "15%", others with thousands
                        // separators.
                        row.cols.Add(Mathf.Abs(kvp.Value) + "%");
                        break;
                    default:
                        row.cols.Add(Mathf.Abs(kvp.Value).FormatWithComma());//Abs 绝对值;防止出现负号
                        break;
                }
            }

            row.cols.Add(datas[i - 1].REWARD_POWER.FormatWithComma());

            tableValues.Add(row);
        }

        // Depot rows get a description chosen by row position: the first row uses
        // effect.watchtower-1.desc, and so on.
        if (IsSpecial)
        {
            tableHeader.cols.Add(I18N.T("effect.watchtower"));

            for (int idx = 0; idx < tableValues.Count; idx++)
            {
                tableValues[idx].cols.Add(I18N.T("effect.watchtower-" + (idx + 1) + ".desc"));
            }
        }

        RenderHeader(tableHeader);

        RenderRows(tableValues);
    }

    void RenderHeader(BuildingInfoDetailsVO headerVO)
    {
        header.SetData(headerVO, buildVO.level, IsSpecial);
    }

    void RenderRows(List<BuildingInfoDetailsVO> rows)
    {
        // The new list replaces the old one before the reload, so every callback reads the new
        // rows.
        this.rows = rows;
        listView.ReloadData();
    }

    bool IsSpecial
    {
        get
        {
            if (buildVO != null)
            {
                // Only a depot building is special; research tables are never special.
                return buildVO.type_id == (int)BuildingConstants.DEPOT;
            }
            return false;
        }
    }

    public void SetResearchData(ResearchNode researchNode)
    {
        this.researchNode = researchNode;
        ShowResearchTables();
    }

    void ShowResearchTables()
    {
        BuildingInfoDetailsVO tableHeader = new BuildingInfoDetailsVO();
        List<BuildingInfoDetailsVO> tableValues = new List<BuildingInfoDetailsVO>();
        Dictionary<int, ResearchLevelGDS> datas = null;
        // An unknown research id logs an error and returns, so the rows shown before stay in
        // place.
        if (GDSManager.Instance.researchLevelGDS.ContainsKey(researchNode.ID))
        {
            datas = GDSManager.Instance.researchLevelGDS[researchNode.ID];
        }
        else
        {
            Debug.LogError("Research ID: " + researchNode.ID + " is error!");
            return;
        }

        tableHeader.cols.Add(I18N.T("common.level"));

        // Levels are keyed from 1 to Count, so level 1 must exist; its first effect names the
        // single effect column.
        var firstLevelGDS = datas[1];

        string name = Utils.getPropertyName(firstLevelGDS.EFFECT_1);
        tableHeader.cols.Add(name);

        tableHeader.cols.Add(I18N.T("common.power"));

        BuildingInfoDetailsVO row;
        for (int i = 1; i <= datas.Count; i++)
        {
            row = new BuildingInfoDetailsVO();

            var gds = datas[i];

            row.cols.Add(i.ToString());

            int percent = PropertyProxy.Instance.getPercent(gds.EFFECT_1);
            if (percent == 0)//百分比
            {
                row.cols.Add(Mathf.Abs(gds.EFFECT_1_VALUE) + "%");
            }
            else
            {
                row.cols.Add(Convert.ToInt32(Mathf.Abs(gds.EFFECT_1_VALUE)).FormatWithComma());//Abs 绝对值;防止出现负号
            }

            row.cols.Add(gds.REWARD_POWER.FormatWithComma());

            tableValues.Add(row);
        }

        RenderResearchHeader(tableHeader);
        RenderRows(tableValues);
    }

    void RenderResearchHeader(BuildingInfoDetailsVO headerVO)
    {
        // The header highlights using the research level, matching the rows.
        header.SetData(headerVO, researchNode.Level, IsSpecial);
    }
}
