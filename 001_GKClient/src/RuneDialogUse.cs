/*
 * Drives a rune fuse/break panel. It has a grid of the player's runes, three preview slots (top,
 * left, right), a count chooser (slider, input box, plus and minus) and an action button. SetData
 * builds the grid and enters fuse mode, and SetOpStatus switches mode and clears the slots.
 * Picking a rune runs _selectItem, which checks the rune, fills the slots and sets the count
 * range. OnOp passes the selected rune and count to the handler the mediator attached. When items
 * change, ReSelect animates the slots, and the animation's end refreshes the grid and quietly
 * reselects the same rune.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using SELSAVIO.MVC;
using UnityEngine;
using SELSAVIO.APP_VERSION;

[RegisterAttribute(typeof(RuneDialogUseMediator))]
[ContentIDAttribute("rune_dialog_use")]
[RequireComponent(typeof(__RegisterMediator))]
public class RuneDialogUse : BaseRuneDialog
{
	/// <summary>
	/// Raised by OnOp with the selected rune and the chosen count; the mediator subscribes to both
	/// in OnRegister.
	/// </summary>
	public Action<GKClient.Rune, int> OnRuseHandler;
	public Action<GKClient.Rune, int> OnBreakHandler;

	public UIGrid grid;							//图标的GridView
	public RuneItem itemTemplate;				//图标的Template

	public UIButton btnRuse;					//切换到合成的Button
	public UILabel lblRuse;						//合成Button中的text
	public UIButton btnBreak;					//切换到拆分的Button
	public UILabel lblBreak;					//拆分Button中的text

	public UITexture topRune;					//上边的图标
	public UITexture topBG; 
	public TweenAlpha topEffect;				//上边图标的光效
	public UILabel lblTopLevel;					//上边图标的等级

	public UITexture leftRune;					//左边的图标
	public UITexture leftBG; 
	public TweenAlpha leftEffect;				//左边图标的光效
	public UILabel leftLevel;					//左边图标的等级

	public UITexture rightRune;					//右边的图标
	public UITexture rightBG; 
	public TweenAlpha rightEffect;				//右边图标的光效
	public UILabel rightLevel;					//右边图标的等级

	public Transform topCenter;					//图标飞升后的终点位置
	public Transform leftCenter;				//合成图标的终点位置
	public Transform rightCenter;				//拆分图标的终点位置

	public UIButton btnOp;						//执行按钮
	public UILabel lblOp;						//执行button的text

	public GameObject sliderGroup;				//slider部分
	public UILabel label_useCount;				//slider部分的右侧token总数
	public UISlider slider_use;					//slider中间的slider组件
	public UIInput countInput;					//输入框输入后，拖动slider变化
    public GameObject successEffect;

	const int RUSE_STATUS = 0;					//Op 状态为合成
	const int BREAK_STATUS = 1;					//Op 状态为拆分
	/// <summary>
	/// Starts at -1 so the first SetOpStatus call from SetData never hits the same-mode early
	/// return.
	/// </summary>
	int currentStatus = -1;						//按钮当前状态
	/// <summary>
	/// Upper bound for useCount; _selectItem derives it from the rune's count, and SetOpStatus
	/// resets it to 1.
	/// </summary>
	int totalCount = 1;							//可操作的最大数量

	List<RuneItem> itemList;					//GridView中的ITEM数组
	RuneItem selectItem;							//选中的RuneItem
	List<GKClient.Rune> list;							//所有符文

	/// <summary>
	/// Kept between 1 and totalCount by the input, slider and plus/minus handlers; set to 0 while
	/// no usable rune is selected.
	/// </summary>
	int useCount;							//操作数量（合成/拆分）

	/// <summary>
	/// Item views are created only on the first call, one per rune in that list; later calls reuse
	/// them and only refresh their data.
	/// </summary>
	public void SetData(List<GKClient.Rune> list)
	{
		this.list = list;
		if (itemList == null)
		{
			itemList = new List<RuneItem>();
			for (var i = 0; i < list.Count; i++)
			{
				var item = GameObject.Instantiate(itemTemplate) as RuneItem;
				item.transform.parent = itemTemplate.transform.parent;
				item.transform.Reset();
				item.gameObject.SetActive(true);
				grid.AddChild(item.transform);
				itemList.Add (item);
			}
		}
        // Mirrors the three slot icons horizontally for the Arabic build.
        if (AppVersion.IS_ARABIC_VERSION)
        {
            topRune.transform.localScale = new Vector3(-1, 1, 1);
            leftRune.transform.localScale = new Vector3(-1, 1, 1);
            rightRune.transform.localScale = new Vector3(-1, 1, 1);
        }
        UpdateRuneListCount();
		lblRuse.text = SELSAVIO.I18N.I18n.T("common.fuse");
		lblBreak.text =  SELSAVIO.I18N.I18n.T("common.breakitem");
		// Runs in full on the first call because currentStatus starts at -1; on later calls while
		// already in fuse mode it returns without clearing the selection.
		SetOpStatus(RUSE_STATUS);
	}

	/// <summary>
	/// Passing false for clip makes each grid icon turn gray at once when its count is zero;
	/// selectItem is left alone so TweenPositionComplete can reselect it.
	/// </summary>
	public void UpdateRuneListCount()
	{
		for (var i = 0; i < list.Count; i++)
		{
			itemList[i].SetData(list[i], false);
		}
		//把下边符文框里的所有图标归还，ICO置空，光效关闭，按钮禁用
		topRune.mainTexture = null;
		lblTopLevel.text = string.Empty;
		topBG.gameObject.SetActive(false);

		leftRune.mainTexture = null;
		leftLevel.text = string.Empty;
		leftBG.gameObject.SetActive(false);

		rightRune.mainTexture = null;
		rightLevel.text = string.Empty;	
		rightBG.gameObject.SetActive(false);

		topEffect.enabled = rightEffect.enabled = leftEffect.enabled = false;
		topRune.alpha = rightRune.alpha = leftRune.alpha = 1;
		// Puts the side icons back at their resting places, undoing where the last tween left
		// them.
		leftRune.transform.localPosition = leftCenter.transform.localPosition;
		rightRune.transform.localPosition = rightCenter.transform.localPosition;
		Utils.disabledButton (btnOp);
	}

	/// <summary>
	/// Returns at once when op is already the current mode, so pressing the active tab keeps the
	/// current selection.
	/// </summary>
	void SetOpStatus(int op)
	{
		if (currentStatus == op)
		{
			return;
		}
		selectItem = null;
		foreach (var item in itemList)
		{
			item.UnSelect ();
		}
		currentStatus = op;
		// Each mode button is clickable only while the other mode is showing.
		btnRuse.isEnabled = (currentStatus == BREAK_STATUS);
		btnBreak.isEnabled = (currentStatus == RUSE_STATUS);

		//清空符文框
		topRune.mainTexture = null;
		lblTopLevel.text = string.Empty;
		topBG.gameObject.SetActive(false);
		leftRune.mainTexture = null;
		leftLevel.text = string.Empty;
		leftBG.gameObject.SetActive(false);
		rightRune.mainTexture = null;
		rightLevel.text = string.Empty;	
		rightBG.gameObject.SetActive(false);
		lblOp.text = (currentStatus == RUSE_STATUS)?SELSAVIO.I18N.I18n.T("common.fuse"):SELSAVIO.I18N.I18n.T("common.breakitem");
		topEffect.enabled = rightEffect.enabled = leftEffect.enabled = false;
		topRune.alpha = rightRune.alpha = leftRune.alpha = 1;
		leftRune.transform.localPosition = leftCenter.transform.localPosition;
		rightRune.transform.localPosition = rightCenter.transform.localPosition;
		Utils.disabledButton (btnOp);

		sliderGroup.SetActive (false);
		useCount = 0;
		totalCount = 1;

        hideSuccessEffect();
	}

	/// <summary>
	/// Called by the mediator when items change; the grid refresh happens when the animation ends,
	/// not here.
	/// </summary>
	public void ReSelect()
	{
		PlayEffect ();
	}

	/// <summary>
	/// Runs once per animation because it hangs only on the left icon's tween; the success effect
	/// plays only for fusing.
	/// </summary>
	public void TweenPositionComplete()
	{
		if (currentStatus == RUSE_STATUS)
		{
            playSuccessEffect();
			ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.fuse.success"),"common_tanhao");
		}
		else
		{
			ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.breakitem.success"),"common_tanhao");		
		}
		UpdateRuneListCount ();
		if (selectItem != null)
		{
			// isClick false rechecks the same rune against its new count without toasts; if it no
			// longer qualifies, the slots stay empty and the button disabled.
			_selectItem (selectItem, false);
		}
	}

	void PlayEffect()
	{
		// Fuse: both lower icons fly from their centers up into topCenter; break: both start at
		// topCenter and split to their own centers, 0.5 s each.
		Vector3 to1 = Vector3.zero, to2 = Vector3.zero;
		if (currentStatus == RUSE_STATUS)
		{
			leftRune.transform.localPosition = leftCenter.transform.localPosition;
			rightRune.transform.localPosition = rightCenter.transform.localPosition;
			to1 = to2 = topCenter.transform.localPosition;
		}
		else
		{
			leftRune.transform.localPosition = topCenter.transform.localPosition;
			rightRune.transform.localPosition = topCenter.transform.localPosition;
			to1 = leftCenter.transform.localPosition;
			to2 = rightCenter.transform.localPosition;
		}
		var tween1 = TweenPosition.Begin (this.leftRune.gameObject, 0.5f, to1);
		var tween2 = TweenPosition.Begin (this.rightRune.gameObject, 0.5f, to2);
		// Clearing before adding leaves one TweenPositionComplete handler on the left tween and
		// none on the right, so the completion runs once per play even if Begin returns a tween
		// used before.
		tween1.onFinished.Clear ();
		tween1.AddOnFinished (TweenPositionComplete);
		tween2.onFinished.Clear ();
		tween1.PlayForward ();
		tween2.PlayForward ();
	}
    void playSuccessEffect()
    {
        // Turning the object off before on restarts anything it plays on activation, so
        // back-to-back successes each show the effect.
        successEffect.SetActive(false);
        successEffect.SetActive(true);
    }
    void hideSuccessEffect()
    {
        successEffect.SetActive(false);
    }
	/// <summary>
	/// Reset comes first so every early return below leaves the slider hidden, the count at 0 and
	/// the button disabled.
	/// </summary>
	void _selectItem(RuneItem item, bool isClick = true)
	{
		sliderGroup.SetActive (false);
		useCount = 0;
		totalCount = 1;
		Utils.disabledButton (btnOp);
		// Toasts only for a real click; a silent reselection after an operation just stops.
		if (item.vo.count == 0)
		{
			if (isClick)
			{
				ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.rune.empty"),"common_tanhao");
			}
			return;
		}
		if (currentStatus == RUSE_STATUS)
		{
			// 25 is treated as the top level, which cannot be fused further.
			if (item.vo.level == 25)
			{
				if (isClick)
				{
					ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.rune.maxlevel"),"common_tanhao");
				}
				return;
			}
			// An occupied rune holds one copy back, so with two or fewer there is no pair left to
			// fuse.
			if (item.vo.IsOccupy && item.vo.count <= 2)
			{
				if (isClick)
				{
					ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.rune.inuse"),"common_tanhao");
				}
				return;
			}
			// A lone unoccupied copy still shows in the left slot, but the button stays off and
			// totalCount works out to 0.
			if (item.vo.count == 1)
			{
				Utils.disabledButton (btnOp);
			}
			else
			{
				Utils.enabledButton(btnOp);
			}
			//光效设置在上方
			this.topEffect.enabled = true;
			this.leftEffect.enabled = this.rightEffect.enabled = false;
			//左边显示被点击的rune
			ItemProxy.Instance.loadItemIconTexture2D(item.vo.ico, delegate(Texture2D obj) {
				leftRune.mainTexture = obj;
			}, leftRune.gameObject);
			leftLevel.text = item.vo.formatLevel;
			leftBG.gameObject.SetActive (true);

			if (item.vo.count == 1)
			{
				rightRune.mainTexture = null;
			}
			else
			{
				ItemProxy.Instance.loadItemIconTexture2D(item.vo.ico, delegate(Texture2D obj) {
					rightRune.mainTexture = obj;
				}, rightRune.gameObject);				
			}
			rightLevel.text = (item.vo.count == 1)? string.Empty: item.vo.formatLevel;
			rightBG.gameObject.SetActive (item.vo.count > 1);

			//上方显示被点击的下一等级的rune
			ItemProxy.Instance.loadItemIconTexture2D(list[item.vo.level].ico, delegate(Texture2D obj) {
				topRune.mainTexture = obj;
			}, topRune.gameObject);
			lblTopLevel.text = list[item.vo.level].formatLevel;
			topBG.gameObject.SetActive (true);

			if (item.vo.count >= 2)
			{
				sliderGroup.SetActive(true);
			}
			else
			{
				sliderGroup.SetActive(false);
			}
			// Each fuse takes two copies and an occupied rune keeps one back: count 7 occupied
			// gives (7-1)/2 = 3, count 6 occupied gives 2, count 6 free gives 3; the count starts
			// at this maximum.
			totalCount = (item.vo.IsOccupy)?(item.vo.count - 1) / 2:item.vo.count / 2;
			useCount = totalCount;
		}
		else
		{
			//光效设置在双方
			if (item.vo.level == 1)
			{
				if (isClick)
				{
					ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.rune.minlevel"),"common_tanhao");
				}
				return;
			}
			// The only copy of an occupied rune is the one in use, so there is nothing to split.
			if (item.vo.IsOccupy && item.vo.count == 1)
			{
				if (isClick)
				{
					ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.rune.inuse"),"common_tanhao");
				}
				return;
			}
			Utils.enabledButton(btnOp);
			this.topEffect.enabled = false;
			this.leftEffect.enabled = this.rightEffect.enabled = true;

			//上方显示被点击的rune
			ItemProxy.Instance.loadItemIconTexture2D(item.vo.ico, delegate(Texture2D obj) {
				topRune.mainTexture = obj;
			}, topRune.gameObject);
			lblTopLevel.text = item.vo.formatLevel;
			topBG.gameObject.SetActive (true);		
			leftBG.gameObject.SetActive (true);
			rightBG.gameObject.SetActive (true);

			//下方显示前一等级的rune
			ItemProxy.Instance.loadItemIconTexture2D(list[item.vo.level - 2].ico, delegate(Texture2D obj) {
				leftRune.mainTexture = obj;
			}, leftRune.gameObject);

			ItemProxy.Instance.loadItemIconTexture2D(list[item.vo.level - 2].ico, delegate(Texture2D obj) {
				rightRune.mainTexture = obj;
			}, rightRune.gameObject);

			leftLevel.text = list[item.vo.level - 2].formatLevel;
			rightLevel.text = list[item.vo.level - 2].formatLevel;

			sliderGroup.SetActive(true);
			// Each break takes one copy, minus the one in use; the count starts at 1.
			totalCount = (item.vo.IsOccupy)?item.vo.count - 1:item.vo.count;
			useCount = 1;
		}
        // The Arabic build puts the slash after the total instead of before it.
        if (AppVersion.IS_ARABIC_VERSION)
        {
            label_useCount.text = string.Format("{0}/",totalCount.FormatWithComma());
        }
        else
        {
            label_useCount.text = string.Format("/{0}",totalCount.FormatWithComma());
        }
		countInput.value = useCount.FormatWithComma();
		// A single copy to fuse gives none to use (its slider hidden): the slider at 0, not 0/0.
		slider_use.value = totalCount > 0 ? (float)useCount/(float)totalCount : 0f;
		selectItem = item;
		// Highlights by matching the rune id, so the matching grid item is marked even after its
		// data was refreshed.
		foreach (var iter in itemList)
		{
			if (iter.vo.id == selectItem.vo.id)
			{
				iter.Select ();
			}
			else
			{
				iter.UnSelect ();
			}
		}
	}

	public void OnSelect (RuneItem item)
	{
		_selectItem (item);
	}

	public void OnRuse()
	{
		SetOpStatus (RUSE_STATUS);
	}

	public void OnBreak()
	{
		SetOpStatus (BREAK_STATUS);
	}

	/// <summary>
	/// Sends nothing while no rune is selected; the current mode decides which handler fires.
	/// </summary>
	public void OnOp()
	{
		if (selectItem == null)
		{
			return;
		}
		if (currentStatus == RUSE_STATUS)
		{
			OnRuseHandler.Invoke (selectItem.vo, this.useCount);
		}
		else
		{
			OnBreakHandler.Invoke (selectItem.vo, this.useCount);
		}
	}

	public void onInputReturn()
	{
		if (countInput.value == null || countInput.value.Length == 0)
		{
			return;
		}
		// Accepts the current culture's group separators, so "1,200" reads as 1200 under English
		// settings; a failed parse leaves 0, which the clamp below raises to 1.
		int.TryParse(countInput.value, NumberStyles.Integer | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out useCount);
		if (useCount > totalCount)
		{
			useCount = totalCount;
		}
		else if (useCount < 1)
		{
			useCount = 1;
		}
		// Moves the slider to match the clamped count and rewrites the box in formatted form.
		slider_use.value = (float)useCount/(float)totalCount;
		countInput.value = useCount.FormatWithComma();
	}

	public void onSliderChange()
	{
		// Convert.ToInt32 rounds to nearest, halves to even: slider 0.5 with totalCount 5 gives
		// 2.5, which becomes 2. The slider cannot pass 1, so only the lower bound is enforced.
		useCount = Convert.ToInt32(slider_use.value * totalCount);
		if (useCount < 1)
		{
			useCount = 1;
			slider_use.value = (float)useCount/(float)totalCount;
		}
		countInput.value = useCount.FormatWithComma();
	}

	public void onClickSubCount ()
	{
		// Never drops below 1; the slider follows the new count.
		--useCount;
		if (useCount < 1)
		{
			useCount = 1;
		}
		countInput.value = useCount.FormatWithComma();
		slider_use.value = (float)useCount/(float)totalCount;
	}

	public void onClickAddCount ()
	{
		// Capped at totalCount; the slider follows the new count.
		++useCount;
		if (useCount > totalCount)
		{
			useCount = totalCount;
		}
		countInput.value = useCount.FormatWithComma();
		slider_use.value = (float)useCount/(float)totalCount;
	}
}
