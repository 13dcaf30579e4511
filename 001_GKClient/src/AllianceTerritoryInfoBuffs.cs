/*
 * Side panel that lists one building's buffs and shows a description for its kind; Show and Hide
 * only toggle its GameObject. SetData stores the building and a close callback and reloads the
 * list, whose count and rows come from vo.Buffs through callbacks bound in Awake.
 */
using UnityEngine;

public class AllianceTerritoryInfoBuffs : MonoBehaviour
{
	public UILabel lblTitle;
	public UISprite title_bg;
	public GKListView listView;
	public AllianceTerritoryBuildingListItem itemTemplate;

	GKClient.AllianceBuildingVO vo;
	System.Action callback;
    public UILabel lblDesc;
	public void Awake()
	{
		listView.numOfRows = GetTotal;
		listView.itemForRowAtIndexPath = GetItems;
	}

	public void SetTitle(string title)
	{
		lblTitle.text = title;
		// The background is 240 wider than the title text; for example, a 200-wide label gives a
		// 440-wide background.
		title_bg.width = lblTitle.width + 240;
	}

	public void SetData(GKClient.AllianceBuildingVO vo, System.Action callback)
	{
		this.vo = vo;
		this.callback = callback;
		// The scroll position is reset before the reload, so each building's list starts at the
		// top.
		listView.ResetPosition();
		listView.ReloadData();
        // lblDesc is optional; a building that is none of the three kinds keeps the previous text.
        if (null != lblDesc)
        {
            if (vo.IsCity)
            {
                lblDesc.text = SELSAVIO.I18N.I18n.T("common.alliancecitydesc");
            }
            else if (vo.IsTower)
            {
                lblDesc.text = SELSAVIO.I18N.I18n.T("common.allianceresourcetower.desc");
            }
            else if (vo.IsFlag) {
                lblDesc.text = SELSAVIO.I18N.I18n.T("common.allianceflag.desc");
            }
        }
	}

	public IListItem GetItems(GKListView listView, int index)
	{
		AllianceTerritoryBuildingListItem item = listView.DequeueReusableItem(AllianceTerritoryBuildingListItem.TypeName) as AllianceTerritoryBuildingListItem;
		if (item == null)
		{
			item = listView.CreateNewItem(itemTemplate) as AllianceTerritoryBuildingListItem;
		}
		item.SetData(vo.Buffs[index]);
		return item;
	}

	public int GetTotal(GKListView listView)
	{
		return vo.Buffs.Count;
	}

	/// <summary>
	/// A tap on the mask runs the stored callback and then hides the panel.
	/// </summary>
	public void OnClickMask()
	{
		if (callback != null)
		{
			callback();
		}
		Hide();
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
