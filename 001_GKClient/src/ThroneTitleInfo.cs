/*
 * Hosts a two-tab window whose first tab depends on type. With type 0 it shows the king's title
 * details (ThroneTitleInfoKing), otherwise the title grant list (ThroneTitleGrant), and the second
 * tab is always the gift list. InitData instantiates the prefabs, adds them as pages with ids 1
 * and 2, subscribes to tab toggles and opens the page picked by index. The Set*Data methods pass
 * data to pages that exist only for the matching type, so callers must match them to type.
 * OnDestroy unsubscribes and destroys the instantiated pages.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using GKClient;

[SELSAVIO.MVC.RegisterAttribute(typeof(ThroneTitleInfoMediator))]
[ContentID("throne_title_info_content")]
[RequireComponent(typeof(__RegisterMediator))]
public class ThroneTitleInfo : GKContent 
{
    public TabPanel tabPage;
    public ThroneTitleInfoKing kingPrefab;
    public ThroneTitleGrant grantPrefab;
    public ThroneTitleInfoGift giftPrefab;
    public event Action<int> onTabSelectHandler;
    public ThroneTitleInfoKing kingInfo;
    ThroneTitleGrant grantInfo;
    public ThroneTitleInfoGift giftInfo;
    public int currentIndex;
    public int type;

    public void InitData(int index,int type)
    {
		this.type = type;
		if (type == 0) 
		{
			kingInfo = (ThroneTitleInfoKing)GameObject.Instantiate (kingPrefab);
			if (kingInfo != null) 
			{
				kingInfo.tab = 1;
				tabPage.AddPage (kingInfo.tab.ToString (), I18n.T ("common.thronetitledetail"), kingInfo.gameObject);
				kingInfo.gameObject.transform.Reset ();
			}
		} else {
			grantInfo = (ThroneTitleGrant)GameObject.Instantiate (grantPrefab);
			if (grantInfo != null) 
			{
				grantInfo.tab = 1;
				tabPage.AddPage (grantInfo.tab.ToString (), I18n.T ("common.granttitle.tab"), grantInfo.gameObject);
				grantInfo.gameObject.transform.Reset ();
			}
		}

		giftInfo = (ThroneTitleInfoGift)GameObject.Instantiate (giftPrefab);
		if (giftInfo != null) 
		{
			giftInfo.tab = 2;
            tabPage.AddPage(giftInfo.tab.ToString(), (type == 0)? I18n.T("common.thronegift") : I18n.T("common.grantgift.tab"), giftInfo.gameObject);
			giftInfo.gameObject.transform.Reset ();
		}
		tabPage.tab.setColorButtonColor (0);
		tabPage.DrawLayout ();
		tabPage.tab.ToggleSelected += Tab_ToggleSelected;
		// Starting at -1 keeps the guard in Tab_ToggleSelected from skipping the first open, even
		// when index is 0.
		currentIndex = -1;
        if (type == 0)
        {
            // An index of 0 opens the first page, and any other value opens the gift page.
            if (index == 0)
            {
                Tab_ToggleSelected(0, kingInfo.tab.ToString());
            }else
            {
                Tab_ToggleSelected(1, giftInfo.tab.ToString());
            }
        }else{
			if (index == 0) {
				Tab_ToggleSelected (0, grantInfo.tab.ToString ());
			} else {
				Tab_ToggleSelected (1, giftInfo.tab.ToString ());
			}
		}        
    }

    public void Tab_ToggleSelected(int index, string id)
    {
		// Selecting the tab that is already open does nothing, and onTabSelectHandler is not
		// raised again.
		if (currentIndex == index) {
			return;
		}
		currentIndex = index;
        // The id is the page's tab number: tab 1 maps to the first page, and any other number
        // opens the gift page.
        int tab = Convert.ToInt32(id);		
        if (type == 0)
        {
			if (tab == kingInfo.tab) {
				tabPage.OpenPageAt (index, kingInfo.gameObject);
			} else {				
               tabPage.OpenPageAt(index, giftInfo.gameObject);
			}
        }else{       
		  if (tab == grantInfo.tab) {
			tabPage.OpenPageAt (index, grantInfo.gameObject);
		      } else {			
               tabPage.OpenPageAt(index, giftInfo.gameObject);
		       }
        }
        if (onTabSelectHandler != null)
        {
            onTabSelectHandler(index);
        }
    }

    public void SetKingData(List<ThroneTitleVO> titles)
    {
        kingInfo.SetData(titles);
    }

    public void SetGrantData(PlayerVO vo, List<ThroneTitleVO> titles)
    {
        grantInfo.SetData(vo, titles);
    }
	public void SetGiftData(int playerId,List<ThroneGiftVO> gifts)
	{
		giftInfo.SetData (playerId,gifts);
	}

    public void OnDestroy()
    {
        tabPage.tab.ToggleSelected -= Tab_ToggleSelected;
        // Only the page created for this type exists, so only that one is destroyed.
        if (type == 0)
        {
            GameObject.Destroy(kingInfo.gameObject);
        }else{
		GameObject.Destroy(grantInfo.gameObject);
	    }
        GameObject.Destroy(giftInfo.gameObject);
    }

    public void OnDisable()
    {
        Utils.resumeHNavigationWindowPaper(this.window);
    }
}
