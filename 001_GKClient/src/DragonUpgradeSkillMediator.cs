/*
 * Links the skill-upgrade view to DragonProxy. OnCreate expects a dictionary with a "dragon"
 * DragonVO and a "skill" DragonSkillVO, titles the window with the skill name, and fills the view.
 * While the mediator is registered, the view's upgrade click is routed to UpgradeSkillStar. Each
 * "update_dragon_status" notification refills the view with the stored skill and the
 * notification's dragon.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using GKClient;
using SELSAVIO;

public class DragonUpgradeSkillMediator : GKContentMediator
{
    public new const string NAME = "DragonUpgradeSkillMediator";

    private DragonVO dragon;
    private DragonSkillVO skill;

    public DragonUpgradeSkillMediator(object viewComponent) : base(NAME, viewComponent)
    {

    }

    public override void OnRegister()
    {
        base.OnRegister();
        // The handler is attached on register and removed on remove, so clicks reach the proxy
        // only while this mediator is registered.
        DragonUpgradeSkill.UpgradeSkillHandler += UpgradeSkillHandler;
    }

    public override void OnRemove()
    {
        DragonUpgradeSkill.UpgradeSkillHandler -= UpgradeSkillHandler;
        base.OnRemove();
    }


    protected override void OnCreate(object data)
    {
        var dic = data as Dictionary<string, object>;

        // The "as" casts give null for a wrong type; a null skill then fails at skill.name just
        // below.
        dragon = dic["dragon"] as DragonVO;
        skill = dic["skill"] as DragonSkillVO;

        SetTitle(skill.name);

        DragonUpgradeSkill.SetData(skill, dragon);

        SendNotification(new DragonUpgradeNotication("hide_dragon_stagetupgrading_effect"));

    }


    void UpgradeSkillHandler(int skillId, long dragonId, int dragon_type)
    {
        DragonProxy.Instance.UpgradeSkillStar(skillId, dragonId, dragon_type);
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        IDictionary<string, Action<INotification>> dic = new Dictionary<string, Action<INotification>>();
        dic["update_dragon_status"] = this.UpdateData;
        return dic;
    }

    void UpdateData(INotification noti)
    {
        // The view may already be gone when the notification arrives.
        if (DragonUpgradeSkill == null)
        {
            return;
        }
        var data = (DragonUpgradeNotication)noti;

        DragonUpgradeSkill.SetData(skill, data.dragon);
    }

    public DragonUpgradeSkill DragonUpgradeSkill
    {
        get
        {
            return ViewComponent as DragonUpgradeSkill;
        }
    }
}
