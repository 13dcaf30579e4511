/*
 * Mediator for the tabbed alliance territory window: it sets the title, builds the tabs and
 * applies the window paper. The data, when given, is an object array holding a MapCellVO and a tab
 * index. The cell goes into the static AllianceTerritory.vo, which is cleared when no data is
 * given so an earlier cell does not stay.
 */
using UnityEngine;

using SELSAVIO.MVC;
using GKServer;
using GKClient;
using STD = System;
using SELSAVIO.I18N;

public class AllianceTerritoryMediator : GKContentMediator
{
	public new const string NAME = "AllianceTerritoryMediator";
	public AllianceTerritoryMediator (object viewComponent) : base(NAME, viewComponent)
	{
	}
	
	protected override void OnCreate(object data)
	{
        SetTitle(SELSAVIO.I18N.I18n.T("common.allianceterriory"));
        view.InitTab();
        Utils.setHNavigationWindowPaper(view.window);
        if (data != null)
        {
            // args[1] has to be a boxed int, or the cast throws.
            object[] args = (object[])data;
            AllianceTerritory.vo = args[0] as MapCellVO;
            view.tabPage.OpenPageAt((int)args[1]);
        }
        else
        {
            AllianceTerritory.vo = null;
        }
    }

    public AllianceTerritory view
    {
        get { return ViewComponent as AllianceTerritory; }

    }
}
