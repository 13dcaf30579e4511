/*
 * Mediator for the materials tab view; it has no notification interests and acts only on creation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using UnityEngine;

public class MaterialsTabViewMediator : GKContentMediator
{
    public const string NAME = "MaterialsTabViewMediator";

    public MaterialsTabViewMediator(object viewComponent) : base(NAME, viewComponent)
    {

    }

    public MaterialsTabView materialsTabView
    {
        get { return ViewComponent as MaterialsTabView; }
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
        materialsTabView.initData(data);
        Utils.setHNavigationWindowPaper(materialsTabView.window);

        // The data must be an ItemVO here; a quality-6 item switches straight to the decompose tab
        // after initData has already opened the combine tab.
        GKClient.ItemVO itemVO = (GKClient.ItemVO)data;
        if (itemVO.quality == 6)
        {
            materialsTabView.JumpToDecomposeTab();
        }
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>();
    }
}
