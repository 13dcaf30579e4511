/*
 * Alliance store hub: Awake localizes the three tab labels and builds the help panel, the tab
 * methods invoke whichever handler the mediator has assigned, and SetData forwards the loyalty
 * amount to the banner.
 */
using UnityEngine;
using SELSAVIO;
using GKClient;
using System;

[ContentID ("alliance_store_content")]
[SELSAVIO.MVC.Register(typeof (AllianceStoreMediator))]
[RequireComponent (typeof (__RegisterMediator))]
public class AllianceStore : GKContent 
{
	public AllianceStoreBanner banner;
	public UILabel lblStore;
	public UILabel lblCatalog;
	public UILabel lblHistory;

	public Action OnStoreHandler;
	public Action OnCataLogHandler;
	public Action OnStoreHistoryHandler;

	public UIHelpContent helpContent;
	public UIButton lblHelp;

	public override void Awake ()
	{
		lblStore.text = SELSAVIO.I18N.I18n.T("store.item.title");
		lblCatalog.text = SELSAVIO.I18N.I18n.T("common.catalog");
		lblHistory.text = SELSAVIO.I18N.I18n.T("common.history");

		InitHelpContent ();
	}

	public void InitHelpContent ()
	{
		// The field holds a prefab at first and is replaced by its instance, parented here, placed
		// at (300, -190) and hidden until the help button is pressed.
		helpContent = Instantiate<UIHelpContent> (helpContent);
		helpContent.transform.parent = transform;
		ExtraMethods.Reset (helpContent.transform);
		helpContent.transform.localPosition = new Vector3 (300, -190, 0);
		helpContent.Hide ();
		helpContent.SetAttr (SELSAVIO.I18N.I18n.T("dialogs.alliancestore.title"), SELSAVIO.I18N.I18n.T("alliance.store.main.helpcontent"), () =>
		{
			// Closing the help panel shows the help button again; OnClickHelp does the reverse, so
			// the button and the panel alternate.
			lblHelp.gameObject.SetActive (true);
			helpContent.Hide ();
		}, false, null);
	}

	public void SetData(int loyalt)
	{
		banner.SetData (0, loyalt);
	}
	
	public void OnStoreList () 
	{
		if (OnStoreHandler != null)
			OnStoreHandler();
	}
	
	public void OnCataLogList () 
	{
		if (OnCataLogHandler != null)
			OnCataLogHandler();
	}

	public void OnStoreHistory () 
	{
		if (OnStoreHistoryHandler != null)
			OnStoreHistoryHandler();
	}

	public void OnClickHelp ()
	{
		helpContent.Show ();
		lblHelp.gameObject.SetActive (false);
	}
}
