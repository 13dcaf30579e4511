/*
 * Renders one storage-box cell for a GKClientVO that can be a material (ItemVO), an equipment
 * (EquipVO) or a gem (EquipGemVO). The type-test properties pick the branch in setData and
 * setQuality. ID -9999 marks an empty cell, and ID -99999 marks a locked equipment or gem slot.
 * Each branch sets the icon, quality background, count label, merge and equipped marks, lock
 * sprite and gem level. Clicks are passed up the hierarchy with SendMessageUpwards as clickItem
 * with the VO, or as buyUnlockItem, where the list view turns them into handler calls.
 */
using SELSAVIO;
using SELSAVIO.APP_VERSION;
using SELSAVIO.I18N;
using GKClient;
using UnityEngine;

public class StorageBoxItem : GridItem
{
    private UILabel number;

    public UISprite mark_m;

    public UISprite mark_e;

    public UISprite locked;

    public UITexture qualityTexture;

    public UILabel gemLevel;

    public SpecialEquipTimer specialTimer;

    private GKClientVO vo;

    public override void initUI(Transform parent)
    {
        base.initUI(parent);
        // The count label is looked up under body only once. If it is missing, an error is logged
        // and number stays null, so any later setNumber or hide on it would throw.
        if (number == null)
        {
            Transform numberNode = this.body.transform.Find("number");
            if (numberNode != null)
            {
                this.number = (UILabel)numberNode.GetComponent(typeof(UILabel));
            }
            if (numberNode == null || this.number == null)
            {
                Debug.LogError("-----Can't find child 'number' in PlayerItem!");
            }
        }
        this.transform.parent = parent;
        ExtraMethods.Reset(this.transform);
    }

    public void setData(Transform parent, GKClientVO clientVO)
    {
        this.gameObject.SetActive(true);
        this.transform.parent = parent;
        ExtraMethods.Reset(this.transform);
        this.vo = clientVO;
        // Any inlay shown from earlier equipment in this cell is hidden first. Only the equipment
        // branch below turns it back on through setEquipInlay.
        EquipInlay componentInChildren = this._ico.transform.parent.GetComponentInChildren<EquipInlay>();
        if (componentInChildren != null)
        {
            componentInChildren.gameObject.SetActive(false);
        }
        if (this.isMaterial)
        {
            this.locked.gameObject.SetActive(false);
            this.gemLevel.gameObject.SetActive(false);
            // An empty material cell hides its count and clears its icon, quality and marks.
            if (this.isEmpty)
            {
                this.number.gameObject.SetActive(false);
                this.empty();
            }
            else
            {
                // Both the GameObject name and Id take the material id.
                this.gameObject.name = this.materialVO.id.ToString();
                this.Id = this.materialVO.id;
                ItemProxy.Instance.loadItemIconTexture2D(this.materialVO.getIcoPath(), delegate(Texture2D receive)
                {
                    this.setIco(receive);
                }, this.gameObject);
                // Mirrors the icon horizontally in the Arabic build, the same as for gems.
                if (AppVersion.IS_ARABIC_VERSION)
                {
                    this._ico.transform.localScale = new Vector3(-1f, 1f, 1f);
                }
                this.setQuality();
                this.setNumber(this.materialVO.count);
                this.setMaterialMark();
                this.locked.gameObject.SetActive(false);
            }
        }
        else if (this.isEquip)
        {
            this.gemLevel.gameObject.SetActive(false);
            // A locked equipment slot shows the lock sprite over a blank cell.
            if (this.isLocked)
            {
                this.locked.gameObject.SetActive(true);
                this.empty();
            }
            else
            {
                this.locked.gameObject.SetActive(false);
                this.number.gameObject.SetActive(false);
                if (this.isEmpty)
                {
                    this.empty();
                }
                else
                {
                    this.Id = this.equipVO.ID;
                    EquipProxy.Instance.loadEquipIconTexture2D(this.equipVO, delegate(Texture2D receive)
                    {
                        this.setIco(receive);
                    }, this.gameObject);
                    this.setQuality();
                    this.setEquipMark();
                }
            }
            // The inlay is shown only for real equipment, neither empty nor locked.
            if (!this.isLocked && !this.isEmpty)
            {
                EquipProxy.Instance.setEquipInlay(EquipMainTypeConstants.PLAYER, this.equipVO, this._ico, null);
            }
        }
        else if (this.isGem)
        {
            this.locked.gameObject.SetActive(false);
            if (this.isEmpty)
            {
                this.number.gameObject.SetActive(false);
                this.gemLevel.gameObject.SetActive(false);
                this.empty();
            }
            else
            {
                this.gemLevel.gameObject.SetActive(true);
                // The gem level is shown as "+N", so level 3 reads "+3".
                this.gemLevel.text = "+" + this.gemVO.GemLevel;
                this.gameObject.name = this.gemVO.ID.ToString();
                this.Id = this.gemVO.ID;
                EquipProxy.Instance.loadGemIconTexture2D(this.gemVO.itemGDS, delegate(Texture2D receive)
                {
                    this.setIco(receive);
                }, this.gameObject);
                if (AppVersion.IS_ARABIC_VERSION)
                {
                    this._ico.transform.localScale = new Vector3(-1f, 1f, 1f);
                }
                this.setQuality();
                this.setNumber(this.gemVO.count);
                this.setGemMark();
                this.locked.gameObject.SetActive(false);
            }
        }
        // The special-equipment timer is shown only for real equipment and hidden for every other
        // case, including materials and gems.
        if (this.specialTimer != null)
        {
            if (this.isEquip)
            {
                if (this.isEmpty || this.isLocked)
                {
                    this.specialTimer.gameObject.SetActive(false);
                }
                else
                {
                    this.specialTimer.setSpecialEquipTime(this.equipVO);
                }
            }
            else
            {
                this.specialTimer.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The background colour comes from the material's quality, the gem's level, or the equipment
    /// buff's EQUIP_QUALITY. The else branch covers equipment.
    /// </summary>
    public void setQuality()
    {
        if (this.isMaterial)
        {
            this.qualityTexture.mainTexture = ItemProxy.Instance.loadIcoBGTexture(this.materialVO);
            this.qualityTexture.color = Utils.getQualityColor(this.materialVO.quality);
        }
        else if (this.isGem)
        {
            this.qualityTexture.mainTexture = ItemProxy.Instance.loadIcoBGTexture(this.gemVO.ID);
            this.qualityTexture.color = Utils.getQualityColor(this.gemVO.GemLevel);
        }
        else
        {
            this.qualityTexture.mainTexture = EquipProxy.Instance.loadIcoBGTexture();
            this.qualityTexture.color = Utils.getQualityColor(this.equipVO.equipmentBuffGDS.EQUIP_QUALITY);
        }
    }

    public void setNumber(int number)
    {
        // Any count shown also turns the label back on, undoing an earlier hide in the same reused
        // cell.
        this.number.gameObject.SetActive(true);
        this.number.text = ExtraMethods.FormatWithComma(number);
    }

    public void onClick()
    {
        // Empty and locked cells are checked before the gem level, because sentinel records carry
        // no real item.
        if (this.isEmpty)
        {
            return;
        }
        if (this.isLocked)
        {
            base.SendMessageUpwards("buyUnlockItem");
            return;
        }
        // A gem at level 6 only shows a toast saying it is at maximum quality and is never passed
        // up.
        if (this.isGem && this.gemVO.GemLevel == 6)
        {
            ToasterProxy.Instance.ShowToaster(I18n.T("toaster.material.combine.maxquality", null), "common_tanhao", 0f);
            return;
        }
        base.SendMessageUpwards("clickItem", this.vo);
    }

    private void setMaterialMark()
    {
        this.mark_e.gameObject.SetActive(false);
        // The merge mark shows for materials with at least 4 in the stack and quality below 6. For
        // example, 4 of quality 5 shows it, while 3 of any quality hides it.
        if (this.materialVO.count < 4 || this.materialVO.quality >= 6)
        {
            this.mark_m.gameObject.SetActive(false);
        }
        else
        {
            this.mark_m.gameObject.SetActive(true);
        }
    }

    private void setGemMark()
    {
        this.mark_e.gameObject.SetActive(false);
        // Gems need only 2 in the stack and a level below 6 to show the merge mark.
        if (this.gemVO.count < 2 || this.gemVO.GemLevel >= 6)
        {
            this.mark_m.gameObject.SetActive(false);
        }
        else
        {
            this.mark_m.gameObject.SetActive(true);
        }
    }

    private void setEquipMark()
    {
        this.mark_m.gameObject.SetActive(false);
        // The equipped mark mirrors isEquiped, and the merge mark is always off for equipment.
        if (this.equipVO.isEquiped)
        {
            this.mark_e.gameObject.SetActive(true);
        }
        else
        {
            this.mark_e.gameObject.SetActive(false);
        }
    }

    private void empty()
    {
        // Clears the background texture, both marks and the icon. The count, lock and gem level
        // labels are handled by the caller.
        this.qualityTexture.mainTexture = null;
        this.mark_e.gameObject.SetActive(false);
        this.mark_m.gameObject.SetActive(false);
        this.setIco(null);
    }

    private bool isMaterial
    {
        get
        {
            return this.vo is ItemVO;
        }
    }

    private bool isEquip
    {
        get
        {
            return this.vo is EquipVO;
        }
    }

    private bool isGem
    {
        get
        {
            return this.vo is EquipGemVO;
        }
    }

    private ItemVO materialVO
    {
        get
        {
            return this.vo as ItemVO;
        }
    }

    private EquipVO equipVO
    {
        get
        {
            return this.vo as EquipVO;
        }
    }

    private EquipGemVO gemVO
    {
        get
        {
            return this.vo as EquipGemVO;
        }
    }

    /// <summary>
    /// Only equipment and gems can be locked, through ID -99999. A material is never locked.
    /// </summary>
    private bool isLocked
    {
        get
        {
            if (!this.isMaterial)
            {
                if (this.isEquip)
                {
                    if (this.equipVO.ID == -99999)
                    {
                        return true;
                    }
                }
                else if (this.isGem && this.gemVO.ID == -99999)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// ID -9999 marks an empty cell for all three kinds. Materials store it in id, while the other
    /// two store it in ID.
    /// </summary>
    private bool isEmpty
    {
        get
        {
            if (this.isEquip)
            {
                if (this.equipVO.ID == -9999)
                {
                    return true;
                }
            }
            else if (this.isMaterial)
            {
                if (this.materialVO.id == -9999)
                {
                    return true;
                }
            }
            else if (this.isGem && this.gemVO.ID == -9999)
            {
                return true;
            }
            return false;
        }
    }
}
