/*
 * Shows the result of a dragon step upgrade. SetData finds the step table rows for the dragon's
 * type and stage at the current step and at the step before, then fills the goEffect rows with the
 * per-property gain between them. Slot 0 always holds the leadership gain, slots 1 onward hold one
 * effect each, and any slots left over are hidden. It then plays the title, glow, arrow and "+1"
 * value animations on Invoke timers, and Confirm hides the window.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

[ContentID("dragon_step_success")]
[SELSAVIO.MVC.Register(typeof(DragonStepSuccessMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class DragonStepSuccess : GKContent
{

    public UILabel lblLevelTitle;
    public UILabel lblFromLevel;
    public UILabel lblToLevel;

    /// <summary>
    /// Slot 0 is the leadership row and slot i + 1 shows effect i. Each slot needs children named
    /// lblEffectName and lblFrom.
    /// </summary>
    public GameObject[] goEffect;

    public GameObject effectValue;	// 等级添加数值
    public TweenColor effectTitle;	// 状态特效
    public GameObject effectBack;	// 背景光效
    public TweenPosition effectArrow;
    public UIButton btnConfirm;
    public UILabel lblConfirm;

    DragonVO dragon;
    DragonStepGDS currStepGDS;
    DragonStepGDS fromStepGDS;

    public void SetData(DragonVO dragon)
    {
        this.dragon = dragon;
        lblConfirm.text = I18n.T("common.confirm", null);

        lblLevelTitle.text = I18n.T("common.step", null) + ":";
        int currStepLevel = dragon.stage_step;
        int fromStepLevel = dragon.stage_step - 1;
        lblFromLevel.text = fromStepLevel.ToString();
        lblToLevel.text = currStepLevel.ToString();
        // At step 0 there is no previous row, so gains are measured against zero and the full
        // current values are shown.
        if (fromStepLevel >= 0)
        {
            fromStepGDS = GDSManager.Instance.dragonStepGDS.Find(d => (d.DRAGON_TYPE == dragon.DragonType) && (d.STAGE == dragon.stage) && (d.STEP == fromStepLevel));
        }
        else
        {
            fromStepGDS = null;
        }

        currStepGDS = GDSManager.Instance.dragonStepGDS.Find(d => (d.DRAGON_TYPE == dragon.DragonType) && (d.STAGE == dragon.stage) && (d.STEP == currStepLevel));

        float[][] fromEffs = null;
        if (fromStepGDS != null)
        {
            fromStepGDS.ParseEffects(out fromEffs);
        }
        float[][] effs = null;
        if (currStepGDS != null)
        {
            currStepGDS.ParseEffects(out effs);

            if (effs != null)
            {
                int i = 0;
                for (; i < effs.Length; ++i)
                {
                    goEffect[i + 1].SetActive(true);
                    var eff = goEffect[i + 1].transform;
                    UILabel lblEffName = eff.Find("lblEffectName").GetComponent<UILabel>();
                    lblEffName.text = Utils.getPropertyName((int)effs[i][0]) + ":";
                    string percentStr = (PropertyProxy.Instance.getPercent((int)effs[i][0]) == 0 ? "%" : string.Empty);
                    UILabel lblFrom = eff.Find("lblFrom").GetComponent<UILabel>();
                    // The gain pairs effects by index with the previous step, so both rows must
                    // list their properties in the same order. With 12 now and 8 before it shows
                    // 4; with no previous effects it shows the full 12.
                    float val = Mathf.Abs(effs[i][1] - (fromEffs != null && fromEffs.Length > 0 ? fromEffs[i][1] : 0));
                    // When getPercent returns 0 the value gets two decimals and a percent sign,
                    // giving "+4.00%". Otherwise the value prints as is with no sign after it.
                    string valStr = percentStr == "%" ? string.Format("{0:N2}", val) : val.ToString();
                    lblFrom.text = "+" + valStr + percentStr;
                }
                // Slots beyond the current effect count, left active from an earlier, longer list,
                // are switched off.
                if (i + 1 < goEffect.Length)
                {
                    for (; i + 1 < goEffect.Length; i++)
                    {
                        goEffect[i + 1].SetActive(false);
                    }
                }
            }
        }
        goEffect[0].SetActive(true);
        var leadershipObj = goEffect[0].transform;
        UILabel lblLeadershipEffName = leadershipObj.Find("lblEffectName").GetComponent<UILabel>();
        lblLeadershipEffName.text = I18n.T("effect.dragon.leadership", null) + ":";
        UILabel lblLeadershipFrom = leadershipObj.Find("lblFrom").GetComponent<UILabel>();
        // The leadership gain follows the same rule: current minus previous, or the full current
        // value at step 0.
        lblLeadershipFrom.text = "+" + (currStepGDS.LEADERSHIP - (fromStepGDS != null ? fromStepGDS.LEADERSHIP : 0));

        playEffectTitle();
        // 特效 背景光效
        playEffectBack();
        // 特效 箭头动画
        Invoke("playEffectArrow", 0.35f);
        // The value effect always reads "+1", for one step gained.
        Invoke("playEffectValue", 0.55f);
    }

    public void OnClickConfirm()
    {
        GKFrameManager.Instance.Hide(window.id);
    }


    //////////////////////////////////////////////////////////////////

    void playEffectTitle()
    {
        effectTitle.gameObject.SetActive(true);
        effectTitle.ResetToBeginning();
        effectTitle.Play();
        Invoke("hideEffectTitle", 1f);
    }

    void hideEffectTitle()
    {
        effectTitle.gameObject.SetActive(false);
    }

    void playEffectBack()
    {
        effectBack.SetActive(true);
        Invoke("hideEffectBack", 2.5f);
    }

    public void hideEffectBack()
    {
        effectBack.SetActive(false);
    }

    void playEffectValue()
    {

        effectValue.SetActive(true);
        UILabel lbl = effectValue.GetComponent<UILabel>();
        lbl.text = "+1";

        TweenPosition tp = effectValue.GetComponent<TweenPosition>();
        tp.ResetToBeginning();
        tp.Play();

        TweenAlpha ta = effectValue.GetComponent<TweenAlpha>();
        ta.ResetToBeginning();
        ta.Play();
    }

    public void hideEffectValue()
    {
        effectValue.SetActive(false);
    }

    void playEffectArrow()
    {
        effectArrow.ResetToBeginning();
        effectArrow.Play();
    }
}
