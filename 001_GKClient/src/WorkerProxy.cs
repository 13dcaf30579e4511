/*
 * Gives worker helpers: opening the speed-up item window for a worker, and picking the id that
 * identifies a worker's job.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using GKClient;

public class WorkerProxy : Proxy
{

    public const string NAME = "WorkerProxy";

    public WorkerProxy() : base(NAME, null)
    {

    }

    public override void OnRegister()
    {


    }
    public override void OnRemove()
    {

    }

    public static WorkerProxy Instance
    {
        get
        {
            return Facade.Instance.RetrieveProxy(NAME) as WorkerProxy;
        }
    }


    public void SpeedUp(Worker worker)
    {

        QuickWindow.instance.Show("speedup_item_content",ItemProxy.Instance.getSpeedupItem(worker));
    }

    public long getWorkerID(Worker worker)
    {
        // A rally attack slave march is identified by its rally job id, not its own id.
        if(worker.sub_type == (int)MarchSubType.RALLY_ATTACK_SLAVE)
        {
            return worker.marchWorker.rally_job_id;
        }

        return worker.id;
    }
}
