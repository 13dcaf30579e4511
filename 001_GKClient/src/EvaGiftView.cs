/*
 * Shows a one-item reward popup, counts down its expiry each second and runs the window's open and
 * close scale animation. InitUI takes the gift record, starts a one-second CheckTime timer and
 * fills the icon, quality background and count. CheckTime closes the window once the proxy no
 * longer holds a gift. The claim button only raises CliamItemHandler for the mediator to handle.
 * Clicking the icon shows the item's name and description in a tooltip placed above and to the
 * left of the icon.
 */
using System;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using GKClient;
using SELSAVIO.APP_VERSION;

[RequireComponent(typeof(__RegisterMediator))]
[ContentID("evagift_content")]
[RegisterAttribute(typeof(EvaGiftViewMediator))]
public class EvaGiftView : GKContent
{
	public UILabel lblDesc;

	public UILabel lblTitle;

	public UITexture ico;

	public UITexture quality;

	public UILabel lblItemCount;

	public UILabel lblExpire;

	public UILabel lblClaim;

	public UISprite titleBg;

	public GameObject indicator;

	public Action CliamItemHandler;

	private EvaGiftVO giftVO;

	private bool isPlay;

	private void Start()
	{
		this.lblClaim.text = I18n.T("common.claim", null);
		this.lblTitle.text = I18n.T("common.congratulation", null);
		this.lblDesc.text = I18n.T("dialog.evagift.desc", null);
		// The title background grows with the translated title: a 300-wide label gives a 524-wide
		// background.
		this.titleBg.width = this.lblTitle.width + 224;
	}

	public void InitUI(EvaGiftVO vo)
	{
		this.giftVO = vo;
		// CancelInvoke with no argument stops every pending invoke on this component, so calling
		// InitUI again restarts the countdown instead of running two timers.
		if (base.IsInvoking())
		{
			base.CancelInvoke();
		}
		base.InvokeRepeating("CheckTime", 0f, 1f);
		this.PlayAnimation();
		ItemVO item = this.giftVO.GetItem();
		this.lblItemCount.text = item.count.ToString();
		if (item.IsMaterial || item.IsGem)
		{
			this.quality.mainTexture = ItemProxy.Instance.loadIcoBGTexture(item);
			this.quality.color = Utils.getQualityColor(item.quality);
		}
		ItemProxy.Instance.loadItemIconTexture2D(item.getIcoPath(), delegate(Texture2D receive)
		{
			this.ico.mainTexture = receive;
		}, this.ico.gameObject);
		// In the Arabic build the icon is mirrored with a negative x scale and the count label is
		// moved to x = 251, keeping its y and z.
		if (AppVersion.IS_ARABIC_VERSION)
		{
			this.ico.transform.localScale = new Vector3(-1f, 1f, 1f);
			this.lblItemCount.transform.localPosition = new Vector3(251f, this.lblItemCount.transform.localPosition.y, this.lblItemCount.transform.localPosition.z);
		}
	}

	private void CheckTime()
	{
		// The countdown shows this view's own giftVO, but the window closes once the proxy's gift
		// is cleared.
		if (EvaGiftProxy.Instance.giftVO == null)
		{
			base.window.CloseWindow();
			return;
		}
		this.lblExpire.text = I18n.T("common.ending", null) + ": " + Formatter.FormatTime(this.giftVO.leftTime, false);
	}

	private void PlayAnimation()
	{
		// The TweenScale is added once per window; the first finish marks the intro as done, and the
		// reverse play after that disposes the window.
		if (base.window.gameObject.GetComponent<TweenScale>() != null)
		{
			return;
		}
		TweenScale tweenScale = base.window.gameObject.AddComponent<TweenScale>();
		tweenScale.duration = 0.15f;
		tweenScale.from = new Vector3(0.25f, 0.25f, 0.25f);
		tweenScale.to = new Vector3(1f, 1f, 1f);
		tweenScale.onFinished.Add(new EventDelegate(this, "OnFinish"));
	}

	public void OnClose()
	{
		// isPlay is still false until the opening tween finishes, so a close during the intro
		// closes at once without a reverse animation.
		if (!this.isPlay)
		{
			base.window.CloseWindow();
		}
		else
		{
			base.window.gameObject.GetComponent<TweenScale>().PlayReverse();
		}
	}

	private void OnFinish()
	{
		if (!this.isPlay)
		{
			this.isPlay = true;
		}
		else
		{
			this.Dispose();
		}
	}

	private void Dispose()
	{
		UnityEngine.Object.Destroy(base.window.gameObject.GetComponent<TweenScale>());
		base.window.CloseWindow();
	}

	public void OnCliamItem()
	{
		if (this.CliamItemHandler != null)
		{
			this.CliamItemHandler();
		}
	}

	public void OnClickCell()
	{
		Vector3 localPosition = this.ico.transform.localPosition;
		// Moves the tip anchor left by the icon width plus 190 and up by 250 in local space, then
		// converts it to world and then screen space.
		localPosition.x -= (this.ico.width + 190f);
		localPosition.y += 250f;
		localPosition = this.ico.transform.localToWorldMatrix.MultiplyPoint(localPosition);
		ItemVO item = this.giftVO.GetItem();
		UIItemTip.Show(item.name, item.desc, 0, UICamera.current.GetComponent<Camera>().WorldToScreenPoint(localPosition), true, null);
	}
}
