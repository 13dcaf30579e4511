/*
 * A broad reply record holding the player's config, resources, buffs, dragon, city, buildings,
 * jobs, alliance, troop and item counts, tasks, equipment, map objects and notices, plus nested
 * types for march and ban notices.
 */
using System.Collections.Generic;

namespace GKServer
{
    public class ServerResponseVO : GKServerVO
    {
        public ApiPlayerConfig player_config;
        public ApiResourceVO player_resource;
        public ApiBuffVO player_buff;
        public DragonInfoApi player_dragon;
        public ReceiveInitCityVO city;
        public ApiCityState city_states;
        public ApiBuildingVO building;
        /// <summary>
        /// list holds several buildings where building holds one.
        /// </summary>
        public List<ApiBuildingVO> list;
        public ApiJobVO job;
        public ApiJobVO alliance_job;
        public AllianceInfoVO alliance;
        public ApiAllianceResearchVO alliance_research;
        /// <summary>
        /// troops, traps, hold_troops, techs, inventory, item and drop all map string ids to int
        /// values, as the troop maps are keyed by troop type id.
        /// </summary>
        public Dictionary<string, int> troops;
        public Dictionary<string, int> traps;
        public Dictionary<string, int> hold_troops;
        public Dictionary<string, int> techs;
        public Dictionary<string, int> inventory;
        public Dictionary<string, int> item;
        public Dictionary<string, int> drop;
        public List<ApiTaskVO> mission_list;
        public int mission_finish_id;
        public List<PlayerEqupment> equip_list;
        /// <summary>
        /// equip_on_list maps to long values, unlike the int maps above.
        /// </summary>
        public Dictionary<string, long> equip_on_list;
        public List<ApiSceneObj> scene_objs;
        public List<ApiMapViewPoint> view_delta;
        /// <summary>
        /// MarchNotify, nested below, holds only the marching player's name.
        /// </summary>
        public ApiWatchTowerNotify watchtower_notify_attack;
        public MarchNotify being_marched_notify;
        public List<string> ui_notify_all;
        public string ui_notify_one;
        public ApiUpdateMessage update_message;
        public SELSAVIO.Net.ServerPacket.Notice notice;
        public ForbidInfo forbid_info;
        public ApiMerchantInCityVO merchant_status_in_city;
        public ApiThroneDetailsVO throne_detail;
        public List<ApiThroneTowerVO> guard_towers;
        public ApiServerKingFlag kingdom_flag;
        public EvaGiftServerVO server_gift;
        public string min_ver;
        public int sfte_vip_active;
        public int sfte_level_3_speedup_active;

        public class MarchNotify
        {
            public string player_name;
        }

        /// <summary>
        /// Three ints as the server names them: type, ornot and endtime.
        /// </summary>
        public class ForbidInfo
        {
            public int type;
            public int ornot;
            public int endtime;
        }
    }
}
