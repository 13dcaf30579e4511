/*
 * Alert fills an NGUI dialog from an AlertInfo. setData copies the texts, widens the title
 * background to fit the title, and shows zero, one or two buttons according to the flag bits. OnOK
 * and OnCancel then run the callbacks kept in that AlertInfo, while AlertInfo itself only carries
 * one dialog's values and defaults.
 */
using UnityEngine;
using System;

public class Alert : MonoBehaviour
{

    public UILabel lblTitle;
    public UISprite titleBg;
    public UILabel lblContent;
    public UILabel lblOK;
    public UILabel lblCancel;
    public UIButton btnOk;
    public UIButton btnCanel;

    public System.Action confirmCallBack;
    public System.Action cancelCallback;
    public UISprite red;
    public UISprite normal;
    private AlertInfo info;
    // Use this for initialization
    void Start()
    {
        if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
        {
            // Mirrors the whole dialog horizontally for the Arabic build.
            transform.localScale = new Vector3(-1, 1, 1);
        }
    }

    public void OnOK()
    {
        // info is assigned only in setData, so setData has to run before a button calls OnOK or
        // OnCancel; the callbacks used are the AlertInfo ones, not the public fields on this
        // component.
        if (info.confirmCallBack != null)
        {
            info.confirmCallBack();
        }
    }

    public void OnCancel()
    {
        if (info.cancelCallback != null)
        {
            info.cancelCallback();
        }
    }

    public void setData(AlertInfo vo)
    {
        info = vo;
        lblTitle.text = vo.title;
        // The background is the label width plus 225 units; for example, a 300-wide title gives a
        // 525-wide background.
        titleBg.width = lblTitle.width + 225;
        lblContent.text = vo.desc;
        lblOK.text = vo.confirmLabel;
        lblCancel.text = vo.cancelLabel;
        // Cancel is checked only inside the confirm branch. Flag 6 (2|4) shows both buttons at x
        // -114 and 116, flag 2 centres OK at x 0, and flag 4 or 1 alone shows no button.
        if (Convert.ToBoolean(vo.flag & AlertInfo.CONFIRM_BIT))
        {
            btnOk.gameObject.SetActive(true);
            if (Convert.ToBoolean(vo.flag & AlertInfo.CANCEL_BIT))
            {
                btnCanel.gameObject.SetActive(true);
                btnOk.transform.localPosition = new Vector3(-114, -200, 0);
                btnCanel.transform.localPosition = new Vector3(116, -200, 0);
            }
            else
            {
                btnOk.transform.localPosition = new Vector3(0, -200, 0);
                btnCanel.gameObject.SetActive(false);
            }
        }
        else
        {
            btnOk.gameObject.SetActive(false);
            btnCanel.gameObject.SetActive(false);
        }
    }
}
public class AlertInfo
{
    public const int NO_BUTTON_BIT = 1;
    public const int CONFIRM_BIT = 2;
    public const int CANCEL_BIT = 4;
    public int flag;
    public string confirmLabel;
    public string cancelLabel;
    public string desc;
    public string title;
    public System.Action confirmCallBack;
    public System.Action cancelCallback;
    /// <summary>
    /// The defaults give a dialog titled "Alert" with only an OK button and no callbacks.
    /// </summary>
    public AlertInfo(string title = "Alert", string desc = "", int flag = CONFIRM_BIT,
        string confirmLabel = "",
        System.Action confirmCallback = null,
        System.Action cancelCallback = null,
        string cancelLabel = "")
    {
        this.title = title;
        this.desc = desc;
        this.flag = flag;
        this.confirmLabel = confirmLabel;
        this.cancelLabel = cancelLabel;
        this.confirmCallBack = confirmCallback;
        this.cancelCallback = cancelCallback;
    }
}
