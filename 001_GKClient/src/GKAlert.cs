/*
 * Shows a modal alert. Show and ShowStyle wrap the callbacks into an AlertVO and open the "alert"
 * content, whose mediator passes the VO to SetData. SetData fills the texts, styles the window by
 * level and switches to a larger layout when the text runs past three lines. It also shows buttons
 * by the flag bits and centres the button labels with or without icons. It hooks the window close
 * to OnCancel, except for the ERROR level. OnOK and OnCancel close the window before running the
 * stored callback.
 */
using UnityEngine;
using System;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using SELSAVIO.APP_VERSION;


/// <summary>
/// The view
/// </summary>
[ContentID("alert")]
[RegisterAttribute(typeof(GKAlertMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class GKAlert : GKContent
{
	/// <summary>
	/// Content label height above which SetData switches to the larger window and scroll area.
	/// </summary>
	public const int LINE_3_HEIGHT = 84;
	/// <summary>
	/// Button flags for Show: 2 shows the confirm button, 4 with it the cancel button as well.
	/// </summary>
	public const int OK = 2;
	public const int YES_NO = 6;

	/// <summary>
	/// Every alert type maps to a flag value; only DEFAULT leaves the cancel button off.
	/// </summary>
	public static class ALERT_TYPE
	{
		public const int DEFAULT = OK;
		public const int CONFIRM_CANCEL = YES_NO;
		public const int TYPE_CONFIRM_CANCEL = YES_NO;
		public const int TYPE_CONFIRM_CANCEL_TEXT = YES_NO;
	}

	public static class LABLESTATE
	{
		public const int BUY_BTN = YES_NO;
	}
	/// <summary>
	/// The label content.
	/// </summary>
	public UILabel lblContent;
	/// <summary>
	/// The label ok.
	/// </summary>
	public UILabel lblOK;
	/// <summary>
	/// The label cancel.
	/// </summary>
	public UILabel lblCancel;
	/// <summary>
	/// The button ok.
	/// </summary>
	public UISprite btnOk;
	/// <summary>
	/// The button canel.
	/// </summary>
	public UISprite btnCanel;
	/// <summary>
	/// Kept so that OnOK and OnCancel can reach the callbacks.
	/// </summary>
	private GKClient.AlertVO vo;

	public UIScrollView scroll;

	public UISprite okIcon;
	public UISprite cancelIcon;

	public void SetData(GKClient.AlertVO vo)
	{
		this.vo = vo;
		lblContent.text = vo.desc;
		lblOK.text = vo.confirmLabel;
		lblCancel.text = vo.cancelLabel;

		// NOTICE and WARNING only swap the background sprite. ERROR keeps the sprite and calls
		// ChangeMaskClickEvent(false). Any other level changes neither.
		switch(vo.level)
		{
		case GKClient.ALERT_LEVEL.NOTICE:
			window.bg.bg.spriteName = "alert_bg";
			break;
		case GKClient.ALERT_LEVEL.WARNING:
			window.bg.bg.spriteName = "alert_bg_red";
			break;
		case GKClient.ALERT_LEVEL.ERROR:
			window.ChangeMaskClickEvent(false);
			break;
		}

		int btnPosY = -175;
		//默认X位置偏移量
		int offsetX = 0;
		// The height is read after the new text was set above, so it reflects this alert's
		// content.
		if (lblContent.height > LINE_3_HEIGHT) {
			window.AdjustSize(550, 300);
			lblContent.width = 460;
			scroll.panel.SetRect(0f, 0f, 460f, 170f);
			btnPosY = -205;

			//当文字超出面板高度时，确定按钮与取消按钮向右偏移
			offsetX = 5;
			window.head.gameObject.transform.localPosition = new Vector3 (0f, 23f, 0f);
		}
		// Without the confirm bit no button is shown, whatever the cancel bit holds.
		if(Convert.ToBoolean(vo.flag&GKClient.AlertVO.CONFIRM_BIT))
		{
			btnOk.gameObject.SetActive(true);
			if(Convert.ToBoolean(vo.flag&GKClient.AlertVO.CANCEL_BIT))
			{
				btnCanel.gameObject.SetActive(true);
				// Two buttons sit at x 35 and 235, a single one at 135. In the larger layout each
				// shifts by 5, for example to 40 and 240.
				btnOk.transform.localPosition = new Vector3(35 + offsetX, btnPosY, 0);
				btnCanel.transform.localPosition = new Vector3(235 + offsetX, btnPosY, 0);
			}
			else
			{
				btnOk.transform.localPosition = new Vector3(135 + offsetX, btnPosY, 0);
				btnCanel.gameObject.SetActive(false);
			}
			
		}
		else
		{
			btnOk.gameObject.SetActive(false);
			btnCanel.gameObject.SetActive(false);
		}


		//未指定图标
		if(string.IsNullOrEmpty(vo.confirmIcon))
		{
			okIcon.gameObject.SetActive(false);

			// Without an icon, the label goes to half the button width. For example, a width of
			// 180 gives x 90.
			var offset = btnOk.width/2;
			lblOK.transform.localPosition = new Vector3(offset, lblOK.transform.localPosition.y, lblOK.transform.localPosition.z);
		}
		else
		{
			okIcon.gameObject.SetActive(true);

			// The Arabic build mirrors the icon horizontally.
			if(AppVersion.IS_ARABIC_VERSION)
				okIcon.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);

			okIcon.spriteName = vo.confirmIcon;
			// With an icon, the label is centred in the space right of the icon. For example, an
			// icon at x 20 with width 40 gives 40, and a button 180 wide then puts the label at 40
			// + 70 = 110.
			var iconoffset = okIcon.transform.localPosition.x + okIcon.width/2;
			lblOK.transform.localPosition = new Vector3(iconoffset + (btnOk.width - iconoffset)/2, lblOK.transform.localPosition.y, lblOK.transform.localPosition.z);
		}

		
		if(string.IsNullOrEmpty(vo.cancelIcon))
		{
			cancelIcon.gameObject.SetActive(false);
			var offset = btnCanel.width/2;
			lblCancel.transform.localPosition = new Vector3(offset, lblCancel.transform.localPosition.y, lblCancel.transform.localPosition.z);
		}
		else
		{
			cancelIcon.gameObject.SetActive(true);
			
			if(AppVersion.IS_ARABIC_VERSION)
				cancelIcon.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
			
			cancelIcon.spriteName = vo.cancelIcon;
			var iconoffset = cancelIcon.transform.localPosition.x + cancelIcon.width/2;
			lblCancel.transform.localPosition = new Vector3(iconoffset + (btnCanel.width - iconoffset)/2, lblCancel.transform.localPosition.y, lblCancel.transform.localPosition.z);
		}


		lblContent.alignment = vo.alignment;

		// Removing first keeps repeated SetData calls from attaching OnCancel twice. ERROR alerts
		// then have no close handler attached.
		window.OnCustomCloseHandler -= OnCancel;
		if(vo.level != GKClient.ALERT_LEVEL.ERROR)
		{
			window.OnCustomCloseHandler += OnCancel;
		}
		lblContent.text = vo.desc;
	}

	public void OnOK()
	{
		// The window closes before the callback runs, so a callback that opens another alert does
		// so after this one is gone.
		window.OnClose();
		if(vo.confirmCallBack != null)
		{
			vo.confirmCallBack();
		}
	}

	public void OnCancel()
	{
		window.CloseWindow();
		if(vo.cancelCallback != null)
		{
			vo.cancelCallback();
		}
	}

	public static void Show(string content, string title = "", GKClient.ALERT_LEVEL level = GKClient.ALERT_LEVEL.NOTICE, 
	                        int flag = GKClient.AlertVO.CONFIRM_BIT, string confirmLabel = "", System.Action confirmCallback = null, System.Action cancelCallback = null,
	                        string cancelLabel = "", NGUIText.Alignment alignment = NGUIText.Alignment.Center)
	{
		// The callbacks are wrapped so the VO always holds non-null delegates, and a null argument
		// becomes a no-op.
		GKFrameManager.Instance.Show("alert", "alert", new GKClient.AlertVO(content, title, level, flag, confirmLabel, () =>{
			if(confirmCallback != null)
			{
				confirmCallback();
			}
		}, () => {
			if(cancelCallback != null)
			{
				cancelCallback();
			}
		}, cancelLabel, alignment), "npcwindow");
	}

	public static void ShowStyle(string content, string title = "", GKClient.ALERT_LEVEL level = GKClient.ALERT_LEVEL.NOTICE, 
	                        int flag = GKClient.AlertVO.CONFIRM_BIT, string confirmLabel = "", System.Action confirmCallback = null, string confirmiconName = "", System.Action cancelCallback = null,
	                        string cancelLabel = "", string canceliconName = "", NGUIText.Alignment alignment = NGUIText.Alignment.Center)
	{
		// Works like Show, but also passes the confirm and cancel icon names into the VO.
		GKFrameManager.Instance.Show("alert", "alert", new GKClient.AlertVO(content, title, level, flag, confirmLabel, () =>{
			if(confirmCallback != null)
			{
				confirmCallback();
			}
		}, () => {
			if(cancelCallback != null)
			{
				cancelCallback();
			}
		}, cancelLabel, alignment,confirmiconName,canceliconName), "npcwindow");
	}
}
