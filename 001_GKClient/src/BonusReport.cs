/*
 * Builds a panel listing report bonuses. Each SetData overload clones the bonusItem template once
 * per ReportBonus and adds the clone under the content grid. Layout then sizes the background and
 * border from the row count. The scout overload stores the border height afterwards, and bottom
 * and height expose that size. The battle overload places the panel just below a given
 * TroopsReport.
 */
using UnityEngine;  using System.Collections; using GKClient;  using SELSAVIO.I18N;  public class BonusReport : MonoBehaviour {  
	public UILabel lblTitle;  	public UISprite lblTitleBg;  
	public UILabel lblNoBonus;  	public UISprite border;  	public UIGrid content;  	public UISprite bodyBg;  
	public ReportBonusItem bonusItem; 
	private System.Collections.Generic.List<ReportBonus> list; 
	public System.Collections.Generic.List<ReportBonusItem> items;  	private float itemHeight; 
	public void Awake ()	 {  
		// The title background is sized to the label's rendered width plus a fixed margin of 73.
		lblTitle.text = I18n.T("dialogs.report.bonusdetails.title");  		if (lblTitleBg != null) 
			lblTitleBg.width = lblTitle.width + 73;  	} 
	public void SetData(ScoutContent report)	 {  
		lblTitle.text = I18n.T("dialogs.report.bonusdetails.title");  		list = report.GetScoutBonus;  
		foreach (ReportBonus item in list) {  			var cloneItem = Instantiate(bonusItem);  			cloneItem.SetData(item.BonusName, item.displayArrow, item.bonusValue, item.isValue);  			content.AddChild(cloneItem.transform);  			cloneItem.transform.localScale = Vector3.one;  		}  
		Layout ();  
		itemHeight = border.height;  	} 
	public float bottom  	{  		get { return transform.localPosition.y - itemHeight; }  	} 
	public float height  	{  		get { return itemHeight; }  	} 
	public void SetData (ReportContent report, bool isAttacker, TroopsReport troopsItem)	 {  
		// The panel sits 10 units under the troops panel's bottom edge: a troops panel at y = -100
		// with border height 300 puts this one at y = -410.
		var localPos = transform.localPosition;  		localPos.y = troopsItem.transform.localPosition.y - troopsItem.border.height-10;  		transform.localPosition = localPos;  
		list = report.GetReportBonus(isAttacker);  		foreach (ReportBonus item in list) {  			ReportBonusItem cloneItem = Instantiate(bonusItem);  			cloneItem.SetData(item.BonusName, item.displayArrow, item.bonusValue, item.isValue);  			content.AddChild(cloneItem.transform);  			cloneItem.transform.localScale = Vector3.one;  		}  
		Layout ();  	} 
	private void Layout ()	 {  
		// An empty list still takes one row so the "no bonus" label fits: 3 bonuses give 50*3+80 =
		// 230, and none gives 130.
		int count = list.Count;  		if (count == 0) {  			count = 1;  			lblNoBonus.gameObject.SetActive(true);  			lblNoBonus.text = I18n.T("common.nobonus");  		}  else {  			lblNoBonus.gameObject.SetActive(false);  		}  		bodyBg.height = 50 * count + 80;  		border.height = bodyBg.height;  	}  
}  
