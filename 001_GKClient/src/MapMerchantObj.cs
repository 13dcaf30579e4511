/*
 * Shows a merchant on the map using the monster-cell machinery it inherits. It adds a status
 * sprite that follows cell visibility and an open or closed icon chosen from the merchant's
 * status. It shows a circle for a roaming merchant, or an alliance tag, name and badge for an
 * owned merchant station. The base class still loads and pools the 3D model. This class then
 * adjusts the overlays after each base step runs.
 */
using SELSAVIO;
using GKClient;
using UnityEngine;

public class MapMerchantObj : MapMonsterObj, IMapBaseObj, IMoveObj
{
    public UISprite merchantStatus;

    public GameObject circle;
    public UILabel lblAllianceName;

    public AllianceBadge badge;

    protected override void initAddMonster()
    {
        base.initAddMonster();
        // A cell that is neither in view nor under dragon view gets its HP, name, countdown and
        // level labels hidden, and the status sprite is hidden along with them.
        if (!vo.IsView && !vo.HaveDragonView)
        {
            hideMonsterProgress();
            if (merchantStatus.gameObject.activeSelf)
            {
                merchantStatus.gameObject.SetActive(false);
            }
        }
        else
        {
            if (!merchantStatus.gameObject.activeSelf)
            {
                merchantStatus.gameObject.SetActive(true);
            }
        }
    }

    protected override void AddMonster()
    {
        base.AddMonster();
        // The alliance label is hidden first on every refresh so a pooled object never keeps the
        // name from an earlier station; only a station with alliance_id above zero shows it again.
        if (lblAllianceName != null && lblAllianceName.gameObject.activeSelf)
        {
            lblAllianceName.gameObject.SetActive(false);
        }
        if (vo.IsMapMerchant)
        {
            if (!circle.activeSelf)
            {
                circle.SetActive(true);
            }
        }
        else if (vo.IsMapMerchantStation)
        {
            if (circle.activeSelf)
            {
                circle.SetActive(false);
            }
            if (lblAllianceName != null && vo.alliance_id > 0)
            {
                if (!lblAllianceName.gameObject.activeSelf)
                {
                    lblAllianceName.gameObject.SetActive(true);
                }
                lblAllianceName.text = Utils.AddBrackets(vo.alliance_tag, vo.alliance_name);
                badge.SetBadge(new AllianceBadgeVO(vo.alliance_icon));
            }
        }
        // PREPARE and CLOSE share the closed icon; any other status leaves the sprite as it was.
        switch (vo.merchant.status)
        {
            case MapMerchantStatus.PREPARE:
            case MapMerchantStatus.CLOSE:
                merchantStatus.spriteName = "mapclose";
                break;
            case MapMerchantStatus.OPEN:
                merchantStatus.spriteName = "mapopen";
                break;
        }
        ShowRange();
    }

    private void ShowRange()
    {

    }

    private void HideRange()
    {

    }

    protected override void DestroyMonster()
    {
        base.DestroyMonster();
        HideRange();
    }

    /// <summary>
    /// Overrides the base with an empty body, so state calls never reach the merchant's Monster
    /// component.
    /// </summary>
    public override void SetMonsterState(int startX, int startY, int state)
    {

    }

    /// <summary>
    /// Empty, so raising a merchant through the inherited Move fires no click animation.
    /// </summary>
    public override void PlayOnMove()
    {
        
    }
}
