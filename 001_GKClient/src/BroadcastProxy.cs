/*
 * Turns a broadcast key and its server arguments into localized text and sends it out as a
 * show-broadcast notification through the MVC facade. ParseBroadcast reads x, y and left_seconds
 * as integers, swaps title and chest ids for display names, and passes every other argument
 * through unchanged. It then formats the text with I18n and hands the result to ShowBroadcast.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using UnityEngine;

public class BroadcastProxy : SELSAVIO.MVC.Proxy
{
	public const string NAME = "BroadcastProxy";
	public List<BroadCastVO> list = new List<BroadCastVO>();
	public BroadcastProxy() : base(NAME, null)
	{
	}
	
	public override void OnRegister()
	{
	}
	
	public override void OnRemove()
	{
	}
	
	public static BroadcastProxy Instance{
		get{
			return SELSAVIO.MVC.Facade.Instance.RetrieveProxy(NAME) as BroadcastProxy;
		}
	}
	
	public void ParseBroadcast(string key, Dictionary<string,object> args)
	{
		// These stay -1 when args has no x or y, which matches BroadCastVO's own unset value.
		int x = -1;
		int y = -1;
		int left_seconds = -1;
		string text = string.Empty;
		var textArgs = new Dictionary<string,object>();
		
		foreach ( var p in args )
		{
			switch (p.Key) {
			case "x":
				x = Convert.ToInt32(p.Value);
				textArgs["x"] = x;
				break;
			case "y":
				y = Convert.ToInt32(p.Value);
				textArgs["y"] = y;
				break;
			case "left_seconds":
				left_seconds = Convert.ToInt32(p.Value);
				textArgs["left_seconds"] = left_seconds;
				break;
			case "title_id":
				var titleVO = new ThroneTitleVO();
				titleVO.titleType = (ThroneTitleType)p.Value;
				textArgs["title_name"] = titleVO.titleName;
				break;
			case "chest_id":
				// The chest id is replaced by the item's name under pack_name, so the translation
				// text must use pack_name rather than chest_id.
				textArgs["pack_name"] = ItemProxy.Instance.getGdsItemVO(Convert.ToInt32(p.Value)).name;
				break;
			default:
				textArgs[p.Key] = p.Value;
				break;
			}
		}
		
		
			
		text = I18n.T(key, textArgs);
		
		ShowBroadcast(new BroadCastVO(text, x, y));
	}
	
	public void ShowBroadcast(BroadCastVO vo)
	{
		SendNotification(new ShowBroadcastNotication(vo));
	}
}
