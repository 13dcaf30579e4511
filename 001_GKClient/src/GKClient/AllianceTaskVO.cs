/*
 * Combines a server task entry with its config entry and answers status, timing and reward
 * questions about it. The constructor and Seed apply the same update: a new task id clears both
 * reward caches, a null config keeps the previous one, and the server entry is always replaced.
 * Timing comes from the city time-quest worker found by the config's main_type, and the status
 * checks read codes 0, 1 and 2. Rewards are parsed lazily from config, and ApiRewards joins the
 * server's reward_list and alliance_reward lists.
 */
using UnityEngine;
using System;

namespace GKClient
{
    public class AllianceTaskVO:GKClientVO
    {

        public AllianceTaskVO(GKServer.ApiAllianceTaskVO task, GKServer.GDSAllianceTaskVO gds)
        {
            // Caches are cleared only when the task id changes; a new config row under the same id
            // keeps the old Rewards.
            if (id != task.mid)
            {
                id = task.mid;
                _rewards = null;
                _apiRewards = null;
            }

            // A null config leaves the previous row in place rather than clearing it.
            if (gds != null)
            {
                _allianceTaskGDS = gds;
            }
            _allianceTaskAPI = task;
        }

        public void Seed(GKServer.ApiAllianceTaskVO task, GKServer.GDSAllianceTaskVO gds)
        {
            if (id != task.mid)
            {
                id = task.mid;
                _rewards = null;
                _apiRewards = null;
            }

            if (gds != null)
            {
                _allianceTaskGDS = gds;
            }
            _allianceTaskAPI = task;
        }
        
        //id 会创建三个处于不同状态的task
        public int id
        {
            get;
            set;
        }
        //位置
        public int pos
        {
            get
            {
                return _allianceTaskAPI.pos;
            }
        }

        GKServer.GDSAllianceTaskVO _allianceTaskGDS;
        GKServer.ApiAllianceTaskVO _allianceTaskAPI;


        public GKServer.GDSAllianceTaskVO Gds
        {
            get
            {
                return _allianceTaskGDS;
            }
        }

        public GKServer.ApiAllianceTaskVO Api
        {
            get
            {
                return _allianceTaskAPI;
            }
        }

        //剩余时间
        public int leftTime()
        {
            // With no worker the remaining time is 0, while percent below reports 1.
            var w = CityProxy.Instance.GetTimeQuestWorker(_allianceTaskGDS.main_type);
            return w != null ? w.Lefttime : 0;
            
        }
        public float percent()
        {
            var w = CityProxy.Instance.GetTimeQuestWorker(_allianceTaskGDS.main_type);
            return w != null ? w.percent : 1;
        }

        //是否正在做任务，进度小于1
        public bool isTaskStarting()
        {
            var w = CityProxy.Instance.GetTimeQuestWorker(_allianceTaskGDS.main_type);
            // With status 1, exactly one of isTaskStarting and isTaskCompleted holds: a missing
            // worker or one with time left means starting, and a worker at 0 or less means
            // completed.
            return _allianceTaskAPI.status == 1 && (w == null || w.Lefttime > 0);
        }

        //任务是否正在完成，进度＝1
        public bool isTaskCompleted()
        {
            var w = CityProxy.Instance.GetTimeQuestWorker(_allianceTaskGDS.main_type);
            return _allianceTaskAPI.status == 1 && (w != null && w.Lefttime <= 0);
        }

        public bool isTaskClosing()
        {
            return _allianceTaskAPI.status == 0;
        }

        public bool isTaskOpened()
        {
            return _allianceTaskAPI.status == 1;
        }
        public bool isTaskRemoving()
        {
            return _allianceTaskAPI.status == 2;
        }

        /// <summary>
        /// is a special task that need more than one person to help
        /// </summary>
        public bool isSpecialTask()
        {
            // Special and normal are complementary: limit_help above 0 is special, and 0 or less
            // is normal.
            return _allianceTaskGDS.limit_help > 0;
        }
        public bool isNormalTask()
        {
            return _allianceTaskGDS.limit_help <= 0;
        }

        int[][] _apiRewards;
        int[][] _rewards;

        public int[][] ApiRewards
        {
            get
            {
                if (_apiRewards == null)
                {
                    // Parsed from the server entry held at the first read, and reset only when the
                    // task id changes.
                    ParseApiReward(out _apiRewards);
                }
                return _apiRewards;
            }
        }
        public int[][] Rewards
        {
            get
            {
                if (_rewards == null)
                {
                    _allianceTaskGDS.ParseReward(out _rewards);
                }
                return _rewards;
            }
        }

        #region private

        public void ParseApiReward(out int[][] arr)
        {
            // Both CSV strings are parsed into jagged arrays and joined with the reward_list
            // entries first: with 2 entries there and 1 in alliance_reward, the result has 3, the
            // last at index 2. Array.Copy copies the inner array references, not their contents.
            var arrcity = JsonUtil.ToObject<int[][]>(Utils.ParseCSVArray(_allianceTaskAPI.reward_list));
            var arrton = JsonUtil.ToObject<int[][]>(Utils.ParseCSVArray(_allianceTaskAPI.alliance_reward));
            int arrLength = arrcity.Length + arrton.Length;
            arr = new int[arrLength][];
            Array.Copy(arrcity, 0, arr, 0, arrcity.Length);
            Array.Copy(arrton, 0, arr, arrcity.Length, arrton.Length);
        }

        #endregion

    }
}
