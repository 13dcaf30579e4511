/*
 * Drives the single-game view for the MonsterGameGDS record passed in on create. It sets the
 * window title from the monster type, plays the walk animation, hides the avatar and asks for the
 * monster's info. Later, update_cave_monster_info reloads the view from the same stored record,
 * and resource_change refreshes the sword count. Closing the window with ID alert turns the max
 * attack button back on.
 */
using System.Collections.Generic;
using SELSAVIO.MVC;
using GKClient;
using SELSAVIO.APP_VERSION;

public class SmallGameMediator : GKContentMediator
{
	public new const string NAME = "SmallGameMediator";

    private MonsterGameGDS gds;
	public SmallGameMediator(object viewComponent):base(NAME, viewComponent)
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
        // Kept because updateCaveInfo reloads the view from this same record on later
        // notifications.
        gds = data as MonsterGameGDS;

        SetTitle(SmallGameProxy.Instance.GameBoardItemName(gds.monster_type));
        SmallGame.showWalkAnimation();
        SmallGame.HideMonsterAvatar();
        SmallGame.GetMonsterInfo(gds);
    }

    public SmallGame SmallGame {
        get { return ViewComponent as SmallGame; }
    }

    public override IDictionary<string, System.Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, System.Action<INotification>>{
            {"update_cave_monster_info", updateCaveInfo},
            {"resource_change", UpdateResourceChange},           
            {"CloseWindowNotication", updateSwitchButton}
        };
    }
    void updateCaveInfo(INotification not)
    {
        if (SmallGame == null)
            return;

        SmallGame.InitData(gds);
    }

    private void UpdateResourceChange(INotification noti) {
        if (SmallGame != null) {
            SmallGame.setSwordCount();
        }
    }

    private void updateSwitchButton(INotification not)
    {
        if (SmallGame == null)
            return;
        // The notification is cast to CloseWindowNotication to read the ID of the window that
        // closed.
        CloseWindowNotication notication = not as CloseWindowNotication;
        if (notication.ID == "alert") {
            Utils.enabledButton(SmallGame.btnMaxAttack);
        }
    }
}
