/*
 * GPS menu that labels its five entries with localized text and opens a follow-up content for each
 * click, passing a dictionary whose mainType selects what is listed.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using System.Collections.Generic;
using SELSAVIO.MVC;
using GKClient;

[RequireComponent(typeof(__RegisterMediator))]
[Register(typeof(GpsBoardViewMediator))]
[ContentID("gps_board_view_content")]
public class GpsBoardView : GKContent {
	public UILabel lblBookmarks;
	public UILabel lblOutposts;
	public UILabel lblMonsters;
	public UILabel lblResources;
	public  UILabel lblCampsite;
	
	public void Awake(){
		lblBookmarks.text = I18n.T("common.bookmark");
		lblOutposts.text = I18n.T("common.fogtower");
		lblMonsters.text = I18n.T("common.abilities");
		lblResources.text = I18n.T("common.resource");
		lblCampsite.text =  I18n.T("common.barbariancamp");
	}

	/// <summary>
	/// Empty; the mediator still calls it on each creation.
	/// </summary>
	public void initData() {
	}
	
	public void onBookmarkClick() {
		// Bookmarks need no type, so no data dictionary is passed.
		window.ShowContent("bookmark_navigation",null);
	}
	
	public void onOuppostsClick() {
		Dictionary<string,object> data=new Dictionary<string, object>();
		// Type 3 goes to the map tower navigation content; types 1, 2 and 5 below go to the GPS
		// search list.
		data ["mainType"] = 3;
		window.ShowContent("maptower_navigation_content",data);
	}
	
	public void onMonsterClick() {
		Dictionary<string,object> data=new Dictionary<string, object>();
		data ["mainType"] = 2;
		window.ShowContent("find_gps_list_content",data);
	}
	
	public void onResourceClick() {
		Dictionary<string,object> data=new Dictionary<string, object>();
		data ["mainType"] = 1;
		window.ShowContent("find_gps_list_content",data);
	}

	public void OnCampsiteClick(){
		Dictionary<string,object> data=new Dictionary<string, object>();
		data ["mainType"] = 5;
		window.ShowContent("find_gps_list_content",data);
	}
}
