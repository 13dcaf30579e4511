/*
 * A quantity picker for placing several resource sites at once: SetData computes the most sites
 * that can be afforded and still fit, and the slider, text input and -/+ buttons all move one
 * shared count within 1..total_count. Each handler mirrors that count onto the other controls and
 * refreshes the cost label. onSite closes the quick window and passes the chosen count to the
 * callback taken from the site data.
 */
using SELSAVIO;
using UnityEngine;
using System;
[ContentID ("alliance_territory_resource_site_window_content")]
[SELSAVIO.MVC.Register(typeof (AllianceResourceMultySiteWindowMediator))]
[RequireComponent (typeof (__RegisterMediator))]
public class AllianceResourceMultySiteWindow : GKContent
{
	
	public UITexture icoTexture;
	public UILabel descText;
	public UISlider countSlider;
	public UIInput countInput;
	public Action<int> Callback;
	public UILabel lblLoyalty;

	
	/// <summary>
	/// Stays 0 until one of the input handlers runs, and is what onSite passes on.
	/// </summary>
	private int cur_count = 0;
	private int total_count = 0;
	
	private  AllianceTerritoryResourceSiteVO siteVO;
	
	public void SetData(AllianceTerritoryResourceSiteVO vo)
	{
		this.siteVO = vo;
		descText.text = SELSAVIO.I18N.I18n.T("common.placeresourcebuilding.desc");
		// Integer division, then capped by free slots: funds 2500 at 1000 each gives 2, and with
		// site_upper 5 and 4 sites already placed the cap makes it 1.
		total_count = AllianceProxy.Instance.AllianceFunds / vo.buildingvo.need_loyalty;
		int innumber = vo.buildingvo.site_upper - vo.buildingvo.resource_site_count;
		if(total_count>innumber)
		{
			total_count = innumber;
		}
		
		this.Callback = vo.callback;
		
		MapProxy.Instance.SetMapAllianceResMaterial(icoTexture, vo.buildingvo.typeid);
	}
	
	public void onSliderChange()
	{
		// The count never goes below 1, so the slider is snapped back to the position for 1. When
		// no site is allowed, nothing changes.
		if (total_count < 1)
			return;
		// Convert.ToInt32 rounds to nearest with halves to even: slider 0.5 with total 5 gives
		// 2.5, which becomes 2.
		cur_count = System.Convert.ToInt32(countSlider.value * total_count);
		if (cur_count < 1)
		{
			cur_count = 1;
			countSlider.value = (float)cur_count / (float)total_count;
		}
		countInput.value = cur_count.FormatWithComma();
		SetBuyLoyal();
	}
	
	public void onInputReturn()
	{
		if(countInput.value == null || countInput.value.Length == 0)
			return;
		if (total_count < 1)
			return;
		// The input is parsed as an integer, its comma separators taken out, and clamped to
		// 1..total_count. Letters make Convert throw.
		cur_count = System.Convert.ToInt32(countInput.value.Replace(",", ""));
		if (cur_count > total_count)
		{
			cur_count = total_count;
			countInput.value = cur_count.FormatWithComma();
		}
		else if(cur_count<1)
		{
			cur_count = 1;
			countInput.value = cur_count.FormatWithComma();
		}
		countSlider.value = (float)cur_count / (float)total_count;
		SetBuyLoyal();
	}
	
	public void onClickSub()
	{
		if (total_count < 1)
			return;
		--cur_count;
		if (cur_count < 1)
		{
			cur_count = 1;
		}
		countInput.value = cur_count.FormatWithComma();
		countSlider.value = (float)cur_count / (float)total_count;
		SetBuyLoyal();
	}
	
	public void onClickAdd()
	{
		if (total_count < 1)
			return;
		++cur_count;
		if (cur_count > total_count)
		{
			cur_count = total_count;
		}
		countInput.value = cur_count.FormatWithComma();
		countSlider.value = (float)cur_count / (float)total_count;
		SetBuyLoyal();
	}
	
	void SetBuyLoyal()
	{
		// The cost shown is the count times the per-site loyalty, e.g. 3 sites at 1000 shows
		// 3,000.
		lblLoyalty.text = (cur_count*siteVO.buildingvo.need_loyalty).FormatWithComma();
	}
	public void onSite()
	{
		if (this.Callback != null) 
		{
			QuickWindow.instance.Hide();
			this.Callback(cur_count);
		}
	}
	
}
