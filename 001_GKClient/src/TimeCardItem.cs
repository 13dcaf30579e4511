using System;
using UnityEngine;
using SELSAVIO;


public class TimeCardItem : ViewListItem
{
	public static string TypeName = "TimeCardItem";

	public WeekMonthCardViewItem[] items;

	public override string Type 
	{
		get {
			return  TypeName;
		}
	}

	public override void initUI ()
	{
		this.transform.Reset();
	}

	/// <summary>
	/// A slot with no entry in gds is hidden; nothing is set up when no payment proxy exists.
	/// </summary>
	public void initData(IapGDS[] gds, int depth)
	{
		if(null == PaymentProxy.Instance)
		{
			return;
		}
		for(int i = 0; i < items.Length; i++)
		{
			items[i].gameObject.SetActive(i < gds.Length);
			if(i < gds.Length)
			{
				items[i].initUI(gds[i]);
				items[i].setData(depth);
			}
		}
	}

}
