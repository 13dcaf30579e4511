/*
 * Shows one section of the king's title list, labelled as reward titles when index is 0 and as
 * punishment titles otherwise, with one player slot per title and the unused slots hidden. A click
 * on any slot is passed up through OnClickPlayerHandler.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SELSAVIO.I18N;

public class ThroneTitleInfoItem : ViewListItem {
	public UILabel lblTitle;
	public List<ThroneTitleInfoPlayer> items;	
	public static string TypeName = "ThroneTitleInfoItem";
	
	public event Action<ThroneTitleVO> OnClickPlayerHandler;
	public override string Type {
		get {
			return TypeName;
		}
	}
	
	public void SetData(int index, List<ThroneTitleVO> titles)
	{
		lblTitle.text = index == 0?I18n.T("common.rewardtitle"): I18n.T("common.punishtitle");
		for (int i=0;i<items.Count;i++) {
			if(i < titles.Count)
			{
                items[i].gameObject.SetActive(true);
				items[i].ClickPlayerHandler+=ClickPlayerHandler;
				items[i].SetData(titles[i]);
			}else{
				items[i].gameObject.SetActive(false);
			}
		}
	}
	void ClickPlayerHandler (ThroneTitleVO vo)
	{
		OnClickPlayerHandler(vo);
	}
}
