/*
 * Titles the dialog and opens FTEMapInfo, treating data that converts to 0 as the first showing.
 */
using System;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

public class FTEMapInfoMediator : GKContentMediator
{
    public new const string NAME = "FTEMapInfoMediator";

    public FTEMapInfoMediator(object viewComponent) : base(NAME, viewComponent)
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
        SetTitle(I18n.T("dialogs.ftemap.title"));

        FTEMapInfo.SetData(Convert.ToInt32(data) == 0);
    }

    private FTEMapInfo FTEMapInfo { get { return ViewComponent as FTEMapInfo; } }
}
