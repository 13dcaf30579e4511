/*
 * Builds the defending-troops section of a scout report: a header with a localized title and troop
 * count, then a grid of two-cell rows cloned from itemTemplate, one troop per cell. ShowHeader
 * sets the count text and, in rough mode, collapses the section to header size. SetData calls
 * ShowHeader first, then fills the grid and resizes the background and border from the row count.
 * The resulting itemHeight feeds bottom and height, which reflect the last SetData call.
 */
using UnityEngine;
using System.Collections.Generic;
using GKClient;
using SELSAVIO;
using SELSAVIO.I18N;

public class ScoutDefenseTroop : MonoBehaviour {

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

    public void Awake()
    {
        lblTitle.text = I18n.T("common.scouttroops");
        // The title background is 73 units wider than the label's measured width, so it follows
        // the length of the localized text.
        lblTitleBg.width = lblTitle.width + 73;
    }
    public void ShowHeader(ScoutContent content, bool isRough)
    {
        if (isRough)
        {
            lblDefenseNumber.text = content.roughTroopCount;
            tab.gameObject.SetActive(false);
            decbar.gameObject.SetActive(true); 

            border.height = header.height;
            bg.height = header.height;
            body.SetActive(false);

            itemHeight = header.height;
        }
        else
        {
            lblDefenseNumber.text = content.troopCount;
        }
    }
    public void SetData(ScoutContent content, bool isRough)
    {

        ShowHeader(content, isRough);

        body.SetActive(true);
        troopList = content.defenseTroops;
        // Two troops go in each row, rounded up: 5 troops give CeilToInt(2.5) = 3 rows, and the
        // last row holds only a left cell.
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
            // Heights grow by one grid cell for each row after the first: with 3 rows, bg is 216 +
            // 2 × cellHeight and the border is one unit shorter.
            bg.height = 216 + (int)grid.cellHeight * (rowNum - 1);
            border.height = 215 + (int)grid.cellHeight * (rowNum - 1);
            itemHeight = border.height;
        }
        else
        {
            itemHeight = header.height;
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
