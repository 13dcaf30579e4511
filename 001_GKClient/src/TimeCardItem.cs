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
	/// gds needs at least as many entries as items; nothing is set up when no payment proxy exists.
	/// </summary>
	public void initData(IapGDS[] gds, int depth)
	{
		if(null == PaymentProxy.Instance)
		{
			return;
		}
		for(int i = 0; i < items.Length; i++)
		{
			items[i].initUI(gds[i]);
			items[i].setData(depth);
		}
	}

}
