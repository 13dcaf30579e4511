/*
 * A text-entry panel for sending a message. SetData applies a SendMessageVO's title, optional
 * character limit, placeholder, initial value and button label, and OnSend passes the typed text
 * to the VO's callback. SendMessageMediator hands the panel its VO in OnCreate. Sending is skipped
 * when the player is silenced, and the top window closes only when the callback returns true.
 */
using UnityEngine;

[ContentID("sendmessage_content")]
[SELSAVIO.MVC.Register(typeof(SendMessageMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class SendMessage : GKContent
{
    public UILabel lblHead;
    public UIInput txtInput;
    public UIButton btnSend;
    public UILabel lblSend;


    private GKView.SendMessageVO messagevo = null;

    public void Awake()
    {
        lblHead.text = SELSAVIO.I18N.I18n.T("common.sendmessage");
        lblSend.text = SELSAVIO.I18N.I18n.T("common.send");
    }


    public void Show()
    {
        gameObject.SetActive(true);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SetData(GKView.SendMessageVO messageVO)
    {
        if (messageVO != null)
        {
            this.messagevo = messageVO;

            lblHead.text = messageVO.title;
            // A characterLimit of 0 leaves the input's existing limit in place.
            if (this.messagevo.characterLimit != 0)
            {
                this.txtInput.characterLimit = this.messagevo.characterLimit;
            }
            // A null or empty defaultValue or btnLabel falls back to a localized default.
            if (string.IsNullOrEmpty(messagevo.defaultValue))
            {
                txtInput.defaultText = SELSAVIO.I18N.I18n.T("common.sendmessage.default");
            }
            else
            {
                txtInput.defaultText = messageVO.defaultValue;
            }
            txtInput.value = messageVO.value;
            if (string.IsNullOrEmpty(messageVO.btnLabel))
            {
                this.lblSend.text = SELSAVIO.I18N.I18n.T("common.send");
            }
            else
            {
                this.lblSend.text = messageVO.btnLabel;
            }
        }
    }


    public void OnSend()
    {
        if (PlayerProxy.Instance.CheckIsSilence() == false)
        {
            if (this.messagevo.callBack(this.txtInput.value))
            {
                TopWindow.instance.Hide();
            }
        }
    }
}
