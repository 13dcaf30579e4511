/*
 * Builds the traps section of a scout report the same way as the troop section: a localized title,
 * the trap count, and a grid of two-cell rows cloned from itemTemplate that hold
 * content.defenseTraps. ShowHeader sets the count, and SetData then fills the grid and sizes the
 * background and border by row count. An empty trap list collapses the section to header height,
 * hides the body, and shows the decoration bar in place of the tab. bottom and height return the
 * resulting itemHeight.
 */
using UnityEngine;
using GKClient;
using SELSAVIO;
using SELSAVIO.I18N;
using System.Collections.Generic;

public class ScoutTrap : MonoBehaviour {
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
    private List<TroopVO> trapList;
    private float itemHeight;

    public void Awake()
    {
        lblTitle.text = I18n.T("common.scouttraps");
        lblTitleBg.width = lblTitle.width + 73;
    }
    public void ShowHeader(ScoutContent content, bool isRough)
    {
        if (isRough)
        {
            lblDefenseNumber.text = content.roughTrapCount;
            tab.gameObject.SetActive(false);
            decbar.gameObject.SetActive(true);

            border.height = header.height;
            bg.height = header.height;
            body.SetActive(false);
            itemHeight = header.height;
        }
        else
        {
            lblDefenseNumber.text = content.trapCount;
        }
    }

    public void SetData(ScoutContent content,bool isRough)
    {
        ShowHeader(content, isRough);

        tab.gameObject.SetActive(true);
        decbar.gameObject.SetActive(false);
        body.SetActive(true);

        trapList = content.defenseTraps;
        // Rows round up: 3 traps give 2 rows, and the second row has its right cell hidden.
        int rowNum = Mathf.CeilToInt(trapList.Count / 2.0f);
        for (int i = 0; i < rowNum; i++)
        {
            ScoutDefenseDoubleTroopItem item = GameObject.Instantiate<ScoutDefenseDoubleTroopItem>(itemTemplate);
            grid.AddChild(item.transform);
            item.transform.localScale = Vector3.one;

            int leftIdx = i * 2;
            item.left.SetData(trapList[leftIdx], isRough);

            int rightIdx = i * 2 + 1;
            bool hasRightObj = rightIdx < trapList.Count;
            if (hasRightObj)
            {
                item.right.SetData(trapList[rightIdx], isRough);
            }

            item.right.gameObject.SetActive(hasRightObj);
        }


        if (rowNum >= 1)
        {
            // One cell height is added for each row after the first: 2 rows give bg 216 +
            // cellHeight and border 215 + cellHeight.
            bg.height = 216 + (int)grid.cellHeight * (rowNum - 1);
            border.height = 215 + (int)grid.cellHeight * (rowNum - 1);
            itemHeight = border.height;
        }
        else
        {
             // With no traps, this is the same collapsed layout that ShowHeader uses for rough
             // reports.
             tab.gameObject.SetActive(false);
             decbar.gameObject.SetActive(true);

             border.height = header.height;
             bg.height = header.height;
             body.SetActive(false);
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
