/*
 * List view of buildable buildings. List rows send OnInfoClick and OnBuildClick upward via
 * SendMessageUpwards, and this component re-raises them as events for its mediator.
 */
using UnityEngine;
using System;

[ContentID("buildinglist")]
[SELSAVIO.MVC.Register(typeof(BuildListMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class BuildList : GKContent
{
    public GKListView list;
    public BuildListItem itemTemplate;
    
    public event Action<GKClient.BuildingVO> OnInfoHandler;
    public event Action<GKClient.BuildingVO> OnBuildHandler;
    
	public override void Show (object data, bool isBack = false)
	{
		// The caller's isBack flag is ignored and false is always passed; the window title is then
		// set after the base Show has run.
		base.Show (data, false);
		window.head.title = SELSAVIO.I18N.I18n.T ("dialogs.buildinglist.title");
	}
    
    public void OnInfoClick(GKClient.BuildingVO vo)
    {
        if(OnInfoHandler != null)
        {
            OnInfoHandler(vo);
        }
    }
    
    public void OnBuildClick(GKClient.BuildingVO vo)
    {
        if(OnBuildHandler != null)
        {
            OnBuildHandler(vo);
        }
    }
}
