/*
 * Holds one map merchant's identity, status and time window, plus its goods grouped first by
 * config TYPE and then by TAB. Seed pulls the config rows whose ID matches coc_id, creates or
 * reuses one item per PID, and applies the server purchase state. It then drops items not yet
 * visible and, when isInit is set, sorts each tab. The time properties derive countdowns from
 * endTime and Settings.ServerTime.
 */
using UnityEngine;
using System.Collections.Generic;
using GKServer;
using System;
using SELSAVIO.I18N;

public class MapMerchantVO{
	public int id;
	public int coc_id;
	public long obj_id;
	public MapMerchantStatus status;
	public int buyRadius;
	public int startTime;
	public int endTime;

	Dictionary<int,Dictionary<int,List<MapMerchantItemVO>>> itemDic = new Dictionary<int,Dictionary<int, List<MapMerchantItemVO>>>();

	public MapMerchantVO(){

	}

	public void Seed(List<ApiMerchantItemVO> items, bool isInit)
	{
		List<MerchantGDS> gds = GDSManager.Instance.merchantGDS;
		gds = gds.FindAll(m => m.ID == coc_id);
		
		foreach(var i in gds)
		{
			if(i == null) continue;
			if(!itemDic.ContainsKey(i.TYPE))
			{
				itemDic[i.TYPE] = new Dictionary<int, List<MapMerchantItemVO>>();
			}
			
			if(!itemDic[i.TYPE].ContainsKey(i.TAB))
			{
				itemDic[i.TYPE][i.TAB] = new List<MapMerchantItemVO>();
			}
			
			// Reuses an existing item with the same PID so repeated seeds keep one entry per PID.
			// Items removed earlier as not yet visible are created again here.
			MapMerchantItemVO item = itemDic[i.TYPE][i.TAB].Find(t => t.id == i.PID);
			if(item == null)
			{
				item = new MapMerchantItemVO(i);
				itemDic[i.TYPE][i.TAB].Add(item);
			}
			item.Seed(items);
		}

		foreach (var item in itemDic)
		{
			foreach(var i in item.Value)
			{
				// Visibility is rechecked on every seed, so hidden items appear on a later seed
				// once their view time has passed.
				i.Value.RemoveAll(m => m.NoStart);
			}
		}

		if (isInit)
		{
			foreach (var item in itemDic)
			{
				foreach(var i in item.Value)
				{
					// Puts items whose HasPurchase is false first. Within each group, items with
					// stock left come before sold-out ones, then items go by ascending order.
					// Seeds without isInit keep this order and append new items at the end.
					i.Value.Sort((a,b)=>{
						if(a.HasPurchase && !b.HasPurchase) return 1;
						if(!a.HasPurchase && b.HasPurchase) return -1;
					
						if(a.HasPurchase == b.HasPurchase)
						{
							if(a.limitCount == 0 && b.limitCount > 0)
								return 1;
							
							if(a.limitCount > 0 && b.limitCount == 0)
								return -1;
							
							if((a.limitCount == 0 && b.limitCount == 0)||(a.limitCount > 0 && b.limitCount > 0))
							{
								if(a.order > b.order ) return 1;
								else if (a.order < b.order) return -1;
								else return 0;
							}
						}

						return 0;
					});
				}
			}
		}
	}

	public Dictionary<int,List<MapMerchantItemVO>> GetItemTabsByType(int type)
	{
		return  itemDic.ContainsKey(type) ? itemDic[type] : null;
	}

	public List<MapMerchantItemVO> GetItemsByTypeAndTab(int type,int tab)
	{
		// Unlike GetItemTabsByType, this does no key check, so the type and tab must already
		// exist.
		return itemDic[type][tab];
	}

	public int LeftTime
	{
		get{
			return endTime - Settings.ServerTime;
		}
	}

	public float progress
	{
		get{
			// Fraction of the window remaining. For example, start 100, end 400 and server time
			// 250 gives 150/300 = 0.5. The value is not clamped outside the window.
			return LeftTime * 1.0f / duration;
		}
	}

	public int duration
	{
		get{
			// The floor of 1 keeps progress from dividing by zero when start and end coincide.
			return Mathf.Max(1,endTime - startTime);
		}
	}

	public string desc
	{
		get{
			// A negative obj_id selects the city merchant text.
			if(obj_id < 0)
			{
				return I18n.T("common.city.merchant.shopdesc");
			}
			else
			{
				return I18n.T("common.merchant.shopdesc");
			}
		}
	}

	public void ChangeStatus()
	{
	}
}
