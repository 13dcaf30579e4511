/*
 * Builds the alliance research list for one research type and the summary row above it.
 * initData(int) records the type, lays out the summary labels, then walks the alliance research
 * table, keeps entries of that type, looks up each one's current level and view object, and hands
 * the list to the base initData, which ItemForRowAtIndexPath reads by row index. updateData
 * empties the list and repeats the build, so a refresh uses the type stored by the last call.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKClient;
using UnityEngine;
[ContentID ("alliance_research_listview")]
[Register (typeof (AllianceResearchListViewMediator))]
[RequireComponent (typeof (__RegisterMediator))]
public class AllianceResearchListView : GridItemListView
{
	public UILabel lblTotal;
	public UILabel lblTotalValue;
	public UILabel lblCurrent;
	public UILabel lblCurrentValue;
	public int type{ get; set;}
	public override void Awake ()
	{
		base.Awake();
		listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;
		lblTotal.text = I18n.T("common.research.alliance.total") + ": ";
		lblCurrent.text = "   " + I18n.T("common.research.alliance.current") + ": ";
	}

	public void initData (int type)
	{
		this.type = type;
		setOverview ();
		List<GKClientVO> datas = new List<GKClientVO> ();
		List<ResearchGDS> researchs = GDSManager.Instance.allianceResearchGDS;
		int level = 0;
		foreach (ResearchGDS research in researchs)
		{
			if (research.TYPE != type)
				continue;
			level = AllianceResearchProxy.Instance.getAllianceResearchLevel (research.ID, type);
			AllianceResearchVO vo = AllianceResearchProxy.Instance.getResearchVO (research.ID, level);
			if (vo != null)
			{
				if (vo.isRecommend)
				{
					// Recommended entries go to the front; with several, each later one lands
					// ahead of the earlier ones, so they appear in reverse table order.
					datas.Insert(0, vo);
				}
				else
				{
					datas.Add (vo);
				}
			}
		}
		initData (datas);
	}

	public IListItem ItemForRowAtIndexPath (GKListView listView, int index)
	{
		AllianceResearchGridItem item = (AllianceResearchGridItem)initListViewCell (listView, index);
		item.addItemIntoGrid (datas [index]);
		return item;
	}

	public void OnAllianceResearchItemClick (AllianceResearchVO value)
	{
		window.ShowContent ("alliance_research_detail", value);
	}

	public void updateData (int type)
	{
		if(this.datas != null) {
			datas.Clear();		
		}
		initData (type);
	}

	private void setOverview () 
	{
		AllianceResearchProxy proxy = AllianceResearchProxy.Instance;
		Transform parent = lblTotal.transform.parent.Find ("bg");
		UITexture bg = parent.GetComponent<UITexture> ();
		Vector3 localPos = lblTotal.transform.localPosition;
		// Places lblTotal relative to the bg texture: with bg at x 0, bg width 600 and label width
		// 100, x = 0 + (100 - 600) * 0.5 + 38 = -212.
		localPos.x = parent.localPosition.x + (lblTotal.width - bg.width) * 0.5f + 38;
		lblTotal.transform.localPosition = localPos;
		lblTotalValue.text = proxy.getTotalLevels ().ToString ();
		// Each following label is shifted by half of its own width plus half of the previous
		// label's width, so the four labels sit side by side; a value label 40 wide moves x from
		// -212 to -142.
		localPos.x += (lblTotal.width + lblTotalValue.width) * 0.5f;
		lblTotalValue.transform.localPosition = localPos;
		localPos.x += (lblTotalValue.width + lblCurrent.width) * 0.5f;
		lblCurrent.transform.localPosition = localPos;
		int id = proxy.getRecommendID ();
		string name = id > 0 ? proxy.getResearchName (id) : I18n.T ("common.none");
		lblCurrentValue.text = name;
		localPos.x += (lblCurrent.width + lblCurrentValue.width) * 0.5f;
		lblCurrentValue.transform.localPosition = localPos;
	}
}
