/*
 * Builds request argument dictionaries for building, job, alliance-research, wish, rank and
 * equipment actions, and sends them to the game server through GKNet. Each reply callback writes
 * the returned data into the shared singleton proxies (PlayerProxy, CityProxy, ItemProxy,
 * AllianceResearchProxy, EquipProxy and others), then raises notifications, then calls the
 * caller's callback. Because seeding comes first, listeners and callbacks read the updated
 * proxies. Many actions that spend gold or gems first pass the amount to
 * PlayerProxy.HasEnoughGold. When that check fails, nothing is sent and, except in OnInstantJob,
 * no callback or error fires.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using SELSAVIO;
using SELSAVIO.Net;
using SELSAVIO.MVC;
using GKServer;
using GKClient;
using SELSAVIO.I18N;


/// <summary>
/// NetProxy  (a proxy sample with simple srialize and deserialize for send and receive)
/// </summary>
///
public partial class NetProxy : Proxy
{
    /// <summary>
    /// Donates to an alliance research entry of r_type toward to_level, with is_all passed through
    /// as an int flag. On success, the reply is spread across four proxies. A single
    /// "alliance_research_change" notification follows, and the caller receives
    /// contribute_rate_list. Server errors go to the parameterless error action.
    /// </summary>
    public void AllianceResearchDonate(int type,int r_type, int to_level, int is_all, Action<List<int>> callback, Action error)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("type", type);
        args.Add("r_type", r_type);
        args.Add("to_level", to_level);
        args.Add("is_all", is_all);

        GKNet.Instance.Send1<ApiAllianceResearchDonateVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_RESEARCH_DONATE, args, (receive) =>
        {
            // Records whether the rewards block already carried player_resource. If both
            // rewards.player_resource and the top-level player_resource arrive, only the rewards
            // copy is applied. This way resources are seeded once per reply.
            bool hasReward = false;

            if (receive.rewards != null)
            {
                ItemProxy.Instance.SeedPlayerItems(receive.rewards.inventory);
                PlayerProxy.Instance.SeedConfig(receive.rewards.player_config);
                PlayerProxy.Instance.SeedResource(receive.rewards.player_resource);
                hasReward = receive.rewards.player_resource != null;

                // The alliance data inside rewards is optional and is seeded only when present.
                // The inventory, config and resource fields above are passed on as they are.
                if (receive.rewards.alliance != null)
                {
                    AllianceProxy.Instance.SeedAllianceVO(receive.rewards.alliance);
                }
            }

            // This fallback covers replies with no rewards, or rewards without player_resource.
            // For example, if rewards is null but player_resource is set, the top-level value is
            // seeded here.
            if (!hasReward && receive.player_resource != null)
            {
                PlayerProxy.Instance.SeedResource(receive.player_resource);
            }
            if (receive.alliance_research != null)
            {
                AllianceResearchProxy.Instance.SeedAllianceResearch(receive.alliance_research);
            }
            if (receive.alliance_research_contribute != null)
            {
                AllianceResearchProxy.Instance.SeedContribute(receive.alliance_research_contribute);
            }
            // Sent after every seed step, even when the reply had no research or contribution
            // data, so views always refresh after a successful donate.
            SendNotification(new DefaultNotication("alliance_research_change"));

            // The list passed to the callback can be null if the server omitted it.
            if (callback != null)
            {
                callback(receive.contribute_rate_list);
            }
        }, error);
    }

    /// <summary>
    /// Sends type to the RESET_DONATE endpoint. The notification fires only when new contribution
    /// data came back. The callback fires on every successful reply, even one that changed nothing.
    /// </summary>
    public void AllianceResearchBuyCount(int type, Action callback, Action error)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("type", type);
        GKNet.Instance.Send1<ApiAllianceResearchResetDonateVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_RESEARCH_RESET_DONATE, args,
            (receive) =>
            {
                if (receive.player_resource != null)
                {
                    PlayerProxy.Instance.SeedResource(receive.player_resource);
                }
                if (receive.alliance_research_contribute != null)
                {
                    AllianceResearchProxy.Instance.SeedContribute(receive.alliance_research_contribute);
                    SendNotification(new DefaultNotication("alliance_research_change"));
                }
                if (callback != null)
                {
                    callback();
                }
            }
            , error);
    }
    /// <summary>
    /// Starts alliance research of r_type toward to_level. The returned alliance_job is stored
    /// through CityProxy.SeedWorker, the same worker store the building jobs below use.
    /// </summary>
    public void AllianceResearchResearching(int r_type, int to_level, Action callback, Action error)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("r_type", r_type);
        args.Add("to_level", to_level);
        GKNet.Instance.Send1<ApiAllianceResearchResearchingVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_RESEARCH_RESEARCHING, args,
            (receive) =>
            {
                // Job and research data are each optional. The change notification fires only when
                // research data arrives, and only after it is seeded.
                if (receive.alliance_job != null)
                {
                    CityProxy.Instance.SeedWorker(receive.alliance_job);
                }
                if (receive.alliance_research != null)
                {
                    AllianceResearchProxy.Instance.SeedAllianceResearch(receive.alliance_research);
                    SendNotification(new DefaultNotication("alliance_research_change"));
                }
                if (callback != null)
                {
                    callback();
                }
            }
            , error);
    }
    /// <summary>
    /// Sends a recommend status r_status for research r_type. Local state updates and the
    /// notification fires only when the reply includes alliance_research.
    /// </summary>
    public void AllianceResearchSetRecommend(int r_type, int r_status, Action callback, Action error)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("r_type", r_type);
        args.Add("r_status", r_status);
        GKNet.Instance.Send1<ApiAllianceResearchSetRecommendVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_RESEARCH_SET_RECOMMEND, args,
            (receive) =>
            {
                if (receive.alliance_research != null)
                {
                    AllianceResearchProxy.Instance.SeedAllianceResearch(receive.alliance_research);
                    SendNotification(new DefaultNotication("alliance_research_change"));
                }
                if (callback != null)
                {
                    callback();
                }
            }
            , error);
    }
    /// <summary>
    /// The alliance id comes from PlayerProxy at send time, not from a parameter. The ranking is
    /// delivered only through AllianceDonateRankNotication; there is no callback or error handler.
    /// </summary>
    public void RequestAllianceDonateRankList(int type)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();

        args.Add("type", type);
        args.Add("aid", PlayerProxy.Instance.allianceID);

        GKNet.Instance.Send<AllianceDonateRankServerListVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.ALLIANCE_DONATE_RANK, args, (receive) =>
        {
            SendNotification(new AllianceDonateRankNotication(receive.contribute_leaderboard));
        });
    }

    /// <summary>
    /// Starts construction using building.id, slot, type_id and level (sent as to_level) plus the
    /// worker id. The resource dictionary is normalised before the gold check, which reads its
    /// "gold" entry.
    /// </summary>
    public void OnBuildingConstruct(long workerId, BuildingVO building, Dictionary<string, long> resources = null)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("city_id", CityProxy.Instance.City.id);
        args.Add("building_id", building.id);
        args.Add("slot_id", building.slot);
        args.Add("building_type", building.type_id);
        args.Add("to_level", building.level);
        args.Add("jw_id", workerId);
        // WrapResources works by ref, so a null resources argument becomes the new dictionary
        // here. The line below therefore indexes the same instance that went into args. If this
        // call moved below the gold check, resources["gold"] would throw KeyNotFoundException
        // whenever the caller left "gold" out.
        args.Add("resource", WrapResources(ref resources));

        // Convert.ToInt32 throws OverflowException if the long gold value exceeds int.MaxValue. If
        // the check fails, nothing is sent, and this method has no callback to report it.
        if (PlayerProxy.Instance.HasEnoughGold(Convert.ToInt32(resources["gold"]), true))
        {
            GKNet.Instance.Send<ReceiveBuildingConstructVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.BUILDING_CONSTRUCT, args,
                (receive) =>
                {
                    // Worker and building are seeded before "worker_start" so listeners find the
                    // new job. Resources and config are seeded after the notification, so
                    // listeners on it still see the previous values of those two.
                    CityProxy.Instance.SeedWorker(receive.job);
                    CityProxy.Instance.SeedBuilding(receive.building);
                    SendNotification(new DefaultNotication("worker_start"));
                    PlayerProxy.Instance.SeedResource(receive.player_resource);
                    PlayerProxy.Instance.SeedConfig(receive.player_config);

                    // Inventory is optional. It goes through ChangePlayerItems, unlike the
                    // SeedPlayerItems call used for donate rewards.
                    if (receive.inventory != null)
                    {
                        ItemProxy.Instance.ChangePlayerItems(receive.inventory);
                    }
                }
            );
        }
    }

    /// <summary>
    /// Guarantees nine keys: food, wood, stone, ore, gold, item_id, item_count, item_id2 and
    /// item_count2. Missing keys are added with 0; existing values and any extra keys are left
    /// untouched. For example, {"wood": 500} becomes wood 500 and the other eight at 0. The same
    /// instance is returned.
    /// </summary>
    Dictionary<string, long> WrapResources(ref Dictionary<string, long> resources)
    {
        if (resources == null)
        {
            // Assigning to the ref parameter is what lets callers read resources["gold"]
            // afterwards even when they passed null.
            resources = new Dictionary<string, long>();
        }
        if (!resources.ContainsKey("food"))
        {
            resources.Add("food", 0);
        }
        if (!resources.ContainsKey("wood"))
        {
            resources.Add("wood", 0);
        }
        if (!resources.ContainsKey("stone"))
        {
            resources.Add("stone", 0);
        }
        if (!resources.ContainsKey("ore"))
        {
            resources.Add("ore", 0);
        }
        if (!resources.ContainsKey("gold"))
        {
            resources.Add("gold", 0);
        }
		// Item cost slots are filled too, so the payload always has the same shape whether or not
		// item costs apply.
		if (!resources.ContainsKey("item_id"))
		{
			resources.Add("item_id", 0);
		}
		if (!resources.ContainsKey("item_count"))
		{
			resources.Add("item_count", 0);
		}
		if (!resources.ContainsKey("item_id2"))
		{
			resources.Add("item_id2", 0);
		}
		if (!resources.ContainsKey("item_count2"))
		{
			resources.Add("item_count2", 0);
		}
        return resources;
    }

    /// <summary>
    /// Starts demolition with only the city, building and worker ids. There is no gold check and no
    /// resource payload. The reply is parsed as the construct VO, but only resources, worker and
    /// config are seeded; the building entry itself is not re-seeded here.
    /// </summary>
    public void OnBuildingDestruct(long workerId, BuildingVO building)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("city_id", CityProxy.Instance.City.id);
        args.Add("building_id", building.id);
        args.Add("jw_id", workerId);

        GKNet.Instance.Send<ReceiveBuildingConstructVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.BUILDING_DESTRUCT, args,
            (receive) =>
            {
                // Resources are seeded before the worker here, the reverse of construction. Config
                // is still applied after "worker_start".
                PlayerProxy.Instance.SeedResource(receive.player_resource);
                CityProxy.Instance.SeedWorker(receive.job);
                SendNotification(new DefaultNotication("worker_start"));
                PlayerProxy.Instance.SeedConfig(receive.player_config);
            }
        );
    }

    /// <summary>
    /// Uses the same request id and payload shape as construction. to_level comes from building.level,
    /// so the caller sets the target level on building before calling.
    /// </summary>
    public void OnBuildingLevelup(long workerId, BuildingVO building, Dictionary<string, long> resources = null)
    {
        // The body matches OnBuildingConstruct step for step and posts to the same
        // BUILDING_CONSTRUCT endpoint. Any change to that endpoint's payload or reply handling
        // affects both methods.
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("city_id", CityProxy.Instance.City.id);
        args.Add("building_id", building.id);
        args.Add("slot_id", building.slot);
        args.Add("building_type", building.type_id);
        args.Add("to_level", building.level);
        args.Add("jw_id", workerId);
        args.Add("resource", WrapResources(ref resources));

        if (PlayerProxy.Instance.HasEnoughGold(Convert.ToInt32(resources["gold"]), true))
        {
            GKNet.Instance.Send<ReceiveBuildingConstructVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.BUILDING_CONSTRUCT, args,
                (receive) =>
                {
                    CityProxy.Instance.SeedWorker(receive.job);
                    CityProxy.Instance.SeedBuilding(receive.building);
                    SendNotification(new DefaultNotication("worker_start"));
                    PlayerProxy.Instance.SeedResource(receive.player_resource);
                    PlayerProxy.Instance.SeedConfig(receive.player_config);
                    if (receive.inventory != null)
                    {
                        ItemProxy.Instance.ChangePlayerItems(receive.inventory);
                    }
                }
            );
        }
    }

    /// <summary>
    /// Opens a confirmation alert. The cancel request is built and sent only from the "yes"
    /// delegate; the "no" delegate does nothing. The worker's type and sub_type are sent along with
    /// its id.
    /// </summary>
    public void OnBuildingCancelJob(Worker worker, BuildingVO building)
    {
        GKAlert.Show(I18n.T("confirm.notice.building.cancel"), string.Empty, ALERT_LEVEL.NOTICE, 6
            , I18n.T("common.yes"), delegate
        {
            // Arguments are read inside the delegate, so they reflect the worker and building
            // fields at confirm time, not at the moment this method was called.
            Dictionary<string, object> args = new Dictionary<string, object>();
            args.Add("building_id", building.id);
            args.Add("jw_id", worker.id);
            args.Add("type", worker.type);
            args.Add("sub_type", worker.sub_type);
            GKNet.Instance.Send<ReceiveBuildingConstructVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.BUILDING_CANCEL_JOB, args,
                (receive) =>
                {
                    CityProxy.Instance.SeedWorker(receive.job);
                    CityProxy.Instance.SeedBuilding(receive.building);
                    PlayerProxy.Instance.SeedResource(receive.player_resource);
                    PlayerProxy.Instance.SeedConfig(receive.player_config);
                }
            );
        }, delegate
        {
        }, I18n.T("common.no"));
    }

    /// <summary>
    /// Finishes a building at once for Gems. The gem amount is both sent and checked with
    /// HasEnoughGold. There is no city_id or worker id, unlike the timed construct path.
    /// </summary>
    public void OnBuildingInstantConstruct(BuildingVO building, int Gems)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("building_id", building.id);
        args.Add("slot_id", building.slot);
        args.Add("building_type", building.type_id);
        args.Add("to_level", building.level);
        args.Add("gems", Gems);

        if (PlayerProxy.Instance.HasEnoughGold(Gems, true))
        {
            GKNet.Instance.Send<ReceiveBuildingInstantConstructVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.BUILDING_INSTANT_CONSTRUCT, args,
                (receive) =>
                {
                    // Building, resources, config and the whole city are seeded. The city is
                    // seeded after the building, so any building entry inside the city reply is
                    // what the lookup below sees.
                    CityProxy.Instance.SeedBuilding(receive.building);
                    PlayerProxy.Instance.SeedResource(receive.player_resource);
                    PlayerProxy.Instance.SeedConfig(receive.player_config);
                    CityProxy.Instance.Seed(receive.city);
                    if (receive.inventory != null)
                    {
                        ItemProxy.Instance.ChangePlayerItems(receive.inventory);
                    }
                    // Reuses the args dictionary, now also holding "buildname", as the
                    // substitution table for the toaster text. It is modified inside the reply
                    // callback, after the request was issued.
                    args["buildname"] = I18n.T("building."+building.type_name+".name");
                    ToasterProxy.Instance.ShowToaster(I18n.T("toaster.building.finished",args),"common_tanhao",0);
                    // Looks the building up by the reply's building_id after seeding, so the
                    // notification carries the city's current instance rather than the reply VO.
                    BuildingVO BuildingMo = CityProxy.Instance.City.FindBuildingById(receive.building.building_id);
                    SendNotification(new BuildingInstantNotication("BUILDING_INSTANT_FINISH", BuildingMo));
                }
            );
        }
    }

    /// <summary>
    /// Collects a resource building by id. The building is seeded with the extra true flag, then
    /// resources. Server errors reach the caller as ServerPacket.Error.
    /// </summary>
    public void OnResourceCollect(BuildingVO building, Action callback, Action<SELSAVIO.Net.ServerPacket.Error> error)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("building_id", building.id);

        GKNet.Instance.Send<ReceiveResourceCollectVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.BUILDING_COLLECT_RESOURCE, args,
            (receive) =>
            {
				CityProxy.Instance.SeedBuilding(receive.building, true);
				PlayerProxy.Instance.SeedResource(receive.player_resource);
                if(callback!=null)
                {
                    callback();
                }
            }, error
        );
    }

    /// <summary>
    /// Speeds up a job with items, optionally topped up with gold. A null worker returns at once
    /// with no callback. The send happens only when HasEnoughGold accepts the gold amount.
    /// </summary>
    public void OnJobWorkerSpeedupByItems(GKClient.Worker jobWorker, int ItemID, int ItemCount, int gold, System.Action callback = null, System.Action error = null)
    {
        if (jobWorker == null) return;

        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("jw_id", jobWorker.id);
        args.Add("item_id", ItemID);
        args.Add("item_count", ItemCount);

        args.Add("gold", gold);

        if (PlayerProxy.Instance.HasEnoughGold(gold, true))
        {
            GKNet.Instance.Send1<ReceiveMarchSpeedupByItems>(NetAPI.GAME_SERVER, NetAPI.SendAPI.JOB_SPEEDUP_BY_ITEM, args,
                (receive) =>
                {
                    
                    if (receive.job != null)
                    {
                        // The client's existing worker is looked up before SeedWorker. The quest
                        // and hospital branches run only when the client already knew this job.
                        Worker jobWorkerOld = CityProxy.Instance.City.FindWorker(receive.job.id);
                        if (jobWorkerOld != null)
                        {
                            CityProxy.Instance.SeedWorker(receive.job);
                            // Quest-type jobs refresh the alliance task list. The comparison uses
                            // the old worker's type, not the reply's.
                            if (jobWorkerOld.type == WorkerType.PERSONAL_QUEST 
                                || jobWorkerOld.type == WorkerType.ALLIANCE_QUEST 
                                || jobWorkerOld.type == WorkerType.VIP_QUEST)
                            {
                                SendNotification(new DefaultNotication("updateAllianceTaskListNotification"));
                            }
                            else if (jobWorkerOld.type == WorkerType.HOSPITAL && jobWorkerOld.IsFinish)
                            {
                                // Adds up every entry in troop_list for the hospital toaster. For
                                // example, {"a":10,"b":5} gives 15. healTroops is then cleared, so
                                // a later count on this worker finds nothing. With no healTroops,
                                // the toaster still fires with 0.
                                int healedCount = 0;
                                if (jobWorkerOld.healTroops != null)
                                {
                                    foreach (KeyValuePair<string, int> troop in jobWorkerOld.healTroops.troop_list)
                                    {
                                        healedCount += troop.Value;
                                    }
                                    jobWorkerOld.healTroops = null;
                                }
                                SendNotification(new ShowToasterNotification("show_hospital_finish_toaster",healedCount));
                            }
                        }
                        // March notifications go out for every job type except BUILDING. This check
                        // reads the new job from the reply, not the old worker.
                        if (receive.job.type != (int)WorkerType.BUILDING)
                        {
                            // Four march sub-types trigger the same rally update, split across two
                            // branches. Other sub-types send no march notification.
                            if (receive.job.sub_type == WorkerSubType.MARCH_ATTACK_DIRECT
                                || receive.job.sub_type == WorkerSubType.MARCH_ALLIANCE_DIRECT)
                            {
                                SendNotification(new RallyStatusNotication("update_rally_march"));
                            }
                            else if (receive.job.sub_type == WorkerSubType.MARCH_ATTACK
                                || receive.job.sub_type == WorkerSubType.MARCH_GATHER)
                            {
                                SendNotification(new RallyStatusNotication("update_rally_march"));
                            }
                        }
                        // For dragon upgrades, the dragon is found by job id. It then gets both a
                        // status notification and a push-notification entry. A missing dragon only
                        // logs.
                        if (receive.job.type == (int)WorkerType.DRAGON_UPGRADE)
                        {
                            DragonVO dragon = DragonProxy.Instance.getStageJobDragonVO(receive.job.id);
                            if (dragon != null)
                            {
                                SendNotification(new DragonUpgradeNotication(dragon, "update_dragon_status"));
                                PushNotificationProxy.Instance.AddDragonUpgradeNotification(dragon);
                            }
                            else { 
                                Debug.Log("Dont find dragon for stage job:" + receive.job.id);                            
                            }
                        }
                    }
                    // Resources and items are applied whether or not a job came back. The callback
                    // runs last, after all proxies are updated.
                    if (receive.player_resource != null)
                    {
                        PlayerProxy.Instance.SeedResource(receive.player_resource);
                    }
                    if (receive.item != null)
                    {
                        ItemProxy.Instance.ChangePlayerItems(receive.item);
                    }
                    
                    if(callback!=null)
                    {
                        callback();
                    }
                }, error
            );
        }
    }

    /// <summary>
    /// Finishes a job at once for gems, also sending the time value. Unlike the item speedup, the
    /// job type checks here read the reply's job. The hospital toaster needs the old worker but
    /// does not check IsFinish.
    /// </summary>
    public void OnInstantJob(Worker jobWorker, int time, int gems, Action callBack = null, Action<SELSAVIO.Net.ServerPacket.Error> error = null)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("jw_id", jobWorker.id);
        args.Add("time", time);
        args.Add("gems", gems);
        if (PlayerProxy.Instance.HasEnoughGold(gems, true))
        {
            GKNet.Instance.Send<ReceiveInstantJobVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.JOB_SPEEDUP_BY_GEMS, args,
                (receive) =>
                {
                    if (receive.job != null)
                    {
                        // The pre-seed lookup keeps the old worker so its healTroops can be
                        // counted after SeedWorker runs.
                        Worker jobWorkerOld = CityProxy.Instance.City.FindWorker(receive.job.id);
                        CityProxy.Instance.SeedWorker(receive.job);
                        if (receive.job.type == (int)WorkerType.ALLIANCE_QUEST 
                            || receive.job.type == (int)WorkerType.PERSONAL_QUEST 
                            || receive.job.type == (int)WorkerType.VIP_QUEST)
                        {
                            SendNotification(new DefaultNotication("updateAllianceTaskListNotification"));
                        }
                        else if (receive.job.type == (int)WorkerType.HOSPITAL && jobWorkerOld != null)
                        {
                            int healedCount = 0;
                            if (jobWorkerOld.healTroops != null)
                            {
                                foreach (KeyValuePair<string, int> troop in jobWorkerOld.healTroops.troop_list)
                                {
                                    healedCount += troop.Value;
                                }
                                jobWorkerOld.healTroops = null;
                            }
                            SendNotification(new ShowToasterNotification("show_hospital_finish_toaster", healedCount));
                        }
                    }
                    // These four seeds run on every successful reply, even when no job was
                    // returned. Tech data is optional and is passed with false.
                    CityProxy.Instance.SeedBuilding(receive.building);
                    CityProxy.Instance.Seed(receive.city);
                    PlayerProxy.Instance.SeedConfig(receive.player_config);
                    PlayerProxy.Instance.SeedResource(receive.player_resource);
                    if (receive.techs != null)
                    {
                        ResearchProxy.Instance.SeedPlayerResearchs(receive.techs, false);
                    }
                    if (callBack != null)
                    {
                        callBack();
                    }

                }, error
            );
        }
        else { 
            // When the gem check fails, error is invoked with null instead of a server Error.
            // Callers must handle a null argument to tell this case apart.
            if( error!=null)
            {
                error(null);
            }
        }
    }

    /// <summary>
    /// Sends an empty request and seeds march_infos into WatcherTowerProxy.Instapnce before calling
    /// the optional callback.
    /// </summary>
    public void OnGetWaterTowerMarchInfo(Action callBack)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        GKNet.Instance.Send<ReceiveWatcherTowerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.WATER_TOWER_GET_MARCH_INFO, args,
            (receive) =>
            {
                WatcherTowerProxy.Instapnce.Seed(receive.march_infos);
                if (callBack != null)
                {
                    callBack();
                }

            }
        );
    }
    /// <summary>
    /// The reply's content is ignored; success only triggers the optional callback.
    /// </summary>
    public void OnIgnoreWaterTowerState(Action callBack)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        GKNet.Instance.Send<ReceiveWatcherTowerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.IGNORE_WATCH_TOWER_STATE, args,
            (receive) =>
            {
                if (callBack != null)
                {
                    callBack();
                }

            }
        );
    }

    /// <summary>
    /// Fills city durability for gold. The reply seeds the city and changed items but not player
    /// resources. There is no error handler, so a failed request reaches no caller code.
    /// </summary>
    public void OnFillUpDurability(long cityID, int gold, Action callback = null)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("city_id", cityID);
        args.Add("gold", gold);

        if (PlayerProxy.Instance.HasEnoughGold(gold, true))
        {
            GKNet.Instance.Send<ReceiveFillUpDurability>(NetAPI.GAME_SERVER, NetAPI.SendAPI.FILL_UP_DURABILITY, args,
                (receive) =>
                {
                    CityProxy.Instance.Seed(receive.city);
                    ItemProxy.Instance.ChangePlayerItems(receive.item);
                    if (callback != null)
                    {
                        callback();
                    }

                }
            );
        }
    }

    /// <summary>
    /// Like OnFillUpDurability, but it also seeds resources and handles errors. The server error
    /// alert is shown first, then the parameterless error callback is invoked.
    /// </summary>
    public void OnFillUpDefense(long cityID, int gold, Action callback = null, Action error = null)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("city_id", cityID);
        args.Add("gold", gold);

        if (PlayerProxy.Instance.HasEnoughGold(gold, true))
        {
            GKNet.Instance.Send<ReceiveFillUpDefense>(NetAPI.GAME_SERVER, NetAPI.SendAPI.FILL_UP_DEFENSE, args,
                (receive) =>
                {
                    CityProxy.Instance.Seed(receive.city);
                    ItemProxy.Instance.ChangePlayerItems(receive.item);
                    PlayerProxy.Instance.SeedResource(receive.player_resource);
                    if (callback != null)
                    {
                        callback();
                    }
                }, (r) =>
                {
                    Utils.showServerErrorAlert(r);
                    if (error != null)
                    {
                        error();
                    }
                }
            );
        }
    }

    /// <summary>
    /// Fetches the wish state with no arguments and seeds the wish data and reward rate.
    /// </summary>
    public void OnGetWishInfo()
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        GKNet.Instance.Send<WishTreeResultVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_WISH_INFO, args,
            (receive) =>
            {
                WishingTreeProxy.Instance.Seed(receive.player_wish, receive.reward_rate);
            }
        );
    }

    /// <summary>
    /// The network indicator is shown only after the gold check passes, keyed by REQUEST_WISH. If
    /// the check fails, no indicator appears and nothing is sent.
    /// </summary>
    public void OnRequestWish(int Type, int Gold,NetIndicatorVO indicator = null)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("type", Type);
        args.Add("gold", Gold);

        if (PlayerProxy.Instance.HasEnoughGold(Gold, true))
        {
           
            NetIndicatorManager.Instance.ShowIndicator(NetAPI.SendAPI.REQUEST_WISH, indicator);
            GKNet.Instance.Send<WishTreeResultVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.REQUEST_WISH, args,
                (receive) =>
                {
                    // A wish reply carries the same wish fields as OnGetWishInfo plus resources,
                    // both seeded here.
                    WishingTreeProxy.Instance.Seed(receive.player_wish, receive.reward_rate);
                    PlayerProxy.Instance.SeedResource(receive.player_resource);
                }
            );
        }
    }

    /// <summary>
    /// Always shows the indicator before sending. The whole reply VO is handed to RankProxy.
    /// </summary>
    public void OnGetRankList(int Type,NetIndicatorVO indicator = null)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("type", Type);
        NetIndicatorManager.Instance.ShowIndicator(NetAPI.SendAPI.GET_RANK_LIST, indicator);
        GKNet.Instance.Send<RankListServerVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.GET_RANK_LIST, args,
            (receive) =>
            {
                RankProxy.Instance.SeedRankList(receive);
            }
        );
    }

    /// <summary>
    /// The slot id is sent under the "slot_pos" key. On success, the city is reseeded, a toaster is
    /// shown and "unlockFieldNotification" is raised, in that order.
    /// </summary>
    public void UnLockSlot(int slotId)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["slot_pos"] = slotId;
        GKNet.Instance.Send<ApiResourceHelpCheck>(NetAPI.GAME_SERVER, NetAPI.SendAPI.UNLOCK_SLOT, args,
         (receive) =>
         {
             CityProxy.Instance.Seed(receive.city);
             ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.unlock.slot"), "common_tanhao", 0);
             SendNotification(new DefaultNotication("unlockFieldNotification"));
         }
     );
    }
    #region 装备模块
    /// <summary>
    /// The equipment list is initialised only when equip_list is present. The optional callback
    /// fires on every successful reply.
    /// </summary>
    public void OnEquipmentList(Action callback = null)
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        GKNet.Instance.Send<ApiEquipmentListVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.EQUIPMENT_LIST, args,
         (receive) =>
         {
             if (receive.equip_list != null)
             {
                 EquipProxy.Instance.InitPlayerEquip(receive.equip_list);
             }
             if (callback != null)
             {
                 callback();
             }
         }
     );
    }

    /// <summary>
    /// equip_on_list is passed to the seeder without a null check.
    /// </summary>
    public void OnEquipmentOnList()
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        GKNet.Instance.Send<ApiEquipmentOnListVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.EQUIPMENT_ON_LIST, args,
         (receive) =>
         {

             EquipProxy.Instance.SeedEquipmentEquip(receive.equip_on_list);
         }
     );
    }

    /// <summary>
    /// 制作装备
    /// </summary>
    /// <param name="et_id"></param>
    /// <param name="p0">制作材料1</param>
    /// <param name="p1">制作材料2</param>
    /// <param name="p2">制作材料3</param>
    /// <param name="p3">制作材料4</param>
    public void OnEquipmentCraft(int et_id, int p0, int p1, int p2, int p3)
    {
        // Posts to EQUIPMENT_COMBINE with no gold check. Each reply field (job, resources,
        // equipment, inventory) is optional and applied only if present. There is no callback or
        // error handler.
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["et_id"] = et_id;
        args["p0"] = p0;
        args["p1"] = p1;
        args["p2"] = p2;
        args["p3"] = p3;
        GKNet.Instance.Send<ApiEquipmentCraftVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.EQUIPMENT_COMBINE, args,
         (receive) =>
         {
             if (receive.job != null)
             {
                 CityProxy.Instance.SeedWorker(receive.job);
             }
             if (receive.player_resource != null)
             {
                 PlayerProxy.Instance.SeedResource(receive.player_resource);
             }
             if (receive.equip_info != null)
             {
                 EquipProxy.Instance.ChangePlayerEquip(receive.equip_info);
             }
             if (receive.inventory != null)
             {
                 ItemProxy.Instance.ChangePlayerItems(receive.inventory);
             }
         }
     );
    }

    /// <summary>
    /// 立即完成装备制作
    /// </summary>
    /// <param name="et_id"></param>
    /// <param name="p0">制作材料1</param>
    /// <param name="p1">制作材料2</param>
    /// <param name="p2">制作材料3</param>
    /// <param name="p3">制作材料4</param>
    /// <param name="gems"></param>
    /// <param name="callback"></param>
    public void OnEquipmentInstantCraft(int et_id, int p0, int p1, int p2, int p3, int gems, Action<long> callback)
    {
        // Gems are checked with HasEnoughGold before sending. The callback gets the new equipment
        // id only when equip_info is returned, and it runs before resources and inventory are
        // seeded.
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["et_id"] = et_id;
        args["p0"] = p0;
        args["p1"] = p1;
        args["p2"] = p2;
        args["p3"] = p3;
        args["gems"] = gems;
        if (PlayerProxy.Instance.HasEnoughGold(gems, true))
        {
            GKNet.Instance.Send<ApiEquipmentInstantCraftVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.EQUIPMENT_COMBINE_IMMEDIATELY, args,
             (receive) =>
             {
                 if (receive.equip_info != null)
                 {
                     EquipProxy.Instance.ChangePlayerEquip(receive.equip_info);
                     if (callback != null)
                     {
                         callback(receive.equip_info.id);
                     }
                 }
                 if (receive.player_resource != null)
                 {
                     PlayerProxy.Instance.SeedResource(receive.player_resource);
                 }
                 if (receive.inventory != null)
                 {
                     ItemProxy.Instance.ChangePlayerItems(receive.inventory);
                 }
             }
         );
        }
    }

    /// <summary>
    /// 取消装备制作
    /// </summary>
    /// <param name="job_id"></param>
    public void OnEquipmentCancelCraft(long job_id)
    {
        // Cancels the crafting job by job_id. Resources and inventory are applied first. When a
        // job comes back, it is seeded, and the craft worker is then read back from CityProxy for
        // the "cancelWorker" notification.
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["job_id"] = job_id;
        GKNet.Instance.Send<ApiEquipmentCancelCraftVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.CANCEL_EQUIPMENT_COMBINE_JOB, args,
         (receive) =>
         {
             if (receive.player_resource != null)
             {
                 PlayerProxy.Instance.SeedResource(receive.player_resource);
             }
             if (receive.inventory != null)
             {
                 ItemProxy.Instance.ChangePlayerItems(receive.inventory);
             }
             if (receive.job != null)
             {
                 CityProxy.Instance.SeedWorker(receive.job);
                 Worker jobWorker = CityProxy.Instance.getEquipCraftWorker();
                 SendNotification(new WorkerNotication("cancelWorker", jobWorker));
             }
         }
     );
    }

    /// <summary>
    /// 收取装备制作
    /// </summary>
    /// <param name="job_id"></param>
    /// <param name="callback"></param>
    public void OnEquipmentCollect(long job_id, Action<long> callback = null, Action<SELSAVIO.Net.ServerPacket.Error> error = null)
    {
        // Collects the finished item. Equipment and job are each seeded if present. The callback
        // needs both a callback and equip_info, and it receives that item's id. Server errors pass
        // straight to error.
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("job_id", job_id);

        GKNet.Instance.Send<ApiEquipmentCollectVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.EQUIPMENT_COLLECT, args,
         (receive) =>
         {
             if (receive.equip_info != null)
             {
                 EquipProxy.Instance.ChangePlayerEquip(receive.equip_info);
             }
             if (receive.job != null)
             {
                 CityProxy.Instance.SeedWorker(receive.job);
             }
             if (callback != null && receive.equip_info != null)
             {
                 callback(receive.equip_info.id);
             }
         }, error
     );
    }
    #endregion
}
