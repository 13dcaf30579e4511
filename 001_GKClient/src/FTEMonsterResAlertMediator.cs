/*
 * Mediator for the monster alert view. When the content is created it sets the window title and
 * passes the incoming MapCellVO to the view's SetData.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKClient;

/// <summary>
/// 新手引导魔物提示内容
/// </summary>
public class FTEMonsterResAlertMediator : GKContentMediator
{
    public new const string NAME = "FTEMonsterResAlertMediator";

    public FTEMonsterResAlertMediator(object viewComponent)
        : base(NAME, viewComponent)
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
        // The create data is expected to be the MapCellVO of the tapped tile.
        MapCellVO vo = data as MapCellVO;
        SetTitle(I18n.T("common.details"));
        this.FTEMonsterResAlert.SetData(vo);
    }

    private FTEMonsterResAlert FTEMonsterResAlert
    {
        get
        {
            return ViewComponent as FTEMonsterResAlert;
        }
    }

}
