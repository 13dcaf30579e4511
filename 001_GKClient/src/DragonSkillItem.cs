/*
 * Fills one row of a dragon's skill list from a skill record. A locked skill shows its requirement
 * text, and an unlocked one shows a row of stars; the upgrade button is hidden once the skill has
 * its top star. The owning page sets onClickUpgradeHandler when it builds the row, and the button
 * click passes the row's cached skill back through it. The icon tooltip builds its per-effect text
 * from the same cached skill.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;

// 龙技能item
public class DragonSkillItem : ViewListItem
{
    public static string TypeName = "DragonSkillItem";

    /// <summary>
    /// Set once by DragonSkillPage when the row is first created. OnClickUpgrade calls it directly,
    /// so it has to be assigned before any click arrives.
    /// </summary>
    public System.Action<DragonSkillVO> onClickUpgradeHandler;

    public UITexture skillIco;      // 技能图标
    public GameObject lockGroup;      // 锁定状态group
    public UILabel lblSkillName;    // 技能名字label
    public UILabel lblUnLockDesc;     // 技能未锁定描述label
    public GameObject unlockGroup;    // 未锁定状态group
    public UISprite[] stars;        // 技能星级
    public UILabel lblUpgrade;        // 升级label
    public UIButton btnUpgrade;     // 升级按钮

    private DragonVO dragon;
    private DragonSkillVO skill;

    public override string Type
    {
        get
        {
            return TypeName;
        }
    }

    public void SetData(DragonSkillVO skill,DragonVO dragon) {
        this.dragon = dragon;
        this.skill = skill;
        bool isLock = skill.IsLock;
        // The texture arrives through a callback, possibly after this row has been destroyed.
        // Unity's null comparison on gameObject is true for a destroyed object, so the assignment
        // is skipped in that case.
        DragonProxy.Instance.loadDragonSkillTexture2D(skill.gds.DRAGON_SKILL_ID, (obj) =>
        {
            if (gameObject != null)
            {
                skillIco.mainTexture = obj;
            }
        }, this.gameObject);
        // The icon's button tint marks the state: gray for a locked skill, white for an unlocked
        // one.
        UIButton btn = skillIco.GetComponent<UIButton>();
        if (isLock)
        {
            btn.defaultColor = Color.gray;
            lockGroup.SetActive(true);
            unlockGroup.SetActive(false);

            lblSkillName.text = skill.name;
            lblUnLockDesc.text = skill.GetReqDesc();
        }
        else {
            btn.defaultColor = Color.white;
            lblSkillName.text = skill.name;
            lockGroup.SetActive(false);
            unlockGroup.SetActive(true);
            lblUpgrade.text = I18n.T("common.dragonstar", null);
            ShowStar(skill.Star);
        }

        // The icon's color tween ends at the same tint, so an animation leaves the icon in its
        // locked or unlocked color rather than the prefab default.
        TweenColor tc = skillIco.GetComponent<TweenColor>();
        if (tc != null)
        {
            tc.to = btn.defaultColor;
        }



        // A skill below its top star keeps the upgrade button whether it is locked or unlocked.
        if (skill.HasMaxStar)
        {
            btnUpgrade.gameObject.SetActive(false);
        }
        else {
            btnUpgrade.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Stars with index below starCount get the lit sprite and the rest get the shadow sprite; 3 stars on
    /// a 5-slot row gives 3 lit and 2 shadowed.
    /// </summary>
    void ShowStar(int starCount) {
        for (int i = 0; i < stars.Length; i++)
        {
            if (i < starCount)
            {
                stars[i].spriteName = "dragonskill_star";
            }
            else {
                stars[i].spriteName = "dragonskill_star_shadow";
            }
        }
    }

    public void OnClickUpgrade() {
        onClickUpgradeHandler(skill);
    }

    public void ShowTooltip() {
        Vector3 pos = skillIco.transform.localPosition;
        pos.x += skillIco.width / 2f;
        string[] names = skill.effectName;
        int[][] curr_effects = skill.effects(skill.Star);
        int[][] nxt_effects = null;
        // Next-star effects are read only when a next star exists. At the top star the loop prints
        // the max label instead and never reads nxt_effects.
        if (!skill.HasMaxStar) nxt_effects = skill.effects(skill.Star + 1);

        string desc = string.Empty;
        // Each effect gets a block: its name, the current star's value from column 1, then the
        // next star's value or the max label. A newline separates blocks but none follows the
        // last. With one effect at 5 now and 8 next, the text is the name, a "+5%" line, then
        // "+8%".
        for (int i = 0, count = names.Length; i < count; ++i)
        {
            desc += names[i] + "\n";
            desc += I18n.T("this.rank", null) + ": +" + curr_effects[i][1] + "%\n";
            if (skill.HasMaxStar)
            {
                desc += I18n.T("common.max", null);
            }
            else {
                desc += I18n.T("next.rank", null) + ": +" + nxt_effects[i][1] + "%";
            }
            if (count > (i + 1))
            {
                desc += "\n";
            }

        }
        UIItemTip.Show(skill.name, desc, skillIco.width, UICamera.current.GetComponent<Camera>().WorldToScreenPoint(skillIco.transform.position), true, null);
    }

}
