/*
 * Shows one dragon skill's stars, its effect values at the current and next star, the skill-stone
 * requirement and the star-up button, and animates a star increase. SetData runs on creation and
 * again on each refresh. isEffectInit is false on the first call, so nothing animates then, and
 * resStarCount remembers the previous star count. When a refresh shows more stars, ShowStar sets
 * isEffectPlaying and disables the button. The effect methods then run on timers: title and
 * backdrop at once, arrows at 0.35 s, icon at 0.55 s, and value popups at 1 s. OnClickUpgrade only
 * raises UpgradeSkillHandler, which the mediator handles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using GKClient;

[RequireComponent(typeof(__RegisterMediator))]
[ContentID("dragon_upgrade_skill")]
[SELSAVIO.MVC.Register(typeof(DragonUpgradeSkillMediator))]
public class DragonUpgradeSkill : GKContent
{
    /// <summary>
    /// Receives the skill ID, dragon ID and dragon type. Invoking it with no subscriber throws, so
    /// it needs the mediator's handler attached.
    /// </summary>
    public Action<int, long, int> UpgradeSkillHandler;

    public UITexture icoSkill;
    public List<UISprite> stars;
    public UILabel lblDesc;
    public UILabel[] lblEffectDesc;
    public UILabel[] lblEffectFromValue;
    public UILabel[] lblEffectToValue;
    public GameObject[] spArrow;
    public UILabel lblRequirement;
    public UITexture icoReq;
    public UILabel lblCount;
    public UIButton btnUpgrade;
    public UILabel lblUpgrade;

    public GameObject effectStar;
    public GameObject[] effectValue;
    public GameObject effectIcon;
    public TweenColor effectTitle;
    public GameObject effectBack;
    public TweenPosition[] effectArrow;

    private DragonSkillVO skill;
    private DragonVO dragon;

    /// <summary>
    /// False until the first SetData finishes, so the opening display plays no upgrade effects.
    /// </summary>
    private bool isEffectInit;
    private bool isEffectPlaying;

    /// <summary>
    /// Star count seen by the previous ShowStar; it is -1 before the first call.
    /// </summary>
    private int resStarCount = -1;

    public void SetData(DragonSkillVO skill, DragonVO dragon)
    {
        this.skill = skill;
        this.dragon = dragon;
        DragonProxy.Instance.loadDragonSkillTexture2D(skill.gds.DRAGON_SKILL_ID, obj => {
             if(this.gameObject != null)
             {
                  icoSkill.mainTexture = obj;
             }
        }, gameObject);

        // ShowStar runs before the title and backdrop effects because ShowStar is what sets
        // isEffectPlaying.
        ShowStar();

        playEffectTitle();
        playEffectBack();

        lblDesc.text = skill.desc;

        string[] effectName = skill.effectName;
        // effects(star) returns one row per effect, with the shown value at index 1. The next-star
        // table is read only when the skill is below max star.
        int[][] curEffect = skill.effects(skill.Star);

        int[][] nextEffect = null;
        if (!skill.HasMaxStar)
        {
            nextEffect = skill.effects(skill.Star + 1);
        }

        // The row count comes from lblEffectFromValue, so lblEffectDesc, lblEffectToValue and
        // spArrow must each be at least as long. Rows past the skill's effect count are hidden.
        for (int i = 0, length = lblEffectFromValue.Length; i < length; i++)
        {
            if (i < effectName.Length)
            {
                lblEffectDesc[i].gameObject.SetActive(true);
                lblEffectFromValue[i].gameObject.SetActive(true);
                lblEffectToValue[i].gameObject.SetActive(true);

                lblEffectDesc[i].text = effectName[i] + ":";
                lblEffectFromValue[i].text = curEffect[i][1] + "%";
                if (!skill.HasMaxStar)
                {
                    lblEffectToValue[i].text = nextEffect[i][1] + "%";
                    spArrow[i].SetActive(true);
                }
                else
                {
                    lblEffectToValue[i].text = string.Empty;
                    spArrow[i].SetActive(false);
                }
            }
            else
            {
                lblEffectDesc[i].gameObject.SetActive(false);
                lblEffectFromValue[i].gameObject.SetActive(false);
                lblEffectToValue[i].gameObject.SetActive(false);
                spArrow[i].SetActive(false);
            }
        }

        // The requirement row and the button use one set of fixed heights for a single effect row
        // and another for two or more rows.
        Vector3 pos = lblRequirement.transform.localPosition;
        pos.y = effectName.Length == 1 ? -305.8f : -339.8f;
        lblRequirement.transform.localPosition = pos;

        pos = icoReq.transform.localPosition;
        pos.y = effectName.Length == 1 ? -305.8f : -339.8f;
        icoReq.transform.localPosition = pos;

        pos = lblCount.transform.localPosition;
        pos.y = effectName.Length == 1 ? -305.8f : -339.8f;
        lblCount.transform.localPosition = pos;

        pos = btnUpgrade.transform.localPosition;
        pos.y = effectName.Length == 1 ? -378f : -400f;
        btnUpgrade.transform.localPosition = pos;

        // These delayed steps run by name through Invoke. Each one checks the effect flags itself,
        // so on a refresh without a star increase they do nothing.
        Invoke("playEffectArrow", 0.35f);
        Invoke("playEffectIcon", 0.55f);
        Invoke("playEffectValue", 1f);

        int itemID = skill.NeedSkillStoneID;

        string iconPath = ItemProxy.Instance.getGdsItemVO(itemID).getIcoPath();
        ItemProxy.Instance.loadItemIconTexture2D(iconPath, obj => icoReq.mainTexture = obj, icoReq.gameObject);

        // Below max star, the button is enabled only when the owned stones meet the required
        // count. The count label is tinted by the same test, so 3/5 shows in one color and 5/5 in
        // the other.
        if (skill.HasMaxStar == false)
        {
            int needCount = skill.NeedSkillStoneCount;
            int count = ItemProxy.Instance.getPlayerItemCount(itemID);

            int amount = needCount;

            bool enough = count >= amount;

            this.lblCount.text = (enough ? "[242217]" : "[9D1E0C]") + count + "[-][242217]/" + amount.FormatWithComma();

            lblUpgrade.text = I18n.T("common.dragonstar");

            if (!enough)
            {
                Utils.disabledButton(btnUpgrade);
            }
            else
            {
                Utils.enabledButton(btnUpgrade);
            }
        }
        else
        {
            lblCount.text = string.Empty;
            lblUpgrade.text = I18n.T("common.max");
            Utils.disabledButton(btnUpgrade);
        }

        lblRequirement.text = I18n.T("common.requireskillstone") + ":";

        isEffectInit = true;
    }

    /// <summary>
    /// lastStar ends as the index of the last filled star, or -1 when the skill has zero stars.
    /// </summary>
    private void ShowStar()
    {
        int lastStar = -1;
        for (int i = 0; i < stars.Count; i++)
        {
            if (i < skill.Star)
            {
                stars[i].spriteName = "dragonskill_star";
                lastStar = i;
            }
            else
            {
                stars[i].spriteName = "dragonskill_star_shadow";
            }
        }

        // With resStarCount 2 and Star now 3, lastStar is 2 and 3 > 2, so stars[2] is shown as a
        // shadow and lit again after 0.5 s by playEffectStar.
        if (isEffectInit && lastStar + 1 > resStarCount)
        {
            Utils.disabledButton(btnUpgrade);
            isEffectPlaying = true;
            stars[lastStar].spriteName = "dragonskill_star_shadow";
            StartCoroutine(playEffectStar(lastStar));
        }

        resStarCount = lastStar + 1;
    }

    /// <summary>
    /// Relights the new star, moves effectStar onto it, and hides effectStar 0.7 s later.
    /// </summary>
    private IEnumerator playEffectStar(int lastStar)
    {
        yield return new WaitForSeconds(0.5f);

        stars[lastStar].spriteName = "dragonskill_star";

        effectStar.transform.position = stars[lastStar].transform.position;
        effectStar.SetActive(true);

        Invoke("hideEffectStar", 0.7f);
    }

    private void hideEffectStar()
    {
        effectStar.SetActive(false);
    }

    private void playEffectBack()
    {
        if (isEffectInit && isEffectPlaying)
        {
            this.effectBack.SetActive(true);
            Invoke("hideEffectBack", 2.5f);
        }
    }

    public void hideEffectBack()
    {
        this.effectBack.SetActive(false);
    }

    private void playEffectValue()
    {
        if (isEffectInit && isEffectPlaying)
        {
            // Popups show the gain over the previous star: going from 10% to 15% gives "+5%". At
            // most two rows are handled, so effectValue needs two entries.
            int[][] curEffect = skill.effects(skill.Star);

            int[][] previousEffect = skill.effects(skill.Star - 1);

            for (int i = 0; i < 2; i++)
            {
                if (i < curEffect.Length)
                {
                    this.effectValue[i].SetActive(true);
                    UILabel lbl = this.effectValue[i].GetComponent<UILabel>();
                    lbl.text = "+" + (curEffect[i][1] - previousEffect[i][1]) + "%";

                    TweenPosition pos = this.effectValue[i].GetComponent<TweenPosition>();
                    pos.ResetToBeginning();
                    pos.Play();

                    TweenAlpha alpha = this.effectValue[i].GetComponent<TweenAlpha>();
                    alpha.ResetToBeginning();
                    alpha.Play();
                }
                else
                {
                    this.effectValue[i].SetActive(false);
                }
            }
        }

    }

    /// <summary>
    /// Besides hiding the popups, reapplies the stone test from SetData, which re-enables a button
    /// that ShowStar disabled during the animation.
    /// </summary>
    public void hideEffectValue()
    {

        for (int i = 0, length = effectValue.Length; i < length; i++)
        {
            effectValue[i].SetActive(false);
        }

        if (!skill.HasMaxStar)
        {
            int itemID = skill.NeedSkillStoneID;

            int needCount = skill.NeedSkillStoneCount;
            int count = ItemProxy.Instance.getPlayerItemCount(itemID);
            
            int amount = needCount;

            bool enough = count >= amount;

            if (!enough)
            {
                Utils.disabledButton(btnUpgrade);
            }
            else
            {
                Utils.enabledButton(btnUpgrade);
            }
        }
        else
        {
            Utils.disabledButton(btnUpgrade);
        }
    }


    private void playEffectIcon()
    {
        if (isEffectInit && isEffectPlaying)
        {
            effectIcon.SetActive(true);

            Invoke("hideEffectIcon", 1f);
        }
    }

    private void hideEffectIcon()
    {
        effectIcon.SetActive(false);
    }

    private void playEffectTitle()
    {
        if (isEffectInit && isEffectPlaying)
        {
            effectTitle.gameObject.SetActive(true);
            effectTitle.ResetToBeginning();
            effectTitle.Play();
            Invoke("hideEffectTitle", 1f);
        }
    }

    private void hideEffectTitle()
    {
        effectTitle.gameObject.SetActive(false);
    }

    private void playEffectArrow()
    {
        if (isEffectInit && isEffectPlaying)
        {
            // effectArrow needs an entry for each effect row of the current star.
            int[][] curEffect = skill.effects(skill.Star);

            for (int i = 0, length = curEffect.Length; i < length; i++)
            {
                effectArrow[i].ResetToBeginning();
                effectArrow[i].Play();
            }
        }

    }


    public void OnClickUpgrade()
    {
        // The mediator turns this call into DragonProxy.UpgradeSkillStar.
        UpgradeSkillHandler(skill.gds.DRAGON_SKILL_ID, dragon.id, dragon.DragonType);
    }

    /// <summary>
    /// Builds one block per effect: the name, the current-rank value, then either the next-rank
    /// value or the max text. Blocks are separated by a newline, with none after the last block.
    /// </summary>
    public void ShowTooltip()
    {
        Vector3 curPos = icoSkill.transform.localPosition;
        curPos.x += icoSkill.width / 2.0f;

		string[] effectName = skill.effectName;

		int[][] curEffect = skill.effects(skill.Star);
		int[][] nextEffect = null;
		if (!skill.HasMaxStar)
		{
			nextEffect = skill.effects(skill.Star + 1);
		}

		string msg = string.Empty;

		for (int i = 0, length = effectName.Length; i < length; i++)
		{
			
			msg += effectName[i] + "\n";

            msg += I18n.T("this.rank") + ": +" + curEffect[i][1] + "%\n";

            if (skill.HasMaxStar)
            {
                msg += I18n.T("common.max");
            }
            else
            {
                msg += I18n.T("next.rank") + ": +" + nextEffect[i][1] + "%";
            }

            if (length > (i + 1))
			{
				msg += "\n";
			}
		}
		
                
		// The tip is anchored at the icon's screen position, converted with the camera of
		// UICamera.current.
		UIItemTip.Show(skill.name, msg, icoSkill.width, UICamera.current.GetComponent<Camera>().WorldToScreenPoint(icoSkill.transform.position), true, null);
        
    }

    public void closeWindow()
    {
        window.CloseWindow();
    }
}
