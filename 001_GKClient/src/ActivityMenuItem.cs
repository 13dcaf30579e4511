/*
 * Fills one entry of the activity menu list from an ActivityVO passed in through Data. It picks a
 * compact or full layout, shows a countdown that refreshes every second, and marks activities as
 * new or doubled. A click sends the activity up the hierarchy as "JumpViewFromMenu" and stores a
 * seen flag for it in PlayerPrefs. getHeight follows the same two layouts, so the list can size
 * rows before any item is bound.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;

public class ActivityMenuItem : ViewListItem
{
	public static string TypeName = "ActivityMenuItem";
	
	/// <summary>
	/// The type of the list item.
	/// </summary>
	public override string Type { get { return TypeName; } }
		
	/// <summary>
	/// The data for this ViewListItem.
	/// </summary>
	/// <value>The data.</value>
	public override System.Object Data
	{
		get { return data; }
		set {
			data = null;
			data = value;
			SetData(data as GKClient.ActivityVO);
		}
	}
	public UILabel lblTime;

	public UILabel lblName;

	public UILabel lblSubName;

	public StageProgressUI slider;

	public UILabel lblSlider;

	public UILabel tooltip;

	public UnityEngine.GameObject tooltipObj;
	
	public UISprite activity_tag;

	GKClient.ActivityVO vo;
	
	public UnityEngine.GameObject progress_panel;
	
	public UISprite border;
	
	public UISprite bg_1;
	
	public UISprite bg_2;

	public UISprite doubleImage;
	
	public UILabel lblStage;
	
	void Awake()
	{
		tooltip.text = I18n.T("common.new", null);
	}
	
	public void SetData(GKClient.ActivityVO vo)
	{
		this.vo = vo;
		lblName.text = this.vo.activity_title;
		lblSubName.text = this.vo.activity_name;
		// Special-style activities (see isSpecialStyle) hide the progress panel and use 115/100
		// high backgrounds instead of 150/135. getHeight keeps each row 5 units taller than its
		// border.
		if (isSpecialStyle(vo))
		{
			progress_panel.gameObject.SetActive(false);
			border.height = 115;
			bg_1.height = 115;
			bg_2.height = 100;
			activity_tag.spriteName = "common_red_flag";
			bg_2.spriteName = "red_trans_bg";
		}
		else
		{
			progress_panel.gameObject.SetActive(true);
			border.height = 150;
			bg_1.height = 150;
			bg_2.height = 135;
			activity_tag.spriteName = vo.isCross ? "common_red_flag" : "common_blue_flag";
			bg_2.spriteName = vo.isCross ? "red_trans_bg" : "common_in_bg";
		}
		// Lord activities show their stage as cur_order out of event_count through the
		// "event.tab.stage" text.
		if(vo.isLordActivity)
		{
			lblStage.text = string.Format(I18n.T("event.tab.stage", new System.Collections.Generic.Dictionary<string, object>() {
				{"now", vo.cur_order},
				{"total", vo.event_count}
			}));
		} else {
			lblStage.text = string.Empty;	
		}
		this.UpdateTime();
		// List items are reused for other rows, so any running timer is cancelled before a new one
		// starts. Without this, repeating calls would pile up on the same item.
		if (this.IsInvoking("UpdateTime"))
		{
			this.CancelInvoke("UpdateTime");
		}
		this.InvokeRepeating("UpdateTime", 0f, 1f);
		// Only event types 1 to 3 fill the progress slider from requirement and event_point.
		if (vo.event_type == 1 || vo.event_type == 2 || vo.event_type == 3)
		{
			slider.InitProgress(vo.requirement, vo.event_point);
			this.lblSlider.text = ExtraMethods.FormatWithComma(this.vo.event_point);
		}
		this.UpdateIconState();
		activity_tag.width = lblName.width+60;
		// The stage label sits 20 units to the right of the flag, whose width follows the name
		// label. The Arabic build shifts it a further half of its own width.
		if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
		{
			lblStage.transform.localPosition = new UnityEngine.Vector3(20 + activity_tag.width + lblStage.width /2, -43, 0);
		} else 
		{
			lblStage.transform.localPosition = new UnityEngine.Vector3(20 + activity_tag.width, -43, 0);
		}
	}

	void UpdateIconState()
	{
		// The tooltip goes to a fixed spot when the double icon is visible. Otherwise it takes the
		// double icon's place.
		this.doubleImage.gameObject.SetActive(this.vo.doubles > 0);
		if (this.vo.tips_state)
		{
			this.tooltipObj.SetActive(false);
		}
		else
		{
			this.tooltipObj.SetActive(true);
			if (this.doubleImage.gameObject.activeSelf)
			{
				this.tooltipObj.transform.localPosition = new UnityEngine.Vector3(593f, -34f, 1f);
			}
			else
			{
				this.tooltipObj.transform.localPosition = this.doubleImage.transform.localPosition;
			}
		}
	}

	void UpdateTime()
	{
		if (this.lblTime.gameObject.activeInHierarchy)
		{
			// Checks run in this order: not started yet, running, then still shown after the end.
			// When all three times are zero, the label keeps its last text.
			if (this.vo.start_left_time > 0)
			{
				this.lblTime.text = I18n.T("event.start.time", null) + ": " + Formatter.FormatTime(this.vo.start_left_time, false);
				this.lblTime.color = NGUIText.ParseColor("66FF71", 0);
			}
			else if (this.vo.end_left_time > 0)
			{
				this.lblTime.text = I18n.T("event.active.time", null) + ": " + Formatter.FormatTime(this.vo.end_left_time, false);
				this.lblTime.color = NGUIText.ParseColor("ff6815", 0);
			}
			else if (this.vo.end_show_time > 0)
			{
				this.lblTime.text = I18n.T("common.expired", null);
				this.lblTime.color = NGUIText.ParseColor("999999", 0);
			}
		}
	}

	public void OnClickMenu()
	{
		if (!this.vo.tips_state)
		{
			// The flag is stored with the activity id as its key.
			PlayerPrefs.SetInt(this.vo.id.ToString(), 1);
			this.tooltipObj.SetActive(false);
		}
		this.SendMessageUpwards("JumpViewFromMenu", this.vo);
		this.UpdateIconState();
	}
	
	public float getHeight(GKClient.ActivityVO vo)
	{
		if (isSpecialStyle(vo))
		{
			return 120f;
		}
		return 155f;
	}

	//判断该活动是否需要做显示方式的特殊判断
	private bool isSpecialStyle(GKClient.ActivityVO vo)
	{
		if(vo.event_type == (int)ACTIVITY_TYPE.PRE || vo.event_type == (int)ACTIVITY_TYPE.OBSOLETE_PRE || vo.isLordActivity || vo.isTopUp)
		{
			return true;
		}
		return false;
	}
}
