/*
 * Shows one rune set: its name, a marker when it is the player's active set, and a row of RuneItem
 * icons that are pooled between calls. Clicking sends the set up the object hierarchy as
 * "showRuneSetItemDetails".
 */
using System;
using SELSAVIO;
using UnityEngine;
using System.Collections.Generic;


public class RuneSetItem : ViewListItem 
{
	public static string TypeName = "RuneSetItem";
	public override string Type {
		get {
			return TypeName;
		}
	}

	public UILabel lblBuffName;				//符文配置名称
	public UISprite selected;				//当前选中(占用)符文指示图标
	public UIGrid grid;						//符文列表
	public RuneItem itemTemplate;			//符文图标，用于加载时实例化

	GKClient.RuneSet runeSet;				//数据源
	List<RuneItem> itemList = new List<RuneItem>();			//当前符文组所加载所有图标数组

	//隐藏符文图标模板
	public void Awake()
	{
		itemTemplate.gameObject.SetActive (false);
	}

	/// <summary>
	/// All pooled icons are hidden first, then one is reused or instantiated per rune, so a shorter
	/// set leaves extras hidden rather than destroyed; clip true routes graying through the
	/// material callback.
	/// </summary>
	public void SetData(GKClient.RuneSet runeSet)
	{
		this.runeSet = runeSet;
		lblBuffName.text = this.runeSet.name;
		selected.gameObject.SetActive (runeSet.id == PlayerProxy.Instance.playerVO.activeRuneID);			//是否显示选中状态
		for (var i = 0; i < itemList.Count; i++)
		{
			itemList[i].gameObject.SetActive (false);
		}
		for (var i = 0; i < runeSet.runeList.Count; i++)
		{
			RuneItem item = null;
			//加载符文图标资源，当数量大于资源列表数量时需要实例化新图标
			if (i < itemList.Count)
			{
				item = itemList[i];
			}
			else
			{
				item = GameObject.Instantiate(itemTemplate) as RuneItem;
				item.transform.parent = itemTemplate.transform.parent;
				item.transform.Reset();
				grid.AddChild(item.transform);
				itemList.Add (item);
			}
			item.gameObject.SetActive (true);
			item.SetData(runeSet.runeList[i], true);
		}
		grid.Reposition ();
	}

	public void ClickItem()
	{
		// SendMessageUpwards calls a showRuneSetItemDetails method on this object and its
		// ancestors, passing the set.
		SendMessageUpwards ("showRuneSetItemDetails", runeSet);
	}
}
