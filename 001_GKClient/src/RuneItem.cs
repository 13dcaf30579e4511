/*
 * Shows one rune in a grid: icon, level, count, an optional highlight background and a selection
 * frame, with the icon grayed when the count is zero. The clip flag picks how the graying is done:
 * true hands it to a material render callback, false applies ImageEffect directly.
 */
using System;
using SELSAVIO;
using UnityEngine;

public class RuneItem : ViewListItem 
{
	public static string TypeName = "RuneItem";
	public override string Type {
		get {
			return TypeName;
		}
	}

	public UITexture icoRune;				//符文图标
	public UISprite bg;						//背景
	public UISprite select;					//选中效果
	public UILabel lblLevel;				//等级
	public UILabel lblNumber;				//数量
	public GKClient.Rune vo;

	/// <summary>
	/// The icon loads asynchronously into icoRune. The Arabic build mirrors the icon and moves the
	/// count label to x 24. The background shows only when isActive is true, so by default it is
	/// hidden.
	/// </summary>
	public void SetData(GKClient.Rune vo, bool clip, bool isActive = false)
	{
		this.vo = vo;
		ItemProxy.Instance.loadItemIconTexture2D(this.vo.ico, delegate(Texture2D obj) {
			icoRune.mainTexture = obj;
		}, this.gameObject);
		lblLevel.text = this.vo.formatLevel;

        if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
        {
            icoRune.transform.localScale = new Vector3(-1, 1, 1);
        }
		if (lblNumber != null)
		{
			lblNumber.text = this.vo.count.ToString();
            if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
            {
                lblNumber.transform.localPosition = new Vector3(24, lblNumber.transform.localPosition.y, lblNumber.transform.localPosition.z);
            }
		}
		if (clip)
		{
			icoRune.onRender = HandleOnRenderCallback;
		}
		else
		{
			if (this.vo.count > 0)
			{
				ImageEffect.TurnNormal(icoRune);
			}
			else
			{
				ImageEffect.TurnGray(icoRune);
			}
		}
		if (bg != null)
		{
			//当作为活动符文的时候，需要突出显示
			bg.gameObject.SetActive (isActive);
		}
	}

	/// <summary>
	/// A prefab without a select sprite is allowed; selecting then shows nothing.
	/// </summary>
	public void Select ()
	{
		if (select != null)
		{
			select.gameObject.SetActive (true);
		}
	}
	
	public void UnSelect ()
	{
		if (select != null)
		{
			select.gameObject.SetActive (false);
		}
	}

	//渲染时根据符文数量设置材质的_isGray参数
	void HandleOnRenderCallback(Material mat)
	{
		// Materials without _isGray are left alone. The value is 0 while the count is above zero
		// and 1 at zero.
		if (mat.HasProperty("_isGray"))
		{
			mat.SetInt("_isGray", vo.count > 0 ? 0 : 1);
		}
	}

	public void ClickRune ()
	{
	}
}
