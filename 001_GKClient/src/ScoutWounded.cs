/*
 * Builds one troop-list section of a scout report; its list and title depend on type: 0 means
 * wounded troops, 1 means rallying troops, and any other value means rallied troops. ShowHeader
 * sets the title and count text, taken from getRoughCountByType or getCountByType, and sizes the
 * title background. For rough reports and for any type other than 0, ShowHeader collapses the
 * section to header height. SetData calls ShowHeader and fills a grid of two-cell rows from the
 * matching list. It then sizes the section by row count, or collapses it when there are no rows or
 * the body is not active in the hierarchy.
 */
using UnityEngine;
using GKClient;
using SELSAVIO;
using SELSAVIO.I18N;
using System.Collections.Generic;

public class ScoutWounded : MonoBehaviour
{
    public UILabel lblTitle;
    public UISprite lblTitleBg;
    public UILabel lblDefenseNumber;
    public UIGrid grid;
    public UISprite header;
    public UISprite bg;
    public UISprite border;
    public UISprite tab;
    public UISprite decbar;
    public GameObject body;
    public ScoutDefenseDoubleTroopItem itemTemplate;
    private List<TroopVO> troopList;
    private float itemHeight;
    public void ShowHeader(ScoutContent content, bool isRough, int type)
    {
        if (isRough)
        {
            lblDefenseNumber.text = content.getRoughCountByType(type);
            tab.gameObject.SetActive(false);
            decbar.gameObject.SetActive(true);

            border.height = header.height;
            bg.height = header.height;
            body.SetActive(false);
            itemHeight = header.height;
        }
        else
        {
            lblDefenseNumber.text = content.getCountByType(type);
        }
        string title = string.Empty;
        // Any type other than 0 is collapsed to its header below, whatever the value of isRough.
        if (type == 0)
        {
            title = I18n.T("common.scout.wounded");
        }
        else
        {
            if (type == 1)
            {
                title = I18n.T("common.scout.rallying");
                   
            }
            else
            {
                title = I18n.T("common.scout.rallied");  
            }
            tab.gameObject.SetActive(false);
            decbar.gameObject.SetActive(true);

            border.height = header.height;
            bg.height = header.height;
            body.SetActive(false);
            itemHeight = header.height; 
        }
        lblTitle.text = title;
        // Sizing the background after setting the text makes it follow the chosen title's width
        // plus 73.
        lblTitleBg.width = lblTitle.width + 73;
    }
    public void SetData(ScoutContent content, bool isRough,int type)
    {
        ShowHeader(content, isRough, type);
        body.SetActive(true);
        if (type == 0)
        {
            troopList = content.woundedTroops;
        }
        else if (type == 1)
        {
            troopList = content.rallyingTroops;
        }
        else
        {
            troopList = content.ralliedTroops;
        }
        // Rows round up: 7 troops give 4 rows of two, and the last row has one cell.
        int rowNum = Mathf.CeilToInt(troopList.Count / 2.0f);
        for (int i = 0; i < rowNum; i++)
        {
            ScoutDefenseDoubleTroopItem item = GameObject.Instantiate<ScoutDefenseDoubleTroopItem>(itemTemplate);
            grid.AddChild(item.transform);
            item.transform.localScale = Vector3.one;

            int leftIdx = i * 2;
            item.left.SetData(troopList[leftIdx], isRough);

            int rightIdx = i * 2 + 1;
            bool hasRightObj = rightIdx < troopList.Count;
            if (hasRightObj)
            {
                item.right.SetData(troopList[rightIdx], isRough);
            }
            item.right.gameObject.SetActive(hasRightObj);
        }

        if (rowNum >= 1 && body.activeInHierarchy)
        {
            tab.gameObject.SetActive(true);
            decbar.gameObject.SetActive(false);
            // For example, 4 rows give bg 216 + 3 × cellHeight and border 215 + 3 × cellHeight.
            bg.height = 216 + (int)grid.cellHeight * (rowNum - 1);
            border.height = 215 + (int)grid.cellHeight * (rowNum - 1);
            itemHeight = border.height;
        }
        else
        {
            // The collapsed state matches ShowHeader's rough branch, so bottom and height then use
            // the header height.
            itemHeight = header.height;
            border.height = header.height;
            bg.height = header.height;
            tab.gameObject.SetActive(false);
            decbar.gameObject.SetActive(true);
            body.SetActive(false);
        }
    }

    public float bottom
    {
        get
        {
            return this.transform.localPosition.y - itemHeight;
        }
    }

    public float height
    {
        get
        {
            return itemHeight;
        }
    }  
}
