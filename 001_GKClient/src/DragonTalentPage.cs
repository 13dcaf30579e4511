/*
 * Drives the dragon talent and evolution page: SetData stores the dragon, fills each talent slot,
 * loads the soul-stone icon and tooltip, then calls updateStatus to choose which controls are
 * visible. updateStatus picks one of four layouts: final stage, evolving, ready to evolve at step
 * 5, or stepping up with a soul-stone requirement. The click handlers read the stored dragon, so
 * SetData must run before any of them; two of them disable their button before sending a request.
 */
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

public class DragonTalentPage : MonoBehaviour
{
    public List<DragonTalentItem> itemList;
    public UITexture txSoulIcon;
    public UILabel lblSoulCount;
    public DragonItemToolTiip soulToolTip;
    public UIButton btnAddSoul;

    public UISlider soulSlider;

    public UILabel lblStatus;

    public GameObject goButtonGroup;

    public UIButton btnEvolve;
    public UILabel lblEvolve;
    public UILabel lblEvolveTime;

    public UIButton btnStep;
    public UILabel lblStep;

    /// <summary>
    /// Set by SetData; updateStatus and every click handler read it.
    /// </summary>
    private DragonVO dragon;

    public void SetData(DragonVO dragon)
    {
        this.dragon = dragon;
        var list = dragon.TalentList;

        // Slots are filled by position and numbered from 1, so TalentList needs at least as many
        // entries as itemList or the indexer throws.
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].SetData(i + 1, list[i]);
        }
        ItemProxy.Instance.loadItemIconTexture2D(this.dragon.NextStepNeedItem.getIcoPath(), obj => { txSoulIcon.mainTexture = obj; }, txSoulIcon.gameObject);



        soulToolTip.SetData(this.dragon.soulStoreName, this.dragon.soulStoreDesc);

        updateStatus();
    }



    private void updateStatus()
    {
        // Full by default; only the step-up branch lowers it.
        soulSlider.value = 1f;
        //check staging
        if (dragon.hasMaxStage)
        {
            //满级

            lblSoulCount.text = string.Empty;
            btnAddSoul.gameObject.SetActive(false);
            goButtonGroup.SetActive(false);
            lblStatus.gameObject.SetActive(true);
            lblStatus.text = I18n.T("tip.dragon.evolve.final");
        }
        else
        {
            var isStaging = dragon.IsStaging;
            if (isStaging)
            {
                //进化中...

                lblSoulCount.text = string.Empty;
                btnAddSoul.gameObject.SetActive(false);
                goButtonGroup.SetActive(false);
                lblStatus.gameObject.SetActive(true);
                lblStatus.text = I18n.T("tip.dragon.evolve.evolving", new I18NDefine(){{"dragon_name", dragon.name},{"next_stage", dragon.nextStageName}});
            }
            else
            {
                // Step 5 is the point where the page offers evolving instead of another step-up.
                var isFiveStep = dragon.stage_step == 5;

                goButtonGroup.SetActive(true);
                lblStatus.gameObject.SetActive(false);

                if (isFiveStep)
                {
                    lblSoulCount.text = string.Empty;
                    soulSlider.value = 1f;

                    btnAddSoul.gameObject.SetActive(false);

                    btnEvolve.gameObject.SetActive(true);
                    btnStep.gameObject.SetActive(false);

                    Utils.enabledButton(btnEvolve);
                    lblEvolve.text = I18n.T("common.evolve");
                    lblEvolveTime.text = Formatter.FormatTime(dragon.upgradeTime,false);
                }
                else
                {

                    var currentPreset = dragon.soulStoreCount;
                    var maxPreset = dragon.maxSoulStoreCount;
                    // Enough once the stored count reaches the maximum, for example 50/50 but not
                    // 40/50.
                    var enoughPreset = currentPreset >= maxPreset; ;


                    // Builds "requirement current/max" with current wrapped in one of two colour
                    // tags chosen by enoughPreset and closed by "[-]".
                    lblSoulCount.text = I18n.T("tip.dragon.evolve.requirements") + " " + (enoughPreset ? "[9FDCB9]" : "[9D1E00]") + currentPreset + "[-]/" + maxPreset;
                    int step = dragon.stage_step;

                    // Each step fills a fifth of the bar, for example step 3 gives 0.6; step 5
                    // never reaches here because the branch above fills it to 1.
                    soulSlider.value = step*0.2f;

                    // The add-soul button appears only while the requirement is unmet, and the
                    // step button is enabled only when it is met.
                    btnAddSoul.gameObject.SetActive(!enoughPreset);

                    btnEvolve.gameObject.SetActive(false);
                    btnStep.gameObject.SetActive(true);

                    lblStep.text = I18n.T("common.stepup");

                    if (enoughPreset) Utils.enabledButton(btnStep);
                    else Utils.disabledButton(btnStep);
                }
            }
        }
    }

    public void OnClickEvolve()
    {
        DragonProxy.Instance.SendNotification(new DragonUpgradeNotication(dragon, 0, "dragon_stage_upgrade"));
    }

    public void OnClickStep()
    {
        // The button stays disabled until a later SetData call runs updateStatus and re-enables it
        // when the requirement is met.
        Utils.disabledButton(btnStep);
        NetProxy.Instance.StepDragon(18, dragon);
    }

    public void OnClickTalent(DragonTalentItem dti)
    {
        // The slot's use button is disabled before the request so repeated taps send no duplicate
        // requests.
        Utils.disabledButton(dti.btnUse);
        DragonProxy.Instance.UseDragonTalent(dti.vo.talent_id, dragon.id, 0, dragon.DragonType);
    }

    public void OnClickHelp()
    {
        GKFrameManager.Instance.Show("dragon_step_help_dialog", "dragon_step_help", dragon, "bigtransformwindow");
    }

    public void OnClickAddSoul()
    {
        // The alert text key is built from the dragon type, so each type has its own soul-stone
        // help entry.
        GKAlert.Show(I18n.T("dragon." + dragon.DragonType + ".help.soulstone"), string.Empty, GKClient.ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
    }

}
