/*
 * Gives the popup the common "details" title and passes the received map cell to
 * FTEMapAlert.SetData.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKClient;

public class FTEMapAlertMediator : GKContentMediator
{
    public new const string NAME = "FTEMapAlertMediator";

    public FTEMapAlertMediator(object viewComponent) : base(NAME, viewComponent)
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
        var mapCell = data as MapCellVO;

        SetTitle(I18n.T("common.details"));

        FTEMapInfo.SetData(mapCell);
    }

    private FTEMapAlert FTEMapInfo { get { return ViewComponent as FTEMapAlert; } }
}
