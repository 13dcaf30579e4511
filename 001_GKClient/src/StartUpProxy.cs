/*
 * Turns loading progress into percent notifications. Each LoadingStep set adds an equal share of
 * 60, and ProcessDynamicStep adds shares of the remaining 40 during INIT_TROOPS_INFO.
 */
using System;
using SELSAVIO.MVC;
using UnityEngine;


public class StartUpProxy : SELSAVIO.MVC.Proxy
{
    public const string NAME = "StartUpProxy";

    float count;
    LoadingStep step;
    /// <summary>
    /// With 6 enum values, each step is worth 10.
    /// </summary>
    float stepCount = 60f / Enum.GetValues(typeof(LoadingStep)).Length;

    public StartUpProxy()
        : base(NAME, null)
    {

    }

    public LoadingStep LoadingStep
    {
        get
        {
            return step;
        }
        set
        {
            step = value;
            ProcessStep();
        }
    }

    /// <summary>
    /// -1 marks the value as not yet computed. With gds_download_count 3, each dynamic step adds 40
    /// / 5 = 8. It is computed only once, so a later change to the count is ignored.
    /// </summary>
    private float _stage_2_per_percent = -1;
    public float stage_2_per_percent
    {
        get
        {
            if (_stage_2_per_percent == -1)
            {
                _stage_2_per_percent = (40f)/ (VersionSystem.Instance.gds_download_count + 2);
            }
            return _stage_2_per_percent;
        }
    }

    private void ProcessStep()
    {
        // Every set advances count, even when the same step is set twice. count stays a float and
        // is rounded only for the notification.
        SendNotification(new LoadingNotication(Convert.ToInt32(count += stepCount)));
        if (step == LoadingStep.LOADING_OK)
        {
            SendNotification(new LoadingNotication());
        }
    }

    public void ProcessDynamicStep()
    {
        if (step == LoadingStep.INIT_TROOPS_INFO)
        {
            SendNotification(new LoadingNotication(Convert.ToInt32(count += stage_2_per_percent)));
        }
    }

    public static StartUpProxy Instance
    {
        get
        {
            return Facade.Instance.RetrieveProxy(NAME) as StartUpProxy;
        }
    }
}
