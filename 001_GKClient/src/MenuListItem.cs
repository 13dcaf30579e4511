/*
 * Drives one button of the radial menu. SetData fills in the icon, caption, optional description
 * and click action, and OnClick runs that action once. A disabled entry shows the _gray variant of
 * its sprite and does not close the menu when clicked.
 */
using System;
using UnityEngine;

public class MenuListItem : MonoBehaviour
{
    public UISprite ico;
    public UISprite icoMask;
    public UILabel label;
    public UILabel lblDesc;
    private Action callBack;
    private bool enable;
    private string s_name;
    /// <summary>
    /// The color default is an RGBA hex string read by NGUIText.ParseColor. processIco may draw on
    /// the mask sprite, which is shown only when both it and the mask exist.
    /// </summary>
    public void SetData(string spriteName, string title, string desc, Action action, bool enable = true, Action<UISprite> processIco = null, string color = "47FDFFFF")
    {
        s_name = spriteName;
        this.enable = enable;
        label.text = title;
        callBack = action;
        // The mask is hidden first so that a reused button doesn't keep the mask from its previous
        // data.
        if (icoMask != null)
        {
            icoMask.gameObject.SetActive(false);
        }
        if (lblDesc != null)
        {
            lblDesc.color = NGUIText.ParseColor(color);
            if (string.IsNullOrEmpty(desc))
            {
                lblDesc.gameObject.SetActive(false);
            }
            else
            {
                lblDesc.gameObject.SetActive(true);
                lblDesc.text = desc;
            }
        }

        if (spriteName == "ico_gold")
        {
            ico.width = 88;
            ico.height = 88;
        }
        else
        {
            ico.width = 89;
            ico.height = 89;
        }

        if (!enable)
        {
            ico.spriteName = s_name + "_gray";
        }
        else
        {
            ico.spriteName = s_name;
        }

        if (processIco != null && icoMask != null)
        {
            icoMask.gameObject.SetActive(true);
            processIco(icoMask);
        }
    }


    /// <summary>
    /// The menu closes before the action runs. The callback is then cleared, so later clicks do
    /// nothing until SetData is called again.
    /// </summary>
    public void OnClick()
    {
        if (callBack != null)
        {
            if (canClose())
            {
                GetComponentInParent<MenuList>().Close();
            }
            callBack();
            callBack = null;
        }
    }

    private bool canClose()
    {
        if (!enable)
        {
            return false;
        }
        return true;
    }
}
