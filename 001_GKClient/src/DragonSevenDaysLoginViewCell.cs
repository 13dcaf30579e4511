/*
 * Draws one day slot of a dragon login reward strip from a DragonRewardItem. SetData first resets
 * the cell to a neutral look: normal background, closed chest, no glow and no check. It then
 * adjusts background, chest and glow by the item's status. A cell whose item day equals the passed
 * current day shows its check mark and selects itself through OnClick, which sends OnClickCell
 * with the item up the hierarchy.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;

/// <summary>
/// Dragon Seven Days Login View Cell
/// </summary>
public class DragonSevenDaysLoginViewCell : MonoBehaviour
{
    public UISprite bg;

    public UISprite chest_open;
    public UITexture chest_close;

    public UISprite imgCheck;
    public UILabel lblDays;

    public GameObject effect;

    DragonRewardItem vo;

    /// <summary>
    /// Backing flag for isChecked; the setter keeps the check-mark sprite in step with it.
    /// </summary>
    bool _checked;
    public bool isChecked 
    {
        get
        {
            return _checked;
        }
        set
        {
            _checked = value;
            imgCheck.gameObject.SetActive(_checked);
        }
    }

    public void SetData(DragonRewardItem itemvo, int day)
    {
        vo = itemvo;
        // Item days start at zero, so the label is one-based: day 0 is shown as 1.
        lblDays.text = I18n.T("dialog.sevendaylogin.day",new Dictionary<string, object>(){
            {"Day",vo.day+1}
        });
        bg.spriteName = "liangquan";
        chest_open.gameObject.SetActive(false);
        chest_close.gameObject.SetActive(true);
        ImageEffect.TurnNormal(chest_close);
        effect.SetActive(false);
        imgCheck.gameObject.SetActive(itemvo.day == day);
        
        switch(vo.status)
        {
            case DragonRewardItemStatus.PENDING:
                effect.SetActive(true);
                break;
            case DragonRewardItemStatus.EXPIRED:
                bg.spriteName = "liangquan_gray";
                ImageEffect.TurnGray(chest_close);
                break;
            case DragonRewardItemStatus.CLAIMED:
                chest_open.gameObject.SetActive(true);
                // A claimed slot for the current day gets the bright open chest; claimed slots for
                // other days get the gray variant.
                if (itemvo.day == day)
                {
                    chest_open.spriteName = "chest_open";
                }
                else
                {
                    chest_open.spriteName = "chest_open_gray";
                }
                chest_close.gameObject.SetActive(false);
                break;
        }

        // Selection runs after all visuals are set, so the parent receives OnClickCell for today's
        // item with the cell already drawn.
        if (itemvo.day == day)
        {
            OnClick();
        }
    }

    public void OnClick()
    {
        isChecked = true;
        SendMessageUpwards("OnClickCell", vo);
    }
}
