/*
 * Shows a running worker job with its description, remaining time and progress, and offers cancel
 * and speed-up actions. UpdateWorker stores the worker and window and starts a once-a-second
 * refresh. UpdateLeftTime relabels the speed-up button and updates the description, time and bar
 * while time remains. When time runs out it stops the refresh and closes the window unless
 * auto-close is off. OnCancel sends the cancel request matching the job type, asking for
 * confirmation first except for buildings. OnSpeedUp either asks the alliance for help or starts a
 * normal speed-up.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using GKClient;

public class WorkerSpeedAndCancelBar : MonoBehaviour
{
    public UIButton btnCancel;
    public UIButton btnSpeedup;
    public UILabel lblSpeedup;
    public UISlider progressBar;
    public UILabel lblDesc;
    public UILabel lblTime;

    private GKClient.Worker worker;
    private GKWindow window;
    /// <summary>
    /// When true, the end of the job hides the owning window through GKFrameManager.
    /// </summary>
    private bool isAutoClose = true;

    public void UpdateWorker(GKClient.Worker worker, GKWindow window, bool isAutoClose = true)
    {
        this.worker = worker;
        this.window = window;
        this.isAutoClose = isAutoClose;

        UpdateLeftTime();

        // Cancels any earlier refresh, so calling UpdateWorker again leaves only one timer
        // running.
        if (IsInvoking("UpdateLeftTime"))
        {
            CancelInvoke("UpdateLeftTime");
        }
        InvokeRepeating("UpdateLeftTime", 0f, 1f);
    }


    private void UpdateLeftTime()
    {
        // Research and hospital jobs that have not yet asked the alliance show the help label.
        // OnSpeedUp tests the same condition, so the label matches what the button will do.
        if (!AllianceHelpProxy.Instance.HaveSendHelp(worker) && (worker.type == WorkerType.RESEARCH || worker.type == WorkerType.HOSPITAL))
        {
            lblSpeedup.text = I18n.T("common.alliancehelp");
        }
        else
        {
            lblSpeedup.text = I18n.T("common.speedup");
        }
        if (worker.Lefttime > 0)
        {
            UpdateDesc();
            lblTime.text = Formatter.FormatTime(worker.Lefttime);
            // The int cast truncates, so a percent of 1.0 shows an empty bar while 0.6 shows 0.6.
            if ((int)worker.percent == 1)
            {
                progressBar.value = 0;
            }
            else
            {
                progressBar.value = (float)worker.percent;
            }
        }
        else
        {
            CancelInvoke("UpdateLeftTime");

            // A finished dragon stage bar hides itself, whether or not the window is also closed.
            if (worker.type == WorkerType.DRAGON_STAGE)
            {
                this.gameObject.SetActive(false);
            }

            if (isAutoClose)
            {
                GKFrameManager.Instance.Hide(this.window.id);
            }
        }
    }

    /// <summary>
    /// Clears the description first, so job types without a case show nothing.
    /// </summary>
    private void UpdateDesc()
    {
        lblDesc.text = string.Empty;
        string name = string.Empty;
        int troopCount = 0;

        switch (this.worker.type)
        {
            case WorkerType.BUILDING:
                // If the building is no longer found, the description stays empty. Otherwise it
                // shows the building name, the level prefix and the target level.
                GKClient.BuildingVO bvo = CityProxy.Instance.City.FindBuildingById(worker.buildingWorker.b_id);
                if (bvo != null)
                {
                    string type = CityProxy.Instance.City.FindBuildingById(worker.buildingWorker.b_id).type_name;
                    name = I18n.T(string.Format("building.{0}.name", type));
                    int toLevel = worker.buildingWorker.to_level;
                    lblDesc.text = name + " " + I18n.T("common.lv") + toLevel;
                }
                break;
            case WorkerType.BARRACKS:
            case WorkerType.RANGE:
            case WorkerType.STABLES:
            case WorkerType.CHAIOT:
            case WorkerType.TRAP:
                name = TroopProxy.Instance.GetTroopVOById(this.worker.troopWorker.t_type).name;
                troopCount = this.worker.troopWorker.t_count;
                lblDesc.text = name + " x" + troopCount;
                break;
            case WorkerType.RESEARCH:
                lblDesc.text = string.Empty;
                break;
            case WorkerType.EQUIPMENT:
                lblDesc.text = string.Empty;
                break;
            case WorkerType.HOSPITAL:
                // Sums the counts of every healing troop type. Entries of 100 and 50 give 150, and
                // a missing list gives 0.
                if (worker.healTroops != null && worker.healTroops.troop_list != null)
                {
                    foreach (var item in worker.healTroops.troop_list)
                    {
                        troopCount += item.Value;
                    }
                }
                lblDesc.text = I18n.T("common.hospital.healing_troops_number", new System.Collections.Generic.Dictionary<string, object> { { "num", troopCount } });
                break;
            case WorkerType.DRAGON_STAGE:
                lblDesc.text = string.Empty;
                this.lblTime.text = I18n.T("common.evolving") + ": " + Formatter.FormatTime(worker.Lefttime);
                break;
        }
    }

    public void OnCancel()
    {
        switch (worker.type)
        {
            // Building jobs cancel without asking first. The request gets a new BuildingVO whose
            // id comes from the worker.
            case WorkerType.BUILDING:
                GKClient.BuildingVO vo = new GKClient.BuildingVO(CityProxy.Instance.City);
                vo.id = worker.buildingWorker.b_id;
                NetProxy.Instance.OnBuildingCancelJob(worker, vo);
                break;
            case WorkerType.BARRACKS:
            case WorkerType.RANGE:
            case WorkerType.STABLES:
            case WorkerType.CHAIOT:
            case WorkerType.TRAP:
                GKAlert.Show(I18n.T("alert.notice.cancel_train"), I18n.T("common.notice"), GKClient.ALERT_LEVEL.NOTICE,
                    6, I18n.T("common.yes"), () =>
                    {
                        NetProxy.Instance.OnTrainCancel(worker.id);
                    }
                , null, I18n.T("common.no"));
                break;
            case WorkerType.RESEARCH:
                GKAlert.Show(I18n.T("alert.notice.cancel_research"), I18n.T("common.notice"), GKClient.ALERT_LEVEL.NOTICE,
                    6, I18n.T("common.yes"), () =>
                    {
                        NetProxy.Instance.OnCancelResearch(worker.id);
                    }
                , null, I18n.T("common.no"));
                break;
            case WorkerType.EQUIPMENT:
                GKAlert.Show(I18n.T("alert.notice.cancel_equipment"), I18n.T("common.notice"), GKClient.ALERT_LEVEL.NOTICE,
                    6, I18n.T("common.yes"), () =>
                    {
                        NetProxy.Instance.OnEquipmentCancelCraft(worker.id);
                    }
                , null, I18n.T("common.no"));
                break;
            case WorkerType.DRAGON_STAGE:
                GKAlert.Show(I18n.T("alert.notice.cancel_dragonstage"), I18n.T("common.notice"), GKClient.ALERT_LEVEL.NOTICE,
                    6, I18n.T("common.yes"),
                    () =>
                    {
                        // The dragon is looked up only after the player confirms. If no dragon is
                        // linked to this stage job, only a log line is written.
                        DragonVO vo1 = DragonProxy.Instance.getStageJobDragonVO(worker.id);
                        if (vo1 != null)
                        {
                            NetProxy.Instance.OnDragonStageCancel(worker.id, vo1.DragonType);
                        }
						else
						{
							UnityEngine.Debug.Log("Dont find dragon for stage job:"+worker.id);
						}
                    }
                , null, I18n.T("common.no"));
                break;
        }
    }

    public void OnSpeedUp()
    {
        // Removes the help job locally before asking the alliance. It passes two callbacks: one
        // finishes the removal and the other calls ShowHelpJobFinal for the same job id.
        if (!AllianceHelpProxy.Instance.HaveSendHelp(worker)
            && (worker.type == WorkerType.RESEARCH || worker.type == WorkerType.HOSPITAL))
        {
            CityProxy.Instance.RemoveHelpJob(worker.id);
            AllianceHelpProxy.Instance.SendAllianceHelp(worker.id, () =>
                {
                    CityProxy.Instance.RemoveHelpJobFinal(worker.id);
                }, () =>
                {
                    CityProxy.Instance.ShowHelpJobFinal(worker.id);
                });
        }
        else
        {
            // Other job types, and research or hospital jobs that already sent a help request, use
            // the normal speed-up.
            WorkerProxy.Instance.SpeedUp(worker);
        }
    }
}
