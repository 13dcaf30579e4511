/*
 * Shows one payment log entry: a localized time range, a grid with one ActivityLogSubItem per
 * sub-entry, an optional stage badge, and a background and border that grow with the entry count.
 */
using UnityEngine;
using GKClient;
using SELSAVIO.I18N;
using System.Collections.Generic;
using SELSAVIO.APP_VERSION;

public class ActivityLogItem : ViewListItem {
	public static string TypeName = "ActivityLogItem";
	public UILabel lblDesc;
	public UIGrid grid;
	public UISprite border;
	public UISprite bg;
	public ActivityLogSubItem item;
	public UISprite stage;
	public UILabel lblStage;

	public override string Type{
		get{return TypeName;}
	}

	public override object Data{
		set{
			this.data = null;
			this.data = value;
			SetData(this.data as Activity_PaymentLogVO);
		}
		get{return this.data;}
	}

	public void SetData(Activity_PaymentLogVO vo){
		lblDesc.text = I18n.T("event.tab.view.log.time",new System.Collections.Generic.Dictionary<string, object>{{"start",vo.StartTime},{"end",vo.EndTime}});
		List<Activity_PaymentLogSubVO> entries = vo.list;
		int entryCount  = entries.Count;
		// Grid children are named by index, "0" to n-1; the add and remove loops keep this, so the
		// fill loop can find each child by name.
		int childCount = grid.transform.childCount;
		int delta = entryCount - childCount;
		if(delta > 0){
			for(int ci = childCount;ci < entryCount;ci++){
				ActivityLogSubItem subItem = GameObject.Instantiate(item);
				subItem.name = ci.ToString();
				grid.AddChild(subItem.transform);
			}
		}else if(delta < 0){
			// Removes from the highest index down, e.g. 5 children for 3 entries deletes "4" and
			// then "3".
			for(int ci = childCount - 1;ci >= entryCount;ci--){
				Transform t = grid.transform.Find(ci.ToString());
				grid.RemoveChild(t);
				Destroy(t.gameObject);
			}
		}
		for(int ci = 0;ci < entryCount;ci++){
			Transform t = grid.transform.Find(ci.ToString());
			ActivityLogSubItem subItem = t.GetComponent<ActivityLogSubItem>();			
			subItem.SetData(entries[ci]);
		}
		grid.Reposition();
		// Each entry adds one cell: with 3 entries and a 40-unit cell, the background is 200 and
		// the border 204.
		this.bg.height = (int)(80 + this.grid.cellHeight * entryCount);
		this.border.height = (int)(84 + this.grid.cellHeight * entryCount);

		if(vo.total_stage > 0){
			lblStage.text = string.Format(I18n.T("event.tab.stage",new System.Collections.Generic.Dictionary<string, object>{{"now",vo.cur_stage},{"total",vo.total_stage}}));
			stage.gameObject.SetActive(true);
			stage.width = lblStage.width + 30;
			// Arabic builds also shift the description right by half its width.
			if(AppVersion.IS_ARABIC_VERSION)			
				lblDesc.transform.localPosition = new Vector3(stage.width + 16 + lblDesc.width/2,-11,0);
			else
				lblDesc.transform.localPosition = new Vector3(stage.width + 16,-11,0);

		}else{
			stage.gameObject.SetActive(false);
			if(AppVersion.IS_ARABIC_VERSION)			
				lblDesc.transform.localPosition = new Vector3(16 + lblDesc.width/2,-11,0);
			else
				lblDesc.transform.localPosition = new Vector3(16,-11,0);
		}
	}

	/// <summary>
	/// Returns the border height plus 10, e.g. 214 for the 3-entry example; it reads only the entry
	/// count and the cell height.
	/// </summary>
	public float getHeight(Activity_PaymentLogVO vo){
		List<Activity_PaymentLogSubVO> gqList  = vo.list;
		return 84f + grid.cellHeight * gqList.Count + 10f;
	}
}
