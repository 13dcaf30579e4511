/*
 * Builds the bookmark window's tabs. initData creates one BookMarkInfoList instance and registers
 * it as the page for the ALL, FAVORITE, FRIEND and ENEMIES tabs. Switching tabs retargets that
 * single instance by setting its tab from the tab id and reopening the page. initData swaps
 * TabPanel's own toggle handler for Tab_ToggleSelected.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKView;
using System;
using UnityEngine;

[ContentID("bookmark_navigation")]
[Register(typeof(BookMarkNavigationMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class BookMarkNavigation : GKContent
{
	public TabPanel tabPage;

	public BookMarkInfoList bookmarkListPrefab;
	private int currentIndex;

	private BookMarkInfoList bookMarkInfo;

	public void initData()
	{
		// Repeat calls are ignored, so the list and its pages are created once.
		if (bookMarkInfo == null)
		{
			bookMarkInfo = MonoBehaviour.Instantiate(bookmarkListPrefab);

			if (bookMarkInfo != null)
			{
				bookMarkInfo.tab = BookMarkType.ALL;
				tabPage.AddPage(BookMarkType.ALL.ToString(), I18n.T("common." + BookMarkType.ALL.ToString().ToLower()), bookMarkInfo.gameObject);
				tabPage.AddPage(BookMarkType.FAVORITE.ToString(), I18n.T("common." + BookMarkType.FAVORITE.ToString().ToLower()), bookMarkInfo.gameObject);
				tabPage.AddPage(BookMarkType.FRIEND.ToString(), I18n.T("common." + BookMarkType.FRIEND.ToString().ToLower()), bookMarkInfo.gameObject);
				tabPage.AddPage(BookMarkType.ENEMIES.ToString(), I18n.T("common." + BookMarkType.ENEMIES.ToString().ToLower()), bookMarkInfo.gameObject);
				bookMarkInfo.gameObject.transform.Reset();
			}
			tabPage.tab.setColorButtonColor(0);
			tabPage.DrawLayout();
			tabPage.tab.ToggleSelected -= tabPage.Tab_ToggleSelected;
			tabPage.tab.ToggleSelected += Tab_ToggleSelected;
			GKWindow.UpdateWindowDepth(gameObject, window);
			currentIndex = 0;
		}
	}

	public void Tab_ToggleSelected(int index, string id)
	{
		if (currentIndex == index)
		{
			return;
		}
		currentIndex = index;

		// The tab id is the BookMarkType name given to AddPage, so Enum.Parse maps it back, e.g.
		// "FRIEND".
		bookMarkInfo.tab = (BookMarkType)Enum.Parse(typeof(BookMarkType), id);
		tabPage.OpenPageAt(index, bookMarkInfo.gameObject);
	}

	public void OnDestroy()
	{
		tabPage.tab.ToggleSelected -= Tab_ToggleSelected;
	}

	/// <summary>
	/// Called by name through SendMessageUpwards from list rows and the list mediator to close this
	/// window.
	/// </summary>
	public void SendMessageUpwardsHideParentWindow()
    {
		GKFrameManager.Instance.Hide(window.id);
    }
	public void OnDisable()
	{
		Utils.resumeHNavigationWindowPaper(window);
	}
}
