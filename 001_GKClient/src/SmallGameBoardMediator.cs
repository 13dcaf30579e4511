/*
 * Connects the board view to the window and to notifications. On create it sets the title, clears
 * the board and then fills it. resource_change refreshes only the energy label, while
 * update_cave_monster_info refills the whole list.
 */
using System.Collections.Generic;
using SELSAVIO.MVC;
using GKClient;

public class SmallGameBoardMediator : GKContentMediator
{
	public new const string NAME = "SmallGameBoardMediator";

    private bool isDoingWork;

	public SmallGameBoardMediator(object viewComponent):base(NAME, viewComponent)
	{}

	public override void OnRegister()
	{
		base.OnRegister();
	}
	
	public override void OnRemove()
	{
		base.OnRemove();
	}

    protected override void OnCreate(object data) {
        SetTitle(SELSAVIO.I18N.I18n.T("dialogs.cavemonster.title"));
        View.clearData();
        View.initData();
    }

    /// <summary>
    /// Null when the view component is not a SmallGameBoard; the notification handlers check for
    /// this before use.
    /// </summary>
    public SmallGameBoard View {
		get { return ViewComponent as SmallGameBoard; }
	}

	public override IDictionary<string, System.Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, System.Action<INotification>>
        {
            {"resource_change", UpdateResourceChange},
            {"update_cave_monster_info", UpdateMonsterInfo},
        };
	}

    private void UpdateResourceChange(INotification noti)
    {
        if (View != null)
        {
            View.setEnergyValue();
        }
    }

    private void UpdateMonsterInfo(INotification noti)
    {
        if (View != null)
        {
            View.initData();
        }
    }
}
