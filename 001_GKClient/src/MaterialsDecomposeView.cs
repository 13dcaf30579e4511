/*
 * Unity view for breaking a material down into lower-quality materials. It holds the current
 * material list and a zero-based selected cell index; that index plus one is the quality shown.
 * The buttons raise DecomposeHandler with the selected item's id, and the mediator sends the
 * request. When the result arrives, PlayEffect runs a fly animation. Its completion handler,
 * OnFlyComplete, plays the per-cell effects and raises RefreshHandler, so the mediator can push
 * fresh data through UpdateData. InitUI must run before the buttons or curItemVO are used, because
 * both read the material list.
 */
#region

using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using UnityEngine;
using I18N = SELSAVIO.I18N;

#endregion
[RequireComponent(typeof(__RegisterMediator))]
[Register(typeof(MaterialsDecomposeViewMediator)), ContentIDAttribute("equip_materials_decompose_content")]
public class MaterialsDecomposeView : GKContent
{
    public UIButton combineButton;
    public UIButton combineAllButton;
    public UILabel lblCombine;
    public UILabel lblCombineAll;
    public UILabel lblTargetName;

    public UITexture targetIco;
    public UITexture targetQuality;

    public GameObject targetEffect; //目标 光效
    public GameObject pointEffect; //点击 光效

    public UITexture[] cellIco;
    public UITexture[] cellBg;
    /// <summary>
    /// Slot effects; InitUI hides them all and OnFlyComplete restarts them.
    /// </summary>
    public GameObject[] cellEffect; //材料 格子光效

    /// <summary>
    /// Icons that tween during PlayEffect; RefreshMaterials loads the decompose result icon into
    /// them.
    /// </summary>
    public UITexture[] flyicons;
    public MaterialsCombineGridCell[] gridcells;

    /// <summary>
    /// Set by InitUI and UpdateData, and read by every lookup by quality.
    /// </summary>
    private List<GKClient.ItemVO> materialList;

    /// <summary>
    /// Receives the selected item's id and whether all of it should be decomposed.
    /// </summary>
    public Action<int, bool> DecomposeHandler;
    public Action RefreshHandler;

    public UIHelpContent helpContent;
    public UIButton lblHelp;

    public UILabel lblMore;

    public UILabel notEnough;

    private void Awake()
    {
        lblCombine.text = I18N.I18n.T("common.breakitem");
        lblCombineAll.text = I18N.I18n.T("common.breakitem.all");
        InitHelpContent();
    }

    public void InitHelpContent()
    {
        // Replaces the prefab reference with an instance parented under this view, so later Show
        // and Hide calls act on the copy placed at (300, -190, 0).
        helpContent = Instantiate(helpContent) as UIHelpContent;
        helpContent.transform.parent = this.transform;
        helpContent.transform.Reset();
        helpContent.transform.localPosition = new Vector3(300, -190, 0);
        helpContent.Hide();

        // Closing the help panel hides it and shows the help label again, the reverse of
        // OnClickHelp.
        helpContent.SetAttr(I18N.I18n.T("common.breakitem"),
                            I18N.I18n.T("storage.combine.help.helpcontent"),
                            delegate
                                {
                                    lblHelp.gameObject.SetActive(true);
                                    helpContent.Hide();
                                }, false);
    }

    public void InitUI(List<GKClient.ItemVO> itemList, int index = 0)
    {
        materialList = itemList;
        //索引 装备品质 - 1 
        RefreshGridCells();

        foreach (GameObject ef in cellEffect)
        {
            ef.gameObject.SetActive(false);
        }

        // The index argument is a quality, while clickGridCell takes a zero-based cell position,
        // so quality 3 selects cell 2; every cell effect is switched off before that.
        clickGridCell(index - 1);
    }

    public void OnDecomposeAll()
    {
        if (DecomposeHandler != null)
        {
            // Both decompose buttons send the id of the list entry whose quality equals the
            // selected cell's quality.
            GKClient.ItemVO data = materialList.Find(delegate(GKClient.ItemVO f) { return f.quality == curQuality; });
            DecomposeHandler(data.id, true);
        }
    }

    public void OnDecompose()
    {
        if (DecomposeHandler != null)
        {
            GKClient.ItemVO data = materialList.Find(delegate(GKClient.ItemVO f) { return f.quality == curQuality; });
            DecomposeHandler(data.id, false);
        }
    }

    /// <summary>
    /// Cell positions start at 0 and qualities at 1, so cell 0 is quality 1 and cell 4 is quality
    /// 5.
    /// </summary>
    private int curQuality
    {
        get
        {
            //索引 装备品质 - 1 
            return curIndex + 1;
        }
    }

    public GKClient.ItemVO curItemVO
    {
        get
        {
            return materialList.Find(delegate(GKClient.ItemVO f) { return f.quality == curQuality; });
        }
    }

    /// <summary>
    /// Called by the mediator after a decompose; it replaces the list, then redraws the cells and
    /// the selected material without changing the selection.
    /// </summary>
    public void UpdateData(List<GKClient.ItemVO> itemList)
    {
        materialList = itemList;
        RefreshGridCells();
        RefreshMaterials();
    }

    private void RefreshMaterials()
    {
        GKClient.ItemVO itemVO = curItemVO;
        // The result area has four slots, and every slot is filled with the same decomposed item.
        int cell = 4;
        //显示原料
        ItemProxy.Instance.loadItemIconTexture2D(itemVO.getIcoPath(), delegate(Texture2D receive)
        {
            targetIco.mainTexture = receive;
        },targetIco.gameObject);

        targetQuality.mainTexture = ItemProxy.Instance.loadIcoBGTexture(itemVO.id);
        targetQuality.color = Utils.getQualityColor(itemVO.quality);
        lblTargetName.text = itemVO.MaterialTypeName;
        // With nothing left to decompose, the slots are blanked, both buttons are hidden, the
        // not-enough message is shown and the target effects are turned off; nothing below runs.
        if (itemVO.count <= 0)
        {
            for (int i = 0; i < cell; i++)
            {
                cellIco[i].mainTexture = null;
                cellBg[i].mainTexture = null;
            }

            combineButton.gameObject.SetActive(false);
            combineAllButton.gameObject.SetActive(false);

            notEnough.transform.parent.gameObject.SetActive(true);
            notEnough.text = I18N.I18n.T("equipment.material_not_enough");

            SwitchAnimation(false);
            return;
        }
        SwitchAnimation(true);
        combineButton.gameObject.SetActive(true);
        combineAllButton.gameObject.SetActive(true);

        notEnough.transform.parent.gameObject.SetActive(false);


        string name = string.Empty;

        for (int i = 0; i < cell; i++)
        {
            // The icon name depends only on DecomposeID, so every pass gets the same name; each
            // slot background is tinted with the decomposed item's quality.
            name = ItemProxy.Instance.getItemIconName(itemVO.DecomposeID);
            if (!string.IsNullOrEmpty(name))
            {
                int cellIndex = i;
                ItemProxy.Instance.loadItemIconTexture2D(ItemProxy.Instance.getItemIconPath(name), delegate(Texture2D receive)
                {
                    // This callback reads a per-pass copy of the loop variable i.
                    cellIco[cellIndex].mainTexture = receive;
                },cellIco[i].gameObject);
            }
            cellBg[i].mainTexture = ItemProxy.Instance.loadIcoBGTexture(itemVO.DecomposeID);
            cellBg[i].color = Utils.getQualityColor(itemVO.GetDecomposeItemQuality);
        }
            
        // The fly icons reuse the icon name found in the slot loop above.
        foreach (UITexture t in flyicons)
        {
            ItemProxy.Instance.loadItemIconTexture2D(ItemProxy.Instance.getItemIconPath(name), delegate(Texture2D receive)
            {
                t.mainTexture = receive;
            },t.gameObject);
        }
    }

    private void RefreshGridCells()
    {
        for (int i = 0; i < materialList.Count; i++)
        {
            // Each list entry goes to the grid cell at the same position, so the grid needs at
            // least as many cells as the list has entries.
            gridcells[i].SetData(materialList[i], 3);
        }
    }

    /// <summary>
    /// 打开材料装备界面
    /// </summary>
    public void OnClickMore()
    {
        GKFrameManager.Instance.Show("equipmaterialgetview_dialog",
                                     "equipmaterialgetview_content", window.id,
                                     "bigtransformwindow");
    }

    public void clickGridCell(int index)
    {
        // curIndex starts at 0, so the first call deselects cell 0 before selecting the new cell;
        // the detail panel is then rebuilt for the new quality.
        gridcells[curIndex].SetSelect(false);
        gridcells[index].SetSelect(true);

        curIndex = index;

        RefreshMaterials();
    }

    private void SwitchAnimation(bool isOpen)
    {
        if (isOpen)
        {
            targetEffect.gameObject.SetActive(true);
            pointEffect.gameObject.SetActive(true);
        }
        else
        {
            targetEffect.gameObject.SetActive(false);
            pointEffect.gameObject.SetActive(false);
        }
    }

    private int[] diff_count;
    private int curIndex;

    public void PlayEffect(int[] _diff_count)
    {
        // Stores the count pair for OnFlyComplete; both buttons stay disabled until the animation
        // finishes, so no second request can start during the effect.
        diff_count = _diff_count;

        Utils.disabledButton(combineButton);
        Utils.disabledButton(combineAllButton);

        foreach (UITexture t in flyicons)
        {
            TweenPosition flyEffect = t.GetComponent<TweenPosition>();
            // Each tween is rewound before it plays, so repeated decomposes start from the
            // beginning.
            flyEffect.ResetToBeginning();
            t.gameObject.SetActive(true);
            flyEffect.PlayForward();
        }
    }

    /// <summary>
    /// 动画播放完
    /// </summary>
    public void OnFlyComplete()
    {
        //隐藏掉后面合成的目标装备
        foreach (UITexture t in flyicons)
        {
            t.gameObject.SetActive(false);
        }

        foreach (UITexture ico in cellIco)
        {
            TweenScale tweenScale = ico.GetComponent<TweenScale>();
            tweenScale.ResetToBeginning();
            tweenScale.PlayForward();
        }

        foreach (GameObject ef in cellEffect)
        {
            // Switching each effect off and then on reactivates it, so it plays again even if it
            // was already active.
            ef.gameObject.SetActive(false);
            ef.gameObject.SetActive(true);
        }

        // The cell one position below the selection shows the gain from diff_count[1], and the
        // selected cell shows the loss from diff_count[0]; with cell 3 selected, cell 2 gains and
        // cell 3 loses.
        gridcells[curIndex - 1].PlayAddEffect(diff_count[1]);
        gridcells[curIndex].PlaySubEffect(diff_count[0]);

        Utils.enabledButton(combineButton);
        Utils.enabledButton(combineAllButton);

        // RefreshHandler is the mediator's reload, and it runs only after the buttons are enabled
        // again.
        if (RefreshHandler!=null)
        {
            RefreshHandler();
        }
    }
    public void OnClickMaterialCell(GameObject btn)
    {
    }

    public void OnClickHelp()
    {
        lblHelp.gameObject.SetActive(false);
        helpContent.Show();
    }
}
