/*
 * Holds one march line on the world map: the march's local start, corner and end coordinates,
 * timing, troops and the attacker and target identities, copied from a server scene object by
 * Seed. Seed also keeps the kingdom offset that the world-coordinate getters add to the local
 * values. Other properties classify the march against the current player, treating a returning
 * march by its previous type. They also give the remaining time, duration and progress compared
 * with Settings.ServerTime.
 */
using System.Collections.Generic;
using GKServer;
using System;
using UnityEngine;

namespace GKClient
{
	public class MarchLineVO:GKClientVO
	{
		public int kid;
		public int obj_type;  //只有MARCH
		public long obj_id;   //多个投降,queue.id
		public long job_id;   //多个投降,worker.id
		public int player_id;
		public string player_name;
		public int start_time;
		public int end_time;
		public int startX;
        public int startY;
        private int _cornerX;
		private int _cornerY;
        public int endX;
        public int endY;
        public Dictionary<string,int> troops;  
		public int last_march_type; //上次行军类型
		public int march_type; //当前行军类型
		public int target_objtype;
		public int target_objtypeid;
		public long target_objid;
		public int target_player_id;
		public string target_player_name;
		public long target_alliance_id;
		public string target_alliance_name;
		public string target_alliance_tag;
		public string target_alliance_icon;
		public float speed_x;
		public float speed_y;
		public int speed_t;
		public long alliance_id;
		public string alliance_name;
		public string alliance_tag;
		public string alliance_icon;
		public int avatar;
		/// <summary>
		/// -1 means the dragon was not given. The getters then look it up from the player's own
		/// march workers.
		/// </summary>
		private int _dragon_type = -1;  //这个不是attackerGenerals下的type， 加载龙类型
		private int _dragon_level;
		private MapCoord offsetCoord;

		public MarchLineVO ()
		{

		}

		public int dragon_type
		{
			get
			{
				// With no value from the scene object, this searches the city's MARCH workers for
				// one whose id equals job_id. It returns -1 if none is found.
				if(_dragon_type == -1)
				{
					List<Worker> marchWorkers = CityProxy.Instance.GetWorkers (WorkerType.MARCH);
					Worker worker = marchWorkers.Find(delegate(Worker w){
						return w.marchWorker != null && WorkerProxy.Instance.getWorkerID (w) == job_id;});

					if(worker != null)
					{
						return worker.marchWorker.dragon_type;
					}
				}
				else
				{
					return _dragon_type;
				}

				return -1;//dragontype最小是0
			}
		}

		public int dragon_level
		{
			get
			{
				// Checks _dragon_type, not _dragon_level, so the level comes from the worker
				// exactly when the type does. It is 0 if no worker matches.
				if(_dragon_type == -1)
				{
					List<Worker> marchWorkers = CityProxy.Instance.GetWorkers (WorkerType.MARCH);
					Worker worker = marchWorkers.Find(delegate(Worker w){
						return w.marchWorker != null && WorkerProxy.Instance.getWorkerID (w) == job_id;});

					if(worker != null)
					{
						return worker.marchWorker.dragon_level;
					}
				}
				else
				{
					return _dragon_level;
				}

				return 0;
			}
		}

		#region 行军路径可见负值线
		public int cornerX
		{
			get
			{
				return _cornerX;
			}
			set
			{
				_cornerX = value;
			}
		}
		
		public int cornerY
		{
			get
			{
				return _cornerY;
			}
			set
			{
				_cornerY = value;
			}
		}
		#endregion

		public void Seed(ApiSceneObj scene_obj, int kid)
		{
			this.kid = kid;

			// The offset must be set before any world-coordinate getter is read. Until Seed runs
			// it holds the default MapCoord.
			this.offsetCoord = ServerProxy.Instance.GetOffsetCoordByKid (kid);
			this.obj_id = scene_obj.obj_id;
			this.obj_type = scene_obj.obj_type;
			this.job_id = scene_obj.job_id;
			this.player_id = scene_obj.player_id;
			this.player_name = scene_obj.player_name;
			this.start_time = scene_obj.start_time;
			this.end_time = scene_obj.end_time;
            this.startX = scene_obj.start_x;
            this.startY = scene_obj.start_y;
			this.cornerX = scene_obj.corner_x;
			this.cornerY = scene_obj.corner_y;
            this.endX = scene_obj.end_x;
            this.endY = scene_obj.end_y;
            this.last_march_type = scene_obj.last_march_type;
            this.march_type = scene_obj.march_type;
			this.target_objid = scene_obj.target_objid;
			this.target_objtype = scene_obj.target_objtype;
			this.target_objtypeid = scene_obj.target_objtypeid;
			this.target_player_id = scene_obj.target_player_id;
			this.target_player_name = scene_obj.target_player_name ;
			this.target_alliance_id = scene_obj.target_alliance_id ;
			this.target_alliance_name = scene_obj.target_alliance_name;
			this.target_alliance_tag = scene_obj.target_alliance_tag;
            this.target_alliance_icon = scene_obj.target_alliance_icon;
            this.troops = scene_obj.troops;
			this.speed_x = scene_obj.speed_x;
			this.speed_y = scene_obj.speed_y;
			this.speed_t = scene_obj.speed_t;
			this.alliance_id = scene_obj.alliance_id; 
			this.alliance_name = scene_obj.alliance_name;
			this.alliance_tag = scene_obj.alliance_tag;
			this.alliance_icon = scene_obj.alliance_icon;
			this.avatar = scene_obj.player_avatar;
			this._dragon_type = scene_obj.dragon_type;
			this._dragon_level = scene_obj.dragon_level;
		}

		public int startWorldX
		{
            get
            {
                return startX + offsetCoord.x;
            }
		}

        public int startWorldY
        {
            get
            {
				return startY + offsetCoord.y;
            }
        }

		/// <summary>
		/// 包括负值
		/// </summary>
		public int cornerWorldX
		{
			get
			{
				return cornerX + offsetCoord.x;
			}
		}

		public int cornerWorldY
		{
			get
			{
				return cornerY + offsetCoord.y;
			}
		}

		public int endWorldX
		{
            get
            {
				return endX + offsetCoord.x;
            }
		}

        public int endWorldY
        {
            get
            {
				return endY + offsetCoord.y;
            }
        }

		public float speedWorldX
		{
			get
			{
				// The kingdom offset is added to the speed values as well.
				return speed_x + offsetCoord.x;
			}
		}
		
		public float speedWorldY
		{
			get
			{
				return speed_y + offsetCoord.y;
			}
		}

		public bool self
		{
			get 
			{
				return isPlayerActive && player_id == PlayerProxy.Instance.playerId;
			}
		}

		public bool isSameAlliance
		{
			get
			{
				// An allianceID of 0 or less never counts as a match, so two players without an
				// alliance are not treated as allies.
				return isPlayerActive && PlayerProxy.Instance.allianceID >0 && PlayerProxy.Instance.allianceID == alliance_id;
			}
		}

		private bool isPlayerActive
		{
			get{ 
				// Every player-relative check below is false while the proxy or its playerVO is
				// missing.
				return PlayerProxy.Instance == null ? false : PlayerProxy.Instance.playerVO != null;
			}
		}

		public bool attackSelf //本角色攻占的
		{
			get
			{
				MarchSubType type = (MarchSubType)march_type;
				
				if(type == MarchSubType.BACK)
				{
					type = (MarchSubType)last_march_type;
				}
				// True only for someone else's attack or spy march aimed at this player. The BACK
				// case is handled inside IsAttackType and IsSpyType.
				return isPlayerActive && !self && target_player_id == PlayerProxy.Instance.playerId && (IsAttackType || IsSpyType);		
			}
		}
		public bool attackAlliance  //攻击本联盟
		{
			get
			{
				// Marches from the player's own alliance are excluded, and so are marches when the
				// player has no alliance.
				return isPlayerActive && !self && !isSameAlliance && PlayerProxy.Instance.allianceID > 0 && target_alliance_id == PlayerProxy.Instance.allianceID && (IsAttackType || IsSpyType);
			}
		}

		private bool IsSpyType
		{
			get
			{
				MarchSubType type = (MarchSubType)march_type;
				
				// A returning march keeps the type of the march it is returning from.
				if(type == MarchSubType.BACK)
				{
					type = (MarchSubType)last_march_type;
				}
				return type == MarchSubType.SPY; 
			}
		}

		private bool IsAttackType
		{
			get
			{
				MarchSubType type = (MarchSubType)march_type;
				
				if(type == MarchSubType.BACK)
				{
					type = (MarchSubType)last_march_type;
				}
				return type == MarchSubType.ATTACK || type == MarchSubType.RALLY_ATTACK_MASTER || type == MarchSubType.RALLY_ATTACK_SLAVE || type == MarchSubType.RALLY_ATTACK_DONE; 
			}
		}

		/// <summary>
		/// 剩余时间
		/// </summary>
		/// <returns>The time.</returns>
		public float RemainingTime()
		{
			// Clamped to [0, duration]. Example: start 100, end 160. At server time 130 this gives
			// 30, at 50 it gives 60, and at 200 it gives 0.
			return Math.Max (0, Math.Min (duration, end_time - Settings.ServerTime));
		}

		public int duration
		{
			get
			{
				return end_time - start_time;
			}
		}

		/// <summary>
		/// Determines whether this instance is complete.
		/// </summary>
		/// <returns><c>true</c> if this instance is complete; otherwise, <c>false</c>.</returns>
		public bool IsComplete()
		{	
			return Settings.ServerTime > end_time;
		}

		public static int MarchTime(int length, int secondBasePerTile, float Speed = 10)
		{
            // Example: 7 tiles × 30 s per tile / speed 10 gives floor(21.0) = 21 seconds.
            return Mathf.FloorToInt(length * secondBasePerTile * 1f / Speed);
        }

        public int Lefttime
        {
            get
            {
				return Math.Max (0, Math.Min (duration, end_time - Settings.ServerTime));
            }
        }

        public float Progress
        {
            get
            {
                if (IsComplete())
                {
                    return 1;
                }

                // Percentage of time passed. Example: start 100, end 200, server time 150 gives
                // 50.
                return (Settings.ServerTime - start_time) * 100f / duration;
            }
        }
	}
}
