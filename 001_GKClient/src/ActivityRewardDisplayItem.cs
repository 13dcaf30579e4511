/*
 * Fills one entry of the reward table from Activity_PaymentRewardViewVO: a rank label plus a grid
 * of reward items, with backgrounds that grow with the reward count. getHeight gives the list the
 * same size without binding an item.
 */
using UnityEngine;
using GKView;

public class ActivityRewardDisplayItem : ViewListItem
{
	public static string TypeName = "ActivityRewardDisplayItem";

	/// <summary>
	/// The type of the list item.
	/// </summary>
	public override string Type { get { return TypeName;}}

	/// <summary>
	/// The data for this ViewListItem.
	/// </summary>
	/// <value>The data.</value>
	public override System.Object Data
	{
		get { return data; }
		set {
			data = null;
			data = value;
			SetData(data as Activity_PaymentRewardViewVO);
		}
	}

	public UILabel lblRank;
	
	public UISprite border;
	
	public UISprite bg;
	
	public UIGrid grid;
	
	public ActivityCommonRewardItem item;

	public void SetData(Activity_PaymentRewardViewVO vo)
	{
		var rewards = vo.rewards;
		// Grid children are named by their index, so reuse, cloning and removal all go through
		// those names.
		int poolLength = grid.transform.childCount;
		int realLength = rewards.Length;
		int delta = realLength - poolLength;
		this.lblRank.text = vo.number;
		if (delta > 0)
		{
			for (int i = poolLength;i < realLength;i ++)
			{
				ActivityCommonRewardItem _obj = Instantiate(this.item);
				_obj.name = i.ToString();
				this.grid.AddChild(_obj.transform);
			}
		}
		else if (delta < 0)
		{
			for (int i = poolLength - 1;i >= realLength;i --)
			{
				Transform child = this.grid.transform.Find(i.ToString());
				// Destroy takes effect only at the end of the frame, so the child is removed from
				// the grid first to keep it out of Reposition.
				this.grid.RemoveChild(child);
				Destroy(child.gameObject);
			}
		}
		for (int i = 0;i < realLength;i ++)
		{
			Transform child = this.grid.transform.Find(i.ToString());
			ActivityCommonRewardItem _item = child.GetComponent<ActivityCommonRewardItem>();
			// Entries longer than two elements read elements 1 and 2; shorter entries read
			// elements 0 and 1.
			if (rewards[i].Length > 2)
			{
				_item.SetData(rewards[i][1],rewards[i][2]);
			}
			else
			{
				_item.SetData(rewards[i][0],rewards[i][1]);
			}
		}
		grid.Reposition();
		bg.height = 80 + (int)(grid.cellHeight * realLength);
		border.height = 84 + (int)(grid.cellHeight * realLength);
	}
	
	public float getHeight(Activity_PaymentRewardViewVO vo)
	{
		var rewards = vo.rewards;
		int realLength = rewards.Length;
		// Row height is the border height plus 10; for example, 3 rewards with a cellHeight of 60
		// give a border of 264 and a row of 274.
		return 84f + grid.cellHeight * realLength + 10f;
	}
}
