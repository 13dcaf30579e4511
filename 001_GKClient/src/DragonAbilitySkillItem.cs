/*
 * A list row for one dragon skill. SetData loads the skill icon asynchronously, optionally shows a
 * lock marker and shows the requirement text. ShowTooltip builds a description of each effect at
 * the current star and, below max star, at the next star, then shows it near the icon.
 */
using GKClient;
using SELSAVIO;
using UnityEngine;
using I18N = SELSAVIO.I18N;


public class DragonAbilitySkillItem : ViewListItem
{
    public static string TypeName = "DragonAbilitySkillItem";
    public override string Type
    {
        get { return TypeName; }
    }

    public UITexture icon;

    public UILabel name;

    public GameObject locker;

    private DragonSkillVO skill;

    private int preDragonType = -1;

    public void SetData(DragonSkillVO skill, bool isShowUnlocker)
    {
        this.skill = skill;

        DragonProxy.Instance.loadDragonSkillTexture2D(skill.gds.DRAGON_SKILL_ID, texture =>
        {
            // The icon arrives in a callback after SetData returns; the texture is set only if the
            // row's gameObject does not compare as null under Unity's equality.
            if ((this.gameObject) != null)
            {
                icon.mainTexture = texture;
            }
        }, this.gameObject);

        // When isShowUnlocker is false the locker keeps its previous active state; DragonAbility
        // passes false.
        if (isShowUnlocker)
        {
            locker.SetActive(skill.IsLock);
        }

        name.text = skill.GetReqDesc();
    }

    public void ShowTooltip()
    {
        var images = skill.effectName;
        var effects = skill.effects(skill.Star);
        int[][] effectsNext = null;

        if (!skill.HasMaxStar)
        {
            effectsNext = skill.effects(skill.Star + 1);
        }

        string desc = string.Empty;

        // effects and effectsNext are indexed by the position in effectName, so they need at least
        // as many rows; column 1 holds the percentage. Example: one effect at 5 and next star at 6
        // gives "name\n<this.rank>: +5%\n<next.rank>: +6%".
        int len = images.Length;
        for (int i = 0; i < len; i++)
        {
            desc += images[i] + "\n";
            desc += I18N.I18n.T("this.rank") + ": +" + effects[i][1] + "%\n";

            if (skill.HasMaxStar)
            {
                desc += I18N.I18n.T("common.max");
            }
            else
            {
                desc += I18N.I18n.T("next.rank") + ": +" + effectsNext[i][1] + "%";
            }

            // Entries are separated by a newline, with none after the last.
            if (len > i + 1)
            {
                desc += "\n";
            }
        }

        // The tip is anchored at the icon's x and z but at the row's own y, converted to screen
        // space through the current UI camera.
        Vector3 worldPos = icon.transform.position;
        worldPos.y = transform.position.y;
        UIItemTip.Show(skill.name, desc, 0,
            UICamera.current.GetComponent<Camera>().WorldToScreenPoint(worldPos));

    }
}
