/*
 * Two-tab buff dialog content: a buff list (tab 1) and the dragon talent view (tab 2). initData
 * instantiates both pages from prefabs and adds them to the tab panel, hiding the talent page at
 * first. It replaces the panel's own toggle handler with Tab_ToggleSelected, which opens the page
 * matching the tab id. OnDestroy removes that handler and destroys both instantiated pages.
 */
using UnityEngine;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

[SELSAVIO.MVC.Register(typeof(HelperNavigationMediator))]
[RequireComponent(typeof(__RegisterMediator))]
[ContentID("player_buff")]
public class HelperNavigation : GKContent
{
	public TabPanel tabPage;
	public BuffItemListView buffListPrefab;
	public DragonTalentView dragonTalentViewPrefab;

	private BuffItemListView buffList;
	private DragonTalentView dragonTalentView;
	private int currentIndex;

	public void initData () {
		buffList = Instantiate (buffListPrefab) as BuffItemListView;
		if (buffList != null) {
			buffList.tab = 1;
			tabPage.AddPage (buffList.tab.ToString (), I18n.T ("city.buff.info"), buffList.gameObject);
			buffList.gameObject.transform.Reset ();
		}

		dragonTalentView = Instantiate (dragonTalentViewPrefab) as DragonTalentView;
		if (dragonTalentView != null) {
			dragonTalentView.tab = 2;
			tabPage.AddPage (dragonTalentView.tab.ToString (), I18n.T ("dialog.dragontalent.title"), dragonTalentView.gameObject);
			dragonTalentView.gameObject.transform.Reset ();
			dragonTalentView.gameObject.SetActive (false);
		}
		tabPage.tab.setColorButtonColor (0);
		tabPage.DrawLayout ();
		// The panel's default handler is removed so only this class decides which page opens.
		tabPage.tab.ToggleSelected -= tabPage.Tab_ToggleSelected;
		tabPage.tab.ToggleSelected += Tab_ToggleSelected;

		// -1 matches no tab index, so the first selection always opens a page.
		currentIndex = -1;
	}

	public void Tab_ToggleSelected(int index,string id)
	{
		if (currentIndex == index) {
			return;
		}
		currentIndex = index;
		// The id is the tab number given to AddPage as a string; any id other than the buff list's
		// opens the talent page.
		int pageid = System.Convert.ToInt32 (id);
		if (pageid == buffList.tab) {
			tabPage.OpenPageAt (index, buffList.gameObject);
		} else {
			tabPage.OpenPageAt (index, dragonTalentView.gameObject);
		}
	}
	
	public void OnDestroy()
	{
		tabPage.tab.ToggleSelected -= Tab_ToggleSelected;
		Destroy (buffList.gameObject);
		Destroy (dragonTalentView.gameObject);
	}

	public void OnDisable()
	{
		// Undoes the window paper set by the mediator in OnCreate.
		Utils.resumeHNavigationWindowPaper (window);
	}
}
