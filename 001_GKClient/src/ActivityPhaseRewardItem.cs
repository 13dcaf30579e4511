/*
 * Builds one phase-reward block: a column of reward rows, with the phase's point value and a state
 * mark beside them. The block is sized so that a parent can stack blocks using getHeight.
 */
using UnityEngine;

public class ActivityPhaseRewardItem : MonoBehaviour
{
	public UISprite bg;

	public UnityEngine.Transform line;

	public UILabel lblPoint;

	public UISprite imageState;

	public ActivityRewardItem rewardItemTemp;

	public void SetData(int[][] rewards, int point, bool state)
	{
		ExtraMethods.Reset(transform);
		// Existing reward rows are children named by index and are reused. Missing rows are cloned
		// from rewardItemTemp, and extra rows are destroyed from the top index down.
		ActivityRewardItem[] pool = GetComponentsInChildren<ActivityRewardItem>();
		var poolLength = (pool == null) ? 0 : pool.Length;
		var realLength = rewards.Length;
		var delta = realLength - poolLength;
		if (delta > 0)
		{
			for (int i = poolLength; i < realLength; i++)
			{
				ActivityRewardItem obj = UnityEngine.Object.Instantiate(rewardItemTemp);
				obj.name = i.ToString();		
				ExtraMethods.Reset(obj.transform);	
				obj.transform.parent = transform;
				obj.transform.localScale = UnityEngine.Vector3.one;	
			}
		}
		else if (delta < 0)
		{
			for (int i = poolLength - 1; i >= realLength; i--)
			{
				Transform child = transform.Find(i.ToString());
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}
		int height = 0;
		for (int i = 0; i < rewards.Length; i++)
		{		
			Transform child = transform.Find(i.ToString());
			if (null == child)
			{
				continue;
			}
			ActivityRewardItem item = child.GetComponent<ActivityRewardItem>();
			// Each reward entry passes its elements 1 and 2 to the row. Rows sit 55 units apart
			// going down, so 3 rewards leave height at -165 and bg.height at 165.
			item.SetData(rewards[i][1], rewards[i][2]);
			item.transform.localPosition = new UnityEngine.Vector3(0, height, 0);
			height -= 55;
		}
		bg.height = Mathf.Abs(height);
		lblPoint.text = ExtraMethods.FormatWithComma(point);
		if (state)
		{
			imageState.spriteName = "gou";
		}
		else
		{

			imageState.spriteName = "cha";
		}
		imageState.MakePixelPerfect();
		// The point label and the mark are centered on the background; with a bg.height of 165,
		// integer division puts them at y = -82.
		lblPoint.transform.localPosition = new UnityEngine.Vector3(
			lblPoint.transform.localPosition.x,
			-bg.height / 2 * 1,
			lblPoint.transform.localPosition.z);
		imageState.transform.localPosition = new UnityEngine.Vector3( imageState.transform.localPosition.x,
		                                                             -bg.height / 2 * 1,
		                                                             imageState.transform.localPosition.z);
	}
 	
	public int getHeight()
	{
		return bg.height + 23;
	}
}
