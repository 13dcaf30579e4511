/*
 * Shows a dragon's skills in a scrolling list and its talents in a fixed row of slots. SetData
 * stores the dragon's skill and talent lists, then reloads the list view. The list view asks
 * GetTotalNum for the row count and ItemForRowAtIndexPath to fill each skill row. Talents are
 * written straight into the talentItems slots.
 */
using UnityEngine;
using SELSAVIO;
using GKClient;
using SELSAVIO.MVC;
using I18N = SELSAVIO.I18N;

[ContentIDAttribute("dragon_ability")]
[RegisterAttribute(typeof(DragonAbilityMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class DragonAbility : BaseListView
{
    public UILabel skillTitle;
    public UILabel talentTitle;
    public DragonAbilityTalentItem[] talentItems;
    private DragonVO dragon;

    private System.Collections.Generic.List<DragonSkillVO> skillList;
    private System.Collections.Generic.List<DragonTalentVO> talentList;

    public void Awake()
    {
        base.Awake();

        skillTitle.text = I18N.I18n.T("common.skills");
        talentTitle.text = I18N.I18n.T("common.talent");
    }

    public void SetData(DragonVO dragon)
    {
        initUI();
        this.dragon = dragon;
        skillList = dragon.SkillList;
        talentList = dragon.TalentList;

        // skillList has to be assigned before ReloadData, because the reload asks for the row
        // count and the rows.
        listView.ResetPosition();
        listView.ReloadData();

        int talentCount = talentList.Count;
        int slotCount = talentItems.Length;
        // Talents beyond the number of slots are not shown, and slots beyond the talent count keep
        // whatever they showed before.
        for(int i = 0; i < talentCount && i < slotCount; i++)
        {
            var talent = talentList[i];
            talentItems[i].SetData(talent, false);
        }
    }

    public override ViewListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        DragonAbilitySkillItem item = (DragonAbilitySkillItem)base.ItemForRowAtIndexPath(listView, index);
        item.SetData(skillList[index], false);
        return item;
    }

    protected override int GetTotalNum(GKListView listView)
    {
        // Gives 0 rows until SetData has run, since skillList is only assigned there.
        if (skillList == null) return 0;
        return skillList.Count;
    }

}
