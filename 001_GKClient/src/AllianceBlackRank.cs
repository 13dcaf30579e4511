/*
 * One collapsible section of a block list, holding either blocked players or blocked alliances.
 * setPlayerData or setAllianceData stores the list and its count, then setNumber, setExtend and
 * setGrid redraw it. onClickTitle toggles isExtend and redraws. setGrid builds, refreshes, hides
 * or destroys grid children named by their index, then resizes the grid collider and backgrounds.
 * getHeight reports the section's current height so the parent can stack sections. Which list a
 * row shows depends on whether PlayerList is set.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SELSAVIO;
using SELSAVIO.I18N;

public class AllianceBlackRank : MonoBehaviour
{
	public UILabel rankLabel;
	public UILabel numberLabel;
	public GameObject extendClose;
	public GameObject extendOpen;
	public UIGrid grid;
	public UISprite titleSprite;
	public AllianceBlockItem allianceBlockItem;
	public UISprite gridBg;		// not include tail
	public UISprite gridFrame;	// include tail
	public GameObject hasMemebers; //当有成员时显示此Obj，没有时隐藏


	private bool isExtend;
	private int position;	
	private int count;
	private int titleWidth;
	private int titleHeight;	
	public List<GKServer.ApiBlackList_player> PlayerList;
	public List<GKServer.ApiBlackList_alliance> AllianceList;
	public int allianceID { get; set; }

	public AllianceBlackRank()
	{

	}
	public void Awake()
	{
		// The title size is cached here; setGrid uses it for the collider width and subtracts it
		// from getHeight to get the grid area.
		titleWidth = titleSprite.width;
		titleHeight = titleSprite.height;

		// The grid cell size is taken from the item template's collider, so cells match the item
		// hit areas.
		Vector3 size = allianceBlockItem.GetComponent<BoxCollider>().size;
		grid.cellWidth = size.x;
		grid.cellHeight = size.y;
	}

	public void initData()
	{
		isExtend = false;
		setExtend();
		setGrid();
	}

	public void setPlayerData(List<GKServer.ApiBlackList_player> data)
	{
		// On null data only count is reset; the label, grid and stored list keep their earlier
		// state.
		if(data == null)
		{
			count = 0;
			return;
		}
		PlayerList = data;
		count = data.Count;
		setNumber(count);
		setExtend();
		setGrid();
	}

	public void setAllianceData(List<GKServer.ApiBlackList_alliance> data)
	{
		if(data == null)
		{
			count = 0;
			return;
		}
		AllianceList = data;
		count = data.Count;
		setNumber(count);
		setExtend();
		setGrid();
	}

	public void setNumber(int count)
	{
		numberLabel.text = string.Format("({0})", count);
		// The count label is placed 10 units past the rank label's end. For example, a rank label
		// at x 20 with width 100 puts it at x 130.
		numberLabel.gameObject.transform.localPosition = new Vector3((rankLabel.width + rankLabel.transform.localPosition.x + 10)
		                                                             , - 32, 1);
		hasMemebers.SetActive(count > 0);
	}

	private void setExtend()
	{
		extendClose.SetActive(!isExtend);
		extendOpen.SetActive(isExtend);
	}

	public void setGrid()
	{
		if(isExtend)
		{
			int gridChildCount = grid.transform.childCount;
			int i = 0;
			for(; i < gridChildCount; ++i)
			{
				// Children are found by a name equal to their index, so the names set at creation
				// must match.
				Transform tf = grid.transform.Find(i.ToString());
				if(tf != null)
				{
					// Rows past count are removed and destroyed, so a shrinking list frees its
					// items.
					if(i < count)
					{
						tf.gameObject.SetActive(true);
						// A set PlayerList marks a player section; otherwise AllianceList supplies
						// the row.
						if(PlayerList != null)
							tf.GetComponent<AllianceBlockItem>().InitPlayerData(PlayerList[i]);
						else
							tf.GetComponent<AllianceBlockItem>().InitAllianceData(AllianceList[i]);
					}
					else
					{
						grid.RemoveChild(tf);
						tf.gameObject.SetActive(false);
						UnityEngine.GameObject.Destroy(tf.gameObject);
					}
				}
			}

			// i carries on from the first loop, so only the missing indices from gridChildCount to
			// count-1 are created.
			if(count > gridChildCount)
			{
				for(; i < count; ++i)
				{
					AllianceBlockItem item = UnityEngine.GameObject.Instantiate(allianceBlockItem);
					item.gameObject.name = i.ToString();
					grid.AddChild(item.transform);
					item.initUI();
					if(PlayerList != null){
						item.InitPlayerData(PlayerList[i]);
					}else{
						item.InitAllianceData(AllianceList[i]);
					}
					
				}
			}
		}
		else
		{
			// When collapsed, children are hidden but kept, so expanding again reuses them.
			int gridChildCount = grid.transform.childCount;
			for(int i = 0; i < gridChildCount; ++i)
			{
				Transform tf = grid.transform.Find(i.ToString());
				if(tf != null)
				{
					tf.gameObject.SetActive(false);
				}
			}
		}
		grid.Reposition();

		BoxCollider collider = grid.GetComponent<BoxCollider>();
		Vector3 center = collider.center;
		Vector3 size = collider.size;
		size.x = titleWidth;
		if(isExtend)
		{
			// When collapsed, the collider shrinks to zero height.
			size.y = getHeight() - titleHeight;
		}
		else
		{
			size.y = 0;
		}
		// Centring at half the size, with y negative, makes the collider extend right and down
		// from the grid origin.
		center.x = size.x * 0.5f;
		center.y = -size.y * 0.5f;
		collider.size = size;
		collider.center = center;

		setGridBgSize();
	}

	public void refreshData()
	{
		// Recounts from whichever list is set. It is used after an entry has been removed from
		// that list directly.
		count = getCount();
		setNumber(count);
		setExtend();
		setGrid();
	}

	public void onClickTitle()
	{
		isExtend = !isExtend;
		setExtend();
		setGrid();
	}

	public int getCount()
	{
		return PlayerList == null ? AllianceList.Count : PlayerList.Count;
	}
	public float getHeight()
	{
		float height = titleHeight;
		if(isExtend)
		{
			if(count > 0)
			{
				height += getGridHeight();
			}
		}
		return height;
	}

	private void setGridBgSize()
	{
		if(isExtend)
		{
			int height = System.Convert.ToInt32(getGridHeight());
			if(height == 0)
			{
				gridBg.gameObject.SetActive(false);
				gridFrame.gameObject.SetActive(false);
			}
			else
			{
				gridBg.gameObject.SetActive(true);
				gridFrame.gameObject.SetActive(true);
				// The background spans one row of cells, cellWidth times maxPerLine.
				int width = System.Convert.ToInt32(grid.cellWidth * grid.maxPerLine);
				gridBg.width = width;
				gridBg.height = height;
				gridFrame.width = width;
				gridFrame.height = height + 6;
			}
		}
		else
		{
			gridBg.gameObject.SetActive(false);
			gridFrame.gameObject.SetActive(false);
		}
	}

	private float getGridHeight()
	{
		if(isExtend == true && count > 0)
		{
			// Items are counted in rows of two, rounded up. For example, 5 items give (6>>1)=3
			// rows times cellHeight, and 0 items give 0.
			return ((count + 1) >> 1) * grid.cellHeight;
		}
		return 0;
	}
}
