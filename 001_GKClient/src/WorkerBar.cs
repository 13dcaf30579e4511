/*
 * Displays one worker's progress as a slider with an icon, a status text and a button caption.
 * Create binds the worker, computes a starting fraction by kind, picks the background and icon,
 * and sets isInit, which gates Update. Each frame Update picks a slider routine that derives a
 * fraction from server time, adds local time while server time stands still, and refreshes the
 * texts. When the slider reaches 1, FinishHandler fires. Clicks are forwarded to ancestors by
 * SendMessageUpwards.
 */
using UnityEngine;
using System;

public class WorkerBar : MonoBehaviour {

    /// <summary>
    /// Raised by Update with the bound worker when the slider reaches 1. isInit is cleared first,
    /// so it fires once per Create.
    /// </summary>
    public event Action<GKClient.Worker> FinishHandler;

    public const int HIDE_BAR_NUMBER = 30;

	public UISprite icoType;
	public UISlider slider;
	public UILabel lblProgress;
    public UISprite sliderbg;
	public UILabel lblBtn;

	public GKClient.Worker worker = null;
    public UIButton btn = null;
	
	private bool isInit = false;
    /// <summary>
    /// Last fraction derived from server time alone. Each routine compares its new value with it to
    /// detect frames where server time has not advanced.
    /// </summary>
    private float percent = 0f;
    /// <summary>
    /// Seconds of local frame time since the server-derived fraction last changed; reset to 0
    /// whenever it changes.
    /// </summary>
    private float passedTime = 0;

    public void Awake() {
        icoType.spriteName = "ico_marching";
    }

	public void OnClick(){
		// SendMessageUpwards calls OnWorkerBarClick on this object and its ancestors, passing the
		// worker; OnButtonClick sends the bar itself.
		this.SendMessageUpwards("OnWorkerBarClick", worker);
	}

    public void OnButtonClick()
    {
        this.SendMessageUpwards("OnWorkerBarButtonClick", this);
    }

    bool IsGatheringWorker
    {
        get
        {
            return worker.sub_type == (int)MarchSubType.GATHER;
        }
    }

    public bool IsAllianceBuildingWorker
    {
        get
        {
            // The id stays -1 when there is no marchWorker. The result needs both sub type
            // REINFORCE_RESIDE and a DEFENSE_BUILDING target.
            int buildingID = -1;
            if (worker.marchWorker != null)
            {
                buildingID = worker.marchWorker.target_objtype;
            }

            return worker.sub_type == (int)MarchSubType.REINFORCE_RESIDE && buildingID == (int)RssType.DEFENSE_BUILDING;
        }
    }

	public void Create(GKClient.Worker worker) {
        this.worker = worker;

        if (IsGatheringWorker)
        {
            // The gathering fraction is resources collected over the node total. For example,
            // res_amount 1000 over duration 100 gives 10 per second; with res_amount_got 200, 30 s
            // elapsed and res_total 2000, percent is (200 + 300) / 2000 = 0.25.
            float playerGatheringSpeed = (worker.marchWorker.res_amount * 1.0f) / worker.duration;
            percent = (worker.marchWorker.res_amount_got + (Settings.ServerTime - worker.start_time) * playerGatheringSpeed) / worker.marchWorker.res_total;

            sliderbg.spriteName = "lvtiao";
        }
        else if (IsAllianceBuildingWorker)
        {
            // The building fraction adds progress at building_job_to_value per job second to
            // building_value, divided by the type's BUILDING_VALUE from the alliance building
            // table. For example, 600 over 300 s is 2 per second; value 100, 50 s in and
            // BUILDING_VALUE 1000 give 0.2. A job of zero or negative length counts as done.
            int duration = worker.marchWorker.building_job_end_time - worker.marchWorker.building_job_start_time;
            if (duration > 0)
            {
                float playerSpeed = (worker.marchWorker.building_job_to_value * 1.0f) / duration;
                int value = GDSManager.Instance.allianceBuildingGDS.Find(t => t.ID == worker.marchWorker.building_typeid).BUILDING_VALUE;
                percent = (worker.marchWorker.building_value + (Settings.ServerTime - worker.marchWorker.building_job_start_time) * playerSpeed) / value;
            }
            else
            {
                percent = 1.0f;
            }

            sliderbg.spriteName = "lvtiao";
        }
        else
        {
            // Plain timed fraction: for example, 45 s into 180 s gives 0.25. The 1f factor keeps
            // the division in floating point.
            percent = (Settings.ServerTime - worker.start_time) * 1f / worker.duration;

            sliderbg.spriteName = "lantiao";
        }

		slider.value = percent;
		// percent keeps this value so the first Update can tell whether server time has moved.
		isInit = true;

		ChangeIco();
	}

	/// <summary>
	/// Chooses the icon from marchWorker.march_type. Types not listed, such as RALLY_ATTACK_MASTER,
	/// leave the current icon, and so does a missing marchWorker.
	/// </summary>
	private void ChangeIco() {
		if(worker.marchWorker != null) {
		    switch((MarchSubType)worker.marchWorker.march_type) {
			    case MarchSubType.GATHER :
				    icoType.spriteName = "ico_march_gathering";
				    break;
			    case MarchSubType.RALLY_RESIDE :
				    icoType.spriteName = "ico_march_rallyside";
				    break;
			    case MarchSubType.REINFORCE_RESIDE :
				    icoType.spriteName = "ico_march_reinforce";
				    break;
			    case MarchSubType.RESIDE :
				    icoType.spriteName = "ico_march_reside";
				    break;
			    case MarchSubType.ATTACK :
			    case MarchSubType.BACK:
			    case MarchSubType.REINFORCE:
			    case MarchSubType.RESOURCEHELP:
			    case MarchSubType.SPY:
			    case MarchSubType.RALLY_JOIN:
			    case MarchSubType.RALLY_ATTACK_SLAVE:
			    case MarchSubType.RALLY_ATTACK_DONE:
			    case MarchSubType.BUILD_FOG_TOWER:
				    icoType.spriteName = "ico_marching";
				    break;
                case MarchSubType.RALLY_STARTUP:
                    icoType.spriteName = "ico_march_rallyside";
                    break;
		    }
		}
	}
	
	public void Update() {
        if (!isInit)
        {
            return;
        }

        // Rally reside and rally slave marches follow the rally timer, gatherers follow the
        // resource rate, and alliance building reinforcements follow the job window. Everything
        // else, including non-march workers, uses start_time and duration.
        if (worker.type == WorkerType.MARCH)
        {
            switch ((MarchSubType)worker.sub_type)
            {
                case MarchSubType.RALLY_RESIDE:
                case MarchSubType.RALLY_ATTACK_SLAVE:
                    UpdateSlider(worker.marchWorker.rally_start_time, worker.marchWorker.rally_duration, true);
                    break;
                case MarchSubType.GATHER:
                    UpdateGatherSlider();
                    break;
                default:
                    if (IsAllianceBuildingWorker)
                    {
                        UpdateAllianceBuildingSlider();
                    }
                    else
                    {
                        UpdateSlider(worker.start_time, worker.duration);
                    }
                    break;
            }
        }
        else
        {
            UpdateSlider(worker.start_time, worker.duration);
        }

        if (slider.value >= 1.0f)
        {
            isInit = false;
            if (null != FinishHandler)
            {
                FinishHandler(worker);
            }
        }
	}

    void UpdateSlider(int start_time, int duration, bool isRally = false)
    {
        // Between server ticks this fraction repeats, so frame time accumulates in passedTime and
        // adds passedTime / duration. For example, duration 100 and 40 s elapsed give 0.4, and
        // three 0.1 s frames without a tick give 0.403. When server time reaches 41, the value
        // 0.41 is stored in percent and passedTime resets.
        float nextPercent = (Settings.ServerTime - start_time) * 1f / duration;
        if (Mathf.Abs(percent - nextPercent) < 0.000001f)
        {
            passedTime += Time.deltaTime;
            nextPercent = (duration * nextPercent + passedTime) / duration;
        }
        else
        {
            percent = nextPercent;
            passedTime = 0;
        }

        slider.value = nextPercent;

        if (isRally)
        {
            UpdateViewState(worker.RallyLefttime);
        }
        else
        {
            UpdateViewState(worker.Lefttime);
        }
    }

    void UpdateGatherSlider()
    {
        // Same scheme as UpdateSlider, but local time is converted through the gathering rate.
        // With 10 per second and res_total 2000, 0.5 s of passedTime adds 0.0025.
        float playerGatheringSpeed = (worker.marchWorker.res_amount * 1.0f) / worker.duration;
        float nextPercent = (worker.marchWorker.res_amount_got + (Settings.ServerTime - worker.start_time) * playerGatheringSpeed) / worker.marchWorker.res_total;

        if (Mathf.Abs(percent - nextPercent) < 0.000001f)
        {
            passedTime += Time.deltaTime;
            nextPercent = (worker.marchWorker.res_total * nextPercent + passedTime * playerGatheringSpeed) / worker.marchWorker.res_total;
        }
        else
        {
            percent = nextPercent;
            passedTime = 0;
        }

        slider.value = nextPercent;

        UpdateViewState(worker.Lefttime);
    }

    void UpdateAllianceBuildingSlider()
    {

        // With a positive building_job_to_value, the numerator is building_value plus progress and
        // the denominator is the table's BUILDING_VALUE. Otherwise the rate uses the magnitude,
        // the denominator is the current building_value and the numerator only the elapsed
        // progress. For example, value 500 and to_value -500 over 250 s give 2 per second, and 100
        // s in gives 200 / 500 = 0.4.
        int duration = worker.marchWorker.building_job_end_time - worker.marchWorker.building_job_start_time;
        float nextPercent = 0;
        if (duration > 0)
        {
            float playerSpeed = 0;

            if (worker.marchWorker.building_job_to_value > 0)
            {
                playerSpeed = (worker.marchWorker.building_job_to_value * 1.0f) / duration;
            }
            else
            {
                playerSpeed = (-worker.marchWorker.building_job_to_value * 1.0f) / duration;
            }

            int value = 0;

            if (worker.marchWorker.building_job_to_value > 0)
            {
                value = GDSManager.Instance.allianceBuildingGDS.Find(t => t.ID == worker.marchWorker.building_typeid).BUILDING_VALUE;
            }
            else
            {
                value = worker.marchWorker.building_value;
            }

            if (worker.marchWorker.building_job_to_value > 0)
            {
                nextPercent = (worker.marchWorker.building_value + (Settings.ServerTime - worker.marchWorker.building_job_start_time) * playerSpeed) / value;
            }
            else
            {
                nextPercent = ((Settings.ServerTime - worker.marchWorker.building_job_start_time) * playerSpeed) / value;
            }

            if (Mathf.Abs(percent - nextPercent) < 0.000001f)
            {
                passedTime += Time.deltaTime;
                nextPercent = (value * nextPercent + passedTime * playerSpeed) / value;
            }
            else
            {
                percent = nextPercent;
                passedTime = 0;
            }
        }
        else
        {
            nextPercent = 1.0f;
        }

        slider.value = nextPercent;

        // Remaining time comes from the job's end time rather than from the worker's own timer.
        UpdateViewState(worker.marchWorker.building_job_end_time - Settings.ServerTime);
    }
	
	/// <summary>
	/// Only march workers update the texts; other types leave them unchanged.
	/// </summary>
	private void UpdateViewState(int leftTime) {
		switch(worker.type) {
			case WorkerType.MARCH :
				ProcessMarchWorker(leftTime);
				break;
		}
	}
	
	private void ProcessMarchWorker(int leftTime) {
		// Sets the button caption and status text per sub type. Most sub types show end
		// coordinates or a countdown, while RESIDE and non-building REINFORCE_RESIDE show
		// coordinates only.
		switch((MarchSubType)worker.sub_type) {
			case MarchSubType.ATTACK:
			case MarchSubType.REINFORCE:
			case MarchSubType.RESOURCEHELP:
			case MarchSubType.SPY:
			case MarchSubType.RALLY_JOIN:
			case MarchSubType.RALLY_ATTACK_MASTER:
			case MarchSubType.RALLY_ATTACK_DONE:
			case MarchSubType.BUILD_FOG_TOWER:
				lblBtn.text = SELSAVIO.I18N.I18n.T("common.speedup");
				lblProgress.text = string.Format("To x:{0} y:{1}\n{2}", worker.marchWorker.end_x, worker.marchWorker.end_y, Formatter.FormatTime(leftTime));
				break;
			case MarchSubType.BACK:
				lblBtn.text = SELSAVIO.I18N.I18n.T("common.speedup");
				lblProgress.text = string.Format(SELSAVIO.I18N.I18n.T("common.returning") + "\n{0}", Formatter.FormatTime(leftTime));
				break;
			case MarchSubType.GATHER:
				lblBtn.text = SELSAVIO.I18N.I18n.T("common.return");
				lblProgress.text = string.Format(SELSAVIO.I18N.I18n.T("common.gathering") + "\n{0}", Formatter.FormatTime(leftTime));
				break;
			case MarchSubType.RESIDE:
				lblBtn.text = SELSAVIO.I18N.I18n.T("common.return");

                if (worker.marchWorker != null)
                {
				    lblProgress.text = string.Format(SELSAVIO.I18N.I18n.T("common.camping") + "\nx:{0} y:{1}", worker.marchWorker.end_x, worker.marchWorker.end_y);
                }
				break;
			case MarchSubType.REINFORCE_RESIDE:
				lblBtn.text = SELSAVIO.I18N.I18n.T("common.return");

                if (worker.marchWorker != null)
                {
                    // Order matters. A negative building_job_to_value means destroying regardless
                    // of time. Otherwise a finished job means troops residing, a set
                    // building_create_done_time means repair, and anything else is construction.
                    // These icons replace ChangeIco's choice on every update.
                    if (IsAllianceBuildingWorker)
                    {
                        if (worker.marchWorker.building_job_to_value < 0)
                        {
                            icoType.spriteName = "ico_worker_destroy";
                            lblProgress.text = string.Format(SELSAVIO.I18N.I18n.T("common.status.destroying") + "\n{0}", Formatter.FormatTime(leftTime));
                        }
                        else if (leftTime <= 0)
                        {
                            icoType.spriteName = "ico_worker_reside";
                            lblProgress.text = string.Format(SELSAVIO.I18N.I18n.T("common.status.troopreside") + "\nx:{0} y:{1}", worker.marchWorker.end_x, worker.marchWorker.end_y);
                        }
                        else if (worker.marchWorker.building_create_done_time > 0)
                        {
                            icoType.spriteName = "ico_worker_repair";
                            lblProgress.text = string.Format(SELSAVIO.I18N.I18n.T("common.status.repairing") + "\n{0}", Formatter.FormatTime(leftTime));
                        }
                        else
                        {
                            icoType.spriteName = "ico_worker_building";
                            lblProgress.text = string.Format(SELSAVIO.I18N.I18n.T("common.status.building") + "\n{0}", Formatter.FormatTime(leftTime));
                        }
                    }
                    else
                    {
                        lblProgress.text = string.Format(SELSAVIO.I18N.I18n.T("common.reinforcing") + "\nx:{0} y:{1}", worker.marchWorker.end_x, worker.marchWorker.end_y);
                    }
                }

				break;
            case MarchSubType.RALLY_STARTUP:
            case MarchSubType.RALLY_RESIDE:
				lblBtn.text = SELSAVIO.I18N.I18n.T("common.view");
				lblProgress.text = string.Format(SELSAVIO.I18N.I18n.T("common.rallying") + "\n{0}", Formatter.FormatTime(leftTime));
                break;
            case MarchSubType.RALLY_ATTACK_SLAVE:
				lblBtn.text = SELSAVIO.I18N.I18n.T("common.speedup");
				lblProgress.text = string.Format("To x:{0} y:{1}\n{2}", worker.marchWorker.end_x, worker.marchWorker.end_y, Formatter.FormatTime(leftTime));
				break;
		}
	}

    private int GetTotalTroop()
    {
        // Sums the Value of each troops entry; the total is 0 when marchWorker or troops is null.
        int total = 0;
        if (null != worker.marchWorker && null != worker.marchWorker.troops)
        {
            foreach (var vo in worker.marchWorker.troops)
    		{
                total += vo.Value;
            }
        }
        return total;
    }
}
