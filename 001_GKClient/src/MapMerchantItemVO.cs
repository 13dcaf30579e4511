/*
 * Wraps one merchant config row as a sellable entry. The constructor decodes the brace-wrapped
 * reward and price strings into integer triples, takes the goods from the reward, and takes the
 * cost from the price according to the coin type. Seed later overlays the server's sold count and
 * purchase flag. Sale limits, visibility and countdowns combine this config with the status and
 * times of MapMerchantProxy's current merchant.
 */
using UnityEngine;
using System.Collections.Generic;
using GKServer;
using GKClient;

public class MapMerchantItemVO {

	private MerchantGDS gds;
	public ItemVO item;
	public List<ItemVO> buyItems = new List<ItemVO>();
	/// <summary>
	/// Sold count from the server record. Both limitCount and personlimitCount subtract it, and it
	/// stays 0 until Seed finds a matching record.
	/// </summary>
	private int hasSale = 0;
	public bool IsInfoStatus = false;
	private int _price;

	public MapMerchantItemVO(MerchantGDS gds)
	{
		this.gds = gds;
		int[][] reward = ParseContent(gds.REWARD_ID);
		int[][] buyPrice = ParseContent(gds.STORE_PRICE);
		
		SeedItemVOByReward(reward);
		SeedBuyPrice(buyPrice);
	}

	public int order
	{
		get{
			return gds.ORDER;
		}
	}
	public void Seed(List<ApiMerchantItemVO> items)
	{
		if(items != null)
		{
			// Matches by PID. With a null list or no match, the previous sold count and purchase
			// flag are kept.
			ApiMerchantItemVO item = items.Find(m => m.id == id);
			if(item != null)
			{
				hasSale = item.c;
				HasPurchase = item.s == 0;
			}
		}
	}

	public int id
	{
		get{
			return gds.PID;
		}
	}

	public string desc
	{
		get{
			return item.desc;
		}
	}

	public MapMerchantBuyType buyType
	{
		get{
			return (MapMerchantBuyType)gds.PIC;
		}
	}

	public string itemIco
	{
		get{
			return item.getIcoPath();
		}
	}

	public int count
	{
		get{return item.count;}
	}

	public string itemName
	{
		get{
			return item.name;
		}
	}

	public bool HasLimit
	{
		get{
			return gds.LIMIT > 0;
		}
	}

	/// <summary>
	/// Exactly one of HasLimit and HasPersonLimit is true, so a row is governed either by LIMIT or
	/// by PERSON_LIMIT.
	/// </summary>
	public bool HasPersonLimit
	{
		get{
			return gds.LIMIT <= 0;
		}
	}

	public int limitCount
	{
		get{
			if(HasLimit)
			{
				// For example, LIMIT 10 with 3 sold leaves 7, and overselling clamps to 0. Without
				// a limit, int.MaxValue counts as stock left in MapMerchantVO's sort.
				return Mathf.Max(0,gds.LIMIT - hasSale);
			}
			else
			{
				return int.MaxValue;
			}
		}
	}

	public int personTotalLimit
	{
		get{
			return gds.PERSON_LIMIT;
		}
	}

	public int personlimitCount
	{
		get{
			if(HasPersonLimit)
			{
				return Mathf.Max(0,gds.PERSON_LIMIT - hasSale);
			}
			else
			{
				return int.MaxValue;
			}
		}
	}

	public MapMerchantCoinType coinType
	{
		get{
			return (MapMerchantCoinType)gds.EXCHANGE_TYPE;
		}
	}
	
	public int price
	{
		get{
			return _price;
		}
	}

	public int oriPrice
	{
		get{
			return gds.OLD_PRICE;
		}
	}

	public int resType { get; private set; }
	
	public int resCount { get; private set; }
	
	public string ResName
	{
		get{
			return ResourceManager.Instance.GetResourceIco((ResourceConstants)resType);
		}
	}

	/// <summary>
	/// Reads the first buy item, so it only works when coinType is ITEM; the other coin types leave
	/// buyItems empty.
	/// </summary>
	public string exchangeIco
	{
		get{
			return buyItems[0].getIcoPath();
		}
	}

	public int exchangeItemCount
	{
		get{
			return buyItems[0].count;
		}
	}

	public int itemId
	{
		get{
			return item.id;
		}
	}
	
	void SeedItemVOByReward(int[][] reward)
	{
		// Only the first triple is read because the loop always breaks. The goods are set only
		// when its type column is 1.
		foreach(int[] r in reward)
		{
			int type = r[0];
			int id = r[1];
			int count = r[2];
			if( type == 1)
			{
				item = new ItemVO(id,count);
			}
			break;
		}
	}

	void SeedBuyPrice(int[][] buyPrice)
	{
		buyItems.Clear();
		
		MapMerchantCoinType coinType = this.coinType;
		
		// Each triple is read as type, id, count, with the type column ignored. GOLD and RES use
		// only the first triple, while ITEM collects every triple as a required item.
		foreach(int[] r in buyPrice)
		{
			int id = r[1];
			int count = r[2];
			
			if(coinType == MapMerchantCoinType.GOLD)
			{
				_price = count;
				break;
			}
			else if(coinType == MapMerchantCoinType.RES)
			{
				resType = id;
				resCount = count;
				break;
			}
			else if(coinType == MapMerchantCoinType.ITEM)
			{
				buyItems.Add(new ItemVO(id,count));
			}
		}
	}
	
	int[][] ParseContent(string content)
	{
		// Turns a config string like {{1,5,2}} into JSON [[1,5,2]] before deserializing, so the
		// braces must nest as an array of arrays.
		string contentStr = content.Replace('{','[');
		string gdsStr = contentStr.Replace('}',']');
		return JsonUtil.ToObject<int[][]>(gdsStr);
	}

	public bool NoStart
	{
		get{
			bool noStart = false;

			switch(MapMerchantProxy.Instance.CurrentMerchant.status)
			{
				case MapMerchantStatus.PREPARE:
				{
					noStart = gds.START_DATE_VIEW > 0;
					break;
				}
				case MapMerchantStatus.OPEN:
				{
					// While open, the item stays hidden until START_DATE_VIEW has passed since the
					// merchant's start. For example, start 1000 with a delay of 60 hides it until
					// server time 1060.
					int viewStartTime = startSaleTime + gds.START_DATE_VIEW;
					noStart = Settings.ServerTime < viewStartTime;
					break;
				}
			}
			return noStart;
		}
	}

	public bool HasPurchase { get; private set; }

	public int startSaleTime
	{
		get{
			return MapMerchantProxy.Instance.CurrentMerchant.startTime;
		}
	}

	public int endSaleTime{
		get{
			return MapMerchantProxy.Instance.CurrentMerchant.endTime;
		}
	}

	public int LeftTime
	{
		get{
			// Counts down to the sale start, which follows the view delay; the result turns
			// negative once that moment has passed.
			int startTime = startSaleTime + gds.START_DATE_VIEW + gds.START_DATE_SALE;
			return startTime - Settings.ServerTime;
		}
	}
}
