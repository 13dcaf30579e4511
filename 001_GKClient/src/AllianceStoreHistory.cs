using System;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using UnityEngine;

[ContentID ("alliance_store_history_content")]
[Register (typeof(AllianceStoreHistoryMediator))]
[RequireComponent (typeof(__RegisterMediator))]
public class AllianceStoreHistory : GKContent {
    public Action<int> SelectTabHandler;

	public TabPanel tabPage;
	public AllianceStoreHistoryPage historyPage;
	
	/// <summary>
	/// -1 means no tab is chosen yet, so the first selection always passes the duplicate check.
	/// </summary>
	private int currentIndex = -1;

	public void Awake () {
		tabPage.TabPageOpenHandler += new Action<int>(TabPageOpenHandler);
	}

	protected override void Start () {
		base.Start ();

		// Both tabs share one page object. Switching tabs only refills it through
		// SelectTabHandler.
		tabPage.AddPage("Total", I18n.T("dialogs.alliancestore.total"), historyPage.gameObject);
		tabPage.AddPage ("History", I18n.T("dialogs.alliancestore.history"), historyPage.gameObject);

		tabPage.tab.setButtonToggleGroup (Tab.TabType.SINGLE);
		tabPage.tab.setColorButtonColor (0);
		tabPage.DrawLayout ();

		// Selection goes through Tab_ToggleSelected instead of the panel's own handler. OnDestroy
		// removes it again.
		tabPage.tab.ToggleSelected -= tabPage.Tab_ToggleSelected;
		tabPage.tab.ToggleSelected += Tab_ToggleSelected;

		currentIndex = -1;
		historyPage.transform.localPosition = Vector3.zero;
	}

	#region Handler TabPage
	public void TabPageOpenHandler (int index) {
		Tab_ToggleSelected (index, string.Empty);
	}
	#endregion

	public void Tab_ToggleSelected (int index, string id) {
		// Reselecting the open tab does nothing, so the history is not requested twice.
		if (currentIndex == index) {
			return;
		}

		historyPage.transform.localPosition = Vector3.zero;
		tabPage.tab.setColorButtonColor (index);
		currentIndex = index;

		if (SelectTabHandler != null) {
			SelectTabHandler (currentIndex);
		}
	}

	public void OnDestroy () {
		tabPage.tab.ToggleSelected -= Tab_ToggleSelected;
	}

	public void OnDisable () {
		Utils.resumeHNavigationWindowPaper (window);
	}
}
