/*
 * Shows a dragon's skills in a recycled list view. Awake gives the view its row and count
 * callbacks, and SetData caches the dragon's skill list and reloads. A row's upgrade click opens
 * the skill upgrade dialog with both the dragon and the skill.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO;

/// <summary>
/// 龙技能页面
/// </summary>
public class DragonSkillPage : MonoBehaviour
{
    public GKListView listView;
    public DragonSkillItem itemTemplate;

    DragonVO dragon;
    List<DragonSkillVO> skillList;

    public void Awake()
    {
        // Wired in Awake so the view holds both callbacks before any reload from SetData.
        listView.itemForRowAtIndexPath = GetItems;
        listView.numOfRows = GetCount;
    }

    public void SetData(DragonVO dragon)
    {
        this.dragon = dragon;
        this.skillList = this.dragon.SkillList;

        listView.ReloadData();
    }

    IListItem GetItems(GKListView listView, int index)
    {
        DragonSkillItem item = listView.DequeueReusableItem(DragonSkillItem.TypeName) as DragonSkillItem;
        if (item == null)
        {
            item = listView.CreateNewItem(itemTemplate) as DragonSkillItem;
            // Subscribed only when a row is newly created. Recycled rows keep their earlier
            // subscription, so one click opens one dialog.
            item.onClickUpgradeHandler += OnClickUpgrade;
        }

        item.SetData(skillList[index], dragon);
        return item;
    }


    void OnClickUpgrade(DragonSkillVO skill) {
        Dictionary<string, object> infor = new Dictionary<string, object>();
        infor["dragon"] = dragon;
        infor["skill"] = skill;
        GKFrameManager.Instance.Show("dragon_upgrade_skill_dialog", "dragon_upgrade_skill", infor, "smalldetailwindow");
    }

    int GetCount(GKListView listView)
    {
        // Before SetData the list is null and the view shows zero rows.
        if (skillList == null) return 0;
        else return skillList.Count;
    }
}
