/*
 * Carries a Worker under a caller-chosen name such as finish, cancel, pay or reach-end-time.
 * WORKER_REACH_ENDTIME is a static field, while the other three are constants.
 */
using UnityEngine;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class WorkerNotication : Notification
{
    public static string WORKER_REACH_ENDTIME = "reachendtime";
    public WorkerNotication(string notiName, Worker worker)
        : base(notiName)
    {
        this.worker = worker;
    }

    public Worker worker;

    public const string WORKER_FINISH = "finishworker";

    public const string WORKER_CANCEL = "cancelWorker";

    public const string WORKER_PAY = "worker_pay";
}
