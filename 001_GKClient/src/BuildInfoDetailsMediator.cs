/*
 * Opens the level-detail window. A building gives a title from its name and level and goes to
 * SetData; a research node gives its name as title and goes to SetResearchData. Any other data
 * leaves the window untitled and empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using SELSAVIO.MVC;
using GKClient;
using SELSAVIO.I18N;
using I18N = SELSAVIO.I18N.I18n;

public class BuildInfoDetailsMediator : GKContentMediator
{
    public new const string NAME = "BuildInfoDetailsMediator";
    private BuildingVO buildVO;
    public BuildInfoDetailsMediator(object viewComponent) : base(NAME, viewComponent)
    {

    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    protected override void OnCreate(object data)
    {
        if (data is BuildingVO)
        {
            buildVO = data as BuildingVO;
            // For example the building name, a space, the level text and "5" for level 5.
            string name = I18N.T("building." + buildVO.type_name + ".name") + " " + I18N.T("common.lv") + buildVO.level.ToString();
            SetTitle(name);
            BuildInfoDetails.SetData(buildVO);

        }
        else if (data is ResearchNode)
        {
            ResearchNode rn = data as ResearchNode;
            string name = rn.name.text;
            SetTitle(name);
            BuildInfoDetails.SetResearchData(rn);
        }
        
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        // An empty dictionary means the mediator listens for no notifications.
        return new Dictionary<string, Action<INotification>>();
    }

    public BuildInfoDetails BuildInfoDetails { get { return ViewComponent as BuildInfoDetails; } }

}
