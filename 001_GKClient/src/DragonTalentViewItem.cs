/*
 * One talent cell in the dragon talent grid. SetData shows either a locked state with a go-to
 * button or an unlocked state with a use button. In the unlocked state, once-per-second timers
 * track cooldown progress and the active period, and each timer cancels itself when its condition
 * ends and re-evaluates the use button. Clicks are sent upward by method name to the enclosing
 * DragonTalentView. The tooltip shows a static status, or, while an active talent has a visible
 * timer, refreshes every second with the remaining active time.
 */
using UnityEngine;
using System;
using SELSAVIO;
using SELSAVIO.I18N;

public class DragonTalentViewItem : ViewListItem {
	public static string TypeName = "DragonTalentViewItem";
	/// <summary>
	/// The icon.
	/// </summary>
	public UITexture ico;
	/// <summary>
	/// The lock group.
	/// </summary>
	public GameObject lockGroup;
	/// <summary>
	/// The lbl lock desc.
	/// </summary>
	public UILabel lblLockDesc;
	/// <summary>
	/// The button use.
	/// </summary>
	public UIButton btnUse;
	/// <summary>
	/// The lbl use.
	/// </summary>
	public UILabel lblUse;
	/// <summary>
	/// The button goto.
	/// </summary>
	public UIButton btnGoto;
	/// <summary>
	/// The lbl goto.
	/// </summary>
	public UILabel lblGoto;
	/// <summary>
	/// The progress.
	/// </summary>
	public UISlider progress;
	/// <summary>
	/// The lbl time.
	/// </summary>
	public UILabel lblTime;
	/// <summary>
	/// The icoSelect
	/// </summary>
	public UISprite icoSelect;

	private DragonTalentVO talentVO;
	/// <summary>
	/// Coloured status line prefixed to the tooltip description; kept between calls, and
	/// repeatShowUIItemTip overwrites it every second.
	/// </summary>
	private string status;
	/// <summary>
	/// Passed to the tooltip as its close callback; in the repeating case it stops the refresh
	/// timer.
	/// </summary>
	private Action closeCallback;

	public override string Type {
		get { return TypeName;}
	}
	
	void Awake()
	{
		if (lblUse != null)
			lblUse.text = I18n.T("common.use");

		if (lblGoto != null) {
			lblGoto.text = I18n.T("common.goto");
		}
		progress.gameObject.SetActive (false);
	}
	public void SetData(DragonTalentVO vo)
	{
		talentVO = vo;
		// The icon texture arrives through a callback, so it may be applied after SetData returns.
		ItemProxy.Instance.loadItemIconTexture2D(talentVO.icoPath,(obj)=>{ 
			ico.mainTexture = obj;
		}, this.gameObject);

		if (talentVO.isLock) { //from unlock to lock
			lockGroup.SetActive(true);
			lblLockDesc.text = vo.reqDesc;
			progress.gameObject.SetActive (false);
			if (btnGoto != null) {
				btnGoto.gameObject.SetActive(true);
			}
			if (btnUse != null) {
				btnUse.gameObject.SetActive(false);
			}
			// A locked talent has no timers, so every pending repeat on this item is stopped,
			// including a running tooltip refresh.
			CancelInvoke ();
		} else {
			lblLockDesc.text = vo.name;
			lockGroup.SetActive (false);

			//updateCooldownTime
			if (talentVO.IsCoolDown) {
				progress.gameObject.SetActive(true);
				//repeat update cool down time
				if(!IsInvoking("updateCooldownTime")) {
					InvokeRepeating("updateCooldownTime", 0 , 1f);
				}
			} else {
				progress.gameObject.SetActive(false);
				if(IsInvoking("updateCooldownTime")) {
					CancelInvoke("updateCooldownTime");
				}
			}
			if (btnGoto != null) {
				btnGoto.gameObject.SetActive(false);
			}
			setUseButton();

			//updateActiveTime
			if(talentVO.IsActive) {
				if(!IsInvoking("updateActiveTime")) {
					InvokeRepeating("updateActiveTime", 0 , 1f);
				}
			} else {
				if(IsInvoking("updateActiveTime")) {
					CancelInvoke("updateActiveTime");
				}
			}
		}
		setSelect ();
	}

	//set select animation
	private void setSelect() {
		// The highlight is visible only while the talent is active, and its alpha tween is
		// switched from a single play to looping.
		icoSelect.gameObject.SetActive (talentVO.IsActive);
		if (icoSelect.gameObject.activeSelf) {
			TweenAlpha tween = icoSelect.transform.GetComponent<TweenAlpha>();
			if(talentVO.IsActive){
				if(tween.style == UITweener.Style.Once) {
					tween.style = UITweener.Style.Loop;
					tween.Play();
				}
			}else {
				if(tween.style == UITweener.Style.Loop) {
					tween.style = UITweener.Style.Once;
				}
			}
		}
	}

	/// <summary>
	/// Runs each second while cooling down; when cooldown ends it hides the bar, re-enables use if
	/// allowed and stops itself.
	/// </summary>
	private void updateCooldownTime() {
		if (talentVO.IsCoolDown) { //updating
			progress.value = talentVO.percent;
			lblTime.text = Formatter.FormatTime(talentVO.LeftTime, false);
		} else { //for updated
			progress.gameObject.SetActive(false);
			setUseButton();
			CancelInvoke ("updateCooldownTime");
		}
	}

	/// <summary>
	/// Polls only for the end of the active period, then refreshes the button and highlight once
	/// and stops.
	/// </summary>
	private void updateActiveTime() {
		if(!talentVO.IsActive) {
			setUseButton();
			setSelect ();
			CancelInvoke ("updateActiveTime");
		}
	}

	private void setUseButton() {
		if(btnUse != null) {
			// Use is disabled while the talent is active or cooling down.
			if(talentVO.IsActive || talentVO.IsCoolDown) {
				Utils.disabledButton(btnUse);
			} else {
				Utils.enabledButton(btnUse);
			}
		}
	}

	/// <summary>
	/// Clicks the use.
	/// </summary>
	public void ClickUse() {
		// Calls DragonTalentView.UseDragonTalent by name on this object or a parent.
		SendMessageUpwards ("UseDragonTalent", talentVO);
	}

	/// <summary>
	/// Clicks the goto
	/// </summary>
	public void ClickGoto() {
		SendMessageUpwards ("GotoDragonTalent", talentVO);
	}

	/// <summary>
	/// While active with a visible timer, the tip is re-shown every second; otherwise a single tip
	/// with an active, cooldown or empty status is shown.
	/// </summary>
	public void ShowTooltip() {//switch between UIItemTip.Show and RepeatShowTooltip
		if (talentVO.IsActive && talentVO.isShowActiveTime) {
			closeCallback = ()=>{
				CancelInvoke("repeatShowUIItemTip");
			};
			InvokeRepeating("repeatShowUIItemTip", 0 , 1f);
		} else {
			closeCallback = null;
			if(talentVO.IsActive) {
				status = "[66FF71]" + I18n.T("common.dragontalent.activing") + "[-]";
			}else if(talentVO.IsCoolDown) {
				status = "[66FF71]" + I18n.T("common.dragontalent.cooldowning") + "[-]";
			}else {
				status = string.Empty;
			}
			showUIItemTip ();
		}
	}

	private void showUIItemTip() {
		// Anchors the tip at the icon's x and the item's y, converted to screen space with the
		// chrome camera.
		Vector3 pos = ico.transform.position;
		pos.y = this.transform.position.y;
		UIItemTip.Show(talentVO.name, status + "\n"+ talentVO.desc, 0, MainGame.Instance.chrome.chromeCamera.WorldToScreenPoint(pos),true, closeCallback);
	}

	private void repeatShowUIItemTip() {
		Vector3 pos = ico.transform.position;
		pos.y = this.transform.position.y;
		status = "[66FF71]" + I18n.T("common.dragontalent.activing") + " " + Formatter.FormatTime(talentVO.ActiveTime, false) + "[-]";
		UIItemTip.Show(talentVO.name, status + "\n" + talentVO.desc, 0, MainGame.Instance.chrome.chromeCamera.WorldToScreenPoint(pos),true, closeCallback);
		// When the active period ends, the refresh stops and ShowTooltip is called again, which
		// now takes the static branch.
		if (!talentVO.IsActive) {//update end
			CancelInvoke ("repeatShowUIItemTip");
			ShowTooltip(); 
		}
	}

	void OnDestroy() {
		CancelInvoke ();
	}

	/// <summary>
	/// Disabling stops only the tooltip refresh; the cooldown and active timers keep their
	/// schedule.
	/// </summary>
	void OnDisable() {
		CancelInvoke ("repeatShowUIItemTip");
	}
}
