/*
 * Shows a collapsible group of rune sets. The header shows how many are available and the level of
 * the first set, and the body is a two-column grid of pooled RuneSetItems. While isExtend is true
 * the grid, its background and frame are hidden and the height is 70. ClickTitle flips this and
 * reports the index, new height and state to ClickTitleHandler so the owner can lay the list out
 * again.
 */
using System;
using SELSAVIO;
using UnityEngine;
using System.Collections.Generic;


public class RuneSetItemList : ViewListItem 
{
	public static string TypeName = "RuneSetItemList";
	public override string Type {
		get {
			return TypeName;
		}
	}

	public UILabel lblAvaliable;			//可用配置个数显示  格式: 可用：x
	public UILabel lblRankValue;			//配置平均等级显示  格式: 等级 y

	public GameObject extendClose;			//闭合状态，图标
	public GameObject extendOpen;			//展开状态，图标
	public UIGrid grid;						//配置列表
	public UISprite gridBg;					//配置列表背景
	public UISprite gridFrame;				//背景框
	public RuneSetItem itemTemplate;		//配置图标，用于列表加载实例化
	public Action<int, int, bool> ClickTitleHandler;	//点击列表Title时的回调

	List<RuneSetItem> itemList = new List<RuneSetItem>();			//配置图标列表
	List<GKClient.RuneSet> runeSets;		//列表对应的Vo数据
	bool isExtend;							//当前是否展开

	private int position;
	private int count;
	private int titleWidth;
	private int titleHeight;
	private int height;
	/// <summary>
	/// With the grid showing, rows hold two sets: 5 sets at cellHeight 100 give ceil(2.5) = 3 rows,
	/// 300 + 80 = 380; hidden it is a fixed 70.
	/// </summary>
	public int itemHeight{
		get{
			return isExtend ? 70 : Mathf.FloorToInt(grid.cellHeight * Mathf.CeilToInt(runeSets.Count / 2f)) + 80;
		}
	}

	public void SetData(List<GKClient.RuneSet> sets, bool isExtend)
	{
		runeSets = sets;
		this.isExtend = isExtend;
		lblAvaliable.text = SELSAVIO.I18N.I18n.T ("common.available") + ": " + runeSets.FindAll(set => set.IsAvaliable).Count;
		// Reads sets[0], so the list must not be empty.
		lblRankValue.text = string.Format(SELSAVIO.I18N.I18n.T ("common.rank.value"), sets[0].level);
		var h = grid.cellHeight * Mathf.CeilToInt(runeSets.Count / 2f);
		// Background and frame get the same grid height plus 10: 3 rows at 100 give 310.
		this.gridBg.height = this.gridFrame.height = (int)h + 10;
		setExtend ();
		setGrid ();
	}

	//根据开闭设置展开闭合的显示图标
	void setExtend()
	{
		if (isExtend)
		{
			extendClose.SetActive(false);
			extendOpen.SetActive(true);
			gridBg.gameObject.SetActive (false);
			gridFrame.gameObject.SetActive (false);
			grid.gameObject.SetActive (false);
		}
		else
		{
			extendOpen.SetActive(false);
			extendClose.SetActive(true);
			gridBg.gameObject.SetActive (true);
			gridFrame.gameObject.SetActive (true);
			grid.gameObject.SetActive (true);
		}
	}

	//根据配置个数设置条目个数
	void setGrid()
	{
		// Pooled items are hidden first so a shorter list leaves extras hidden instead of
		// destroyed.
		foreach (var item in itemList)
		{
			item.gameObject.SetActive (false);
		}
		for(int i=0; i<runeSets.Count; ++i)
		{
			RuneSetItem item = null;
			if (i < itemList.Count)
			{
				item = itemList[i];
			}
			else
			{
				item = GameObject.Instantiate(itemTemplate) as RuneSetItem;
				item.transform.parent = grid.transform;
				item.transform.Reset();
				grid.AddChild(item.transform);
				itemList.Add(item);
			}
			item.gameObject.SetActive (true);
			item.SetData(runeSets[i]);
			// The first set's item gets a tutorial marker with ID "RuneItemButton", added only if
			// one is not already there, so reused items don't get a second.
			if(i == 0){
                TutorialHighlightTargetMarker makerBtn = item.GetComponent<TutorialHighlightTargetMarker>();
                if (makerBtn == null){
                    item.gameObject.AddComponent<TutorialHighlightTargetMarker>().ID = "RuneItemButton";
                }
            }
		}
		grid.Reposition ();
	}

	public void ClickTitle()
	{
		// Flips the state and updates the icons and grid, then reports the height for the new
		// state.
		isExtend = !isExtend;
		setExtend ();
        ClickTitleHandler(this.itemIndex, this.itemHeight, this.isExtend);
    }
}
