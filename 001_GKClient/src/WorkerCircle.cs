/*
 * Shows a worker's remaining time and a progress ring, refreshed once a second. It hides itself
 * when there is no worker or no time left.
 */
using UnityEngine;
using SELSAVIO;
using GKClient;

public class WorkerCircle : MonoBehaviour
{
    public UILabel lblTime;
    public UISprite circle;
    public bool isRevert;

    private GKClient.Worker worker;

    public void SetWorker(GKClient.Worker worker)
    {
        this.worker = worker;

        UpdateTime();

        // Cancelling first keeps repeated SetWorker calls from stacking timers.
        if (IsInvoking("UpdateTime"))
        {
            CancelInvoke("UpdateTime");
        }
        InvokeRepeating("UpdateTime", 0f, 1f);
    }

    private void UpdateTime()
    {
        if (worker != null && worker.Lefttime > 0)
        {
            if (isRevert)
            {
                // Reverse fill: a percent of 0.25 draws 0.75 of the ring.
                circle.fillAmount = 1 - worker.percent;
            }
            else
            {
                circle.fillAmount = (float)worker.percent;
            }
            lblTime.text = Formatter.FormatTime(worker.Lefttime);
        }
        else
        {
            CancelInvoke("UpdateTime");
            gameObject.SetActive(false);
        }
    }
}
