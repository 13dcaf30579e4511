/*
 * Pairs a server task record with task table rows, looked up in TaskProxy by mission_id for both
 * the task and its prize. Seed can be called again with a newer record. It repeats a lookup only
 * when the id or prize id has changed, and it always keeps the latest record. Completion checks
 * are passed to TaskProxy with this object.
 */
using SELSAVIO;
using GKServer;

namespace GKClient
{
    public class TaskVO : GKClientVO
    {
        public TaskVO(ApiTaskVO task)
        {
            Seed(task);
        }

        public void Seed(ApiTaskVO task)
        {
            // On the first call id is still 0, so a task whose id is 0 skips the lookup and leaves
            // TaskGDS null. The same applies to a prize_id of 0.
            if (this.id != task.id)
            {
                this.id = task.id;
                _taskGDS = TaskProxy.Instance.taskGDS.Find(t => t.mission_id == this.id);
                // Reset only when the id changes, because the name depends on the task row.
                _missionName = null;
            }
            if (this.prizeId != task.prize_id)
            {
                this.prizeId = task.prize_id;
                _prizeTaskGDS = TaskProxy.Instance.taskGDS.Find(t => t.mission_id == this.prizeId);
            }
            _apiTask = task;
        }

        public int id { get; set; }
        public int prizeId { get; set; }

        private string _missionName;
        public string MissionName
        {
            get
            {
                if (_missionName == null)
                {
                    _missionName = SELSAVIO.I18N.I18n.T(_taskGDS.mission_name);
                }
                return _missionName;
            }
        }

        private TaskGDS _taskGDS;
        public TaskGDS TaskGDS { get { return _taskGDS; } }

        private ApiTaskVO _apiTask;
        public ApiTaskVO ApiTaskVO { get { return _apiTask; } }

        private TaskGDS _prizeTaskGDS;
        public TaskGDS PrizeTaskGDS { get { return _prizeTaskGDS; } }

        #region 功能性接口

        /// <summary>
        ///  当前任务是否可领奖
        /// </summary>
        public bool isTaskCompleted()
        {
            return TaskProxy.Instance.isTaskCompleted(this);
        }

        public int getCompletedTaskId()
        {
            return TaskProxy.Instance.getCompletedTaskId(this);
        }

        #endregion
    }
}
