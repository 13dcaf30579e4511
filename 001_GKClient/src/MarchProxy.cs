/*
 * Works out march travel times and runs the confirmation checks that come before a march, then
 * passes march creation to the network proxy. Each time getter picks a speed (a property-adjusted
 * constant, the hero's march speed, or the slowest troop) and hands it with the start and end
 * coordinates to GetBaseMarchTime. CheckProtection and CheckPower may show a warning dialog and
 * call their continuation only when the player chooses to continue; otherwise they call it at
 * once. Rally notifications are sent right away once loading has finished, or queued on the
 * message proxy until then.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using GKClient;
using GKView;
using GKServer;
using SELSAVIO.Net;
using SELSAVIO.MVC;

public class MarchProxy : SELSAVIO.MVC.Proxy
{
    public new const string NAME = "MarchProxy";

    /// <summary>
    /// Returns true as soon as one march line in the map proxy's library ends on this cell and is
    /// neither the player's own nor from the same alliance. A null library gives false.
    /// </summary>
    private bool hasOtherMarchLine (MapCellVO mapCell)
    {
        Dictionary<long, MarchLineVO> marchLib = MapProxy.Instance.marchLineLib;
		bool result = false;
        if (marchLib == null)
        {
            result = false;
        }
        else 
        {
			foreach(KeyValuePair<long, MarchLineVO> kv in marchLib)
			{
				MarchLineVO march = kv.Value;
				if(march.endX == mapCell.localX && march.endY == mapCell.localY && !march.self &&!march.isSameAlliance)
				{
					result = true;
					break;
				}
			}
        }
		return result;
    }

    /// <summary>
    /// Null or empty input gives false; otherwise the values are summed and the total must be
    /// positive, so {1:5, 2:0} gives true and {1:0, 2:0} gives false.
    /// </summary>
    public bool HaveTroops(Dictionary<int, int> troops)
    {
        bool result = true;

        if (troops == null || troops.Count == 0)
        {
            result = false;
        }
        else
        {
            // Check number.
            int troopCount = 0;
			foreach(KeyValuePair<int, int> kv in troops)
			{
				troopCount += kv.Value;
			}
            result = (troopCount > 0);
        }

        return result;
    }

    /// <summary>
    /// The action receives 1 only after the player confirms the protection warning, and 0 in every
    /// other path that reaches it; cancelling either dialog only logs, so the action is not called.
    /// </summary>
    public void CheckProtection(MapCellVO mapCell, Action<int> action, bool checkProtect = true)
    {
        // The protection warning needs all of these: checkProtect is set, the player's city is
        // protected, the target is another player's occupied cell or the throne, and the target is
        // not of the same alliance.
        if (checkProtect && CityProxy.Instance.HaveProtection() && (mapCell.IsByOtherPlayerOccupy || mapCell.obj_type == (int)MapTypeConstants.THRONE) && !mapCell.IsSameAlliance)
        {
            GKAlert.Show("redconfirm.warning.break.protection".T(), "common.warning".T(), ALERT_LEVEL.WARNING, 6, "common.continue".T(), delegate ()
            {
                action(1);
            }, delegate ()
            {
                UnityEngine.Debug.Log("cancel");
            }, "common.cancel".T());

            // While FTEComplete is false, showing the dialog also stops the current tutorial task
            // and clears the tutorial view.
            if (!PlayerProxy.Instance.FTEComplete)
            {
                var tp = Facade.RetrieveProxy("Tutorial") as TutorialProxy;
                tp.StopCurrentTask();
                TutorialView.Instance.Clear();
            }
        }
        else if ((mapCell.isResource || mapCell.IsEmpty) && hasOtherMarchLine(mapCell))
        {
            GKAlert.Show("redconfirm.warning.march.target".T(), "common.warning".T(), ALERT_LEVEL.WARNING, 6, "common.continue".T(), delegate ()
            {
                action(0);
            }, delegate ()
            {
                UnityEngine.Debug.Log("cancel");
            }, "common.cancel".T());

            if (!PlayerProxy.Instance.FTEComplete)
            {
                var tp = Facade.RetrieveProxy("Tutorial") as TutorialProxy;
                tp.StopCurrentTask();
                TutorialView.Instance.Clear();
            }
        }		
		else
		{
			action(0);
		}
    }

    /// <summary>
    /// For attacks on a city, the defender's info is fetched from the server, so the action runs
    /// later from a callback. If the defender's power is at least twice the player's (2000 against
    /// 1000, for example), the player has to confirm first. A request error still runs the action,
    /// and every other march type runs it at once.
    /// </summary>
    public void CheckPower(MarchVO march, Action action)
    {
        if (march.marchType == MarchSubType.ATTACK && march.mapCell.isCity)
        {
            NetProxy.Instance.OnGetOtherPlayerInfo(march.mapCell.playerId, (ServerResponseOtherPlayerInfo other) =>
            {
                if (other.power >= PlayerProxy.Instance.Power * 2)
                {
                    GKAlert.Show("redconfirm.warning.power.disparity".T(), "common.warning".T(), ALERT_LEVEL.WARNING, 6, "common.continue".T(), delegate ()
                    {
                        action();
                    }, delegate ()
                    {
                        UnityEngine.Debug.Log("cancel");
                    }, "common.cancel".T());
                }
                else
                {
                    action();
                }
            },
            (SELSAVIO.Net.ServerPacket.Error error) =>
            {
                action();
            });
        }
        else
        {
            action();
        }
    }

    public void CreateMarch(MapCellVO mapCell,  MarchSubType subType, Dictionary<int, int> troops, 
            Action<long> callback, int do_break_peaceshield, 
            Dictionary<int, long> resources = null, int rallyTime = 0, long targetJobId = 0, int towerID = 0
            , long dragon_id=0, int dragon_type=-1, int dragon_level=0)
    {
        // Without an idle march worker, only a "march slot full" notice is shown and nothing is
        // sent to the server.
        GKClient.Worker worker = CityProxy.Instance.GetIdleMarchWorker();
        if (worker != null)
        {
            MarchLineVO marchLine = new MarchLineVO();
            MapCoord start = new MapCoord(CityProxy.Instance.City.xCoord, CityProxy.Instance.City.yCoord);
            MapCoord end = new MapCoord(mapCell.localX, mapCell.localY);

            // The path is read as exactly three points (start, corner, end), so FindPath must
            // return at least three entries here.
            List<MapCoord> path = MapVO.FindPath(start, end);

            marchLine.startX = path[0].x;
            marchLine.startY = path[0].y;
            marchLine.cornerX = path[1].x;
            marchLine.cornerY = path[1].y;
            marchLine.endX = path[2].x;
            marchLine.endY = path[2].y;

            marchLine.avatar = PlayerProxy.Instance.Avatar;

            NetProxy.Instance.OnCreateMarch(worker, subType, marchLine, mapCell, troops, callback, do_break_peaceshield, 0, resources, rallyTime, targetJobId, towerID
		    	, dragon_id, dragon_type, dragon_level);
        }
        else
        {
            GKAlert.Show("alert.notice.marchslot.full".T(), string.Empty, ALERT_LEVEL.NOTICE, 2);
        }
    }
    
    public int GetScoutTime(MapCellVO target)
    {
        return GetScoutTime(target, CityProxy.Instance.City.xCoord, CityProxy.Instance.City.yCoord);
    }

    /// <summary>
    /// Scout speed is the constant scout multiplier passed through the troop march speed property.
    /// </summary>
    public int GetScoutTime(MapCellVO target, int startX, int startY)
    {
        MapCoord start = new MapCoord(startX, startY);
        MapCoord end = new MapCoord(target.localX, target.localY);

        // Scout time is your distance to target.
        float speed = PropertyProxy.Instance.getTroopMarchSpeedProperty(MarchConstants.SECONDS_PER_TILE_TO_SCOUT_MULTIPLER);

        return GetBaseMarchTime(start, end, speed);
    }

    public int GetAttackMonsterTime(MapCellVO target)
    {
        return GetAttackMonsterTime(target, CityProxy.Instance.City.xCoord, CityProxy.Instance.City.yCoord);
    }

    /// <summary>
    /// Uses the hero's march speed directly, with no property modifier.
    /// </summary>
    public int GetAttackMonsterTime(MapCellVO target, int startX, int startY)
    {
        MapCoord start = new MapCoord(startX, startY);
        MapCoord end = new MapCoord(target.localX, target.localY);

        float speed = PlayerProxy.Instance.HeroMarchSpeed;

        return GetBaseMarchTime(start, end, speed);
    }

    public int GetTroopMarchTime(MapCellVO target, List<TroopVO> troops, int march_type)
    {
        return GetTroopMarchTime(target, CityProxy.Instance.City.xCoord, CityProxy.Instance.City.yCoord, troops, march_type);
    }

    public int GetTroopMarchTime(MapCellVO target, int startX, int startY, List<TroopVO> troops, int march_type)
    {
        MapCoord start = new MapCoord(startX, startY);
        MapCoord end = new MapCoord(target.localX, target.localY);

        // The slowest troop sets the pace, for example speeds 5, 3 and 8 give 3. An empty list
        // leaves float.MaxValue.
        float speed = float.MaxValue;
        foreach (TroopVO troop in troops)
        {
            if (speed > troop.Speed)
            {
                speed = troop.Speed;
            }
        }

        // Only a positive speed is adjusted; rally joins use the rally-join modifier and every
        // other march type uses the troop march speed modifier.
        if (speed > 0)
        {
			switch (march_type) {
			case (int)MarchSubType.RALLY_JOIN:
				speed = PropertyProxy.Instance.getRallyJoinSpeedProperty (speed);
				break;
			default:
				speed = PropertyProxy.Instance.getTroopMarchSpeedProperty (speed);
				break;
			}
        }

        // Campsite targets multiply the speed by attack_campsite_rate; all other targets keep a
        // factor of 1.
        float marchModifier = 1f;
        if (target.isCampsite || target.isAllianceCampsite)
        {
            marchModifier = GameConfigGDS.attack_campsite_rate;
        }

        return GetBaseMarchTime(start, end, speed * marchModifier);
    }

    public int GetResourceHelpMarchTime(int targetX, int targetY)
    {
		return GetResourceHelpMarchTime(targetX, targetY, CityProxy.Instance.City.xCoord, CityProxy.Instance.City.yCoord);
    }

	public int GetResourceHelpMarchTime(int targetX, int targetY, int startX, int startY)
	{
        MapCoord start = new MapCoord(startX, startY);
        MapCoord end = new MapCoord(targetX, targetY);
		// Resource help uses a fixed constant speed adjusted by the alliance resource-help
		// property, not troop speeds.
		float speed = (float)(PropertyProxy.Instance.getAllianceResHelpSpeedProperty(MarchConstants.RESOURCE_HELP_SPEED));

        return GetBaseMarchTime(start, end, speed);
    }


    public int GetBuildFogMarchTime(int targetX, int targetY)
    {
        return GetBuildFogMarchTime(targetX, targetY,  CityProxy.Instance.City.xCoord, CityProxy.Instance.City.yCoord);
    }

    public int GetBuildFogMarchTime(int targetX, int targetY, int startX, int startY)
    {
        MapCoord start = new MapCoord(startX, startY);
        MapCoord end = new MapCoord(targetX, targetY);
        // Fog-tower trips use a fixed constant adjusted by the troop march speed property.
        float speed = (float)(PropertyProxy.Instance.getTroopMarchSpeedProperty(MarchConstants.BUILD_FOG_TOWER_SPEED));

        return GetBaseMarchTime(start, end, speed);
    }   

    // Speed times secoend pre tile.
    private int GetBaseMarchTime(MapCoord start, MapCoord end, float speed)
    {
        // Get distance in tiles.
        int totalTileDist = start.Distance(end);

        // Get tile outside wall, throne side.
        int wallSideLenght = MapVO.GetThroneSidePointLength(start, end);
        // Get tile inside wall, non throne side
        int nonWallSideLength = totalTileDist - wallSideLenght;

        // The distance is split into the throne-side tiles and the rest, and each part is timed
        // with the same speed but its own per-tile base. For 10 tiles with 4 on the throne side, 4
        // are charged at GET_THRONE_BASE_PER_TILE and 6 at SECONDS_BASE_PER_TILE, and the two are
        // summed. Empty parts are skipped, so start equal to end gives 0.
        int totalMarchTime = 0;

        if (wallSideLenght > 0)
        {
			totalMarchTime += MarchLineVO.MarchTime(wallSideLenght
                // Moving outside the wall has a penalty.
				, MarchConstants.GET_THRONE_BASE_PER_TILE(MarchConstants.SECONDS_BASE_PER_TILE)
                , speed);
        }

        if (nonWallSideLength > 0)
        {
            totalMarchTime += MarchLineVO.MarchTime(nonWallSideLength, MarchConstants.SECONDS_BASE_PER_TILE, speed);
        }

        return totalMarchTime;
    }

    /// <summary>
    /// The speed is per hour, so it is turned into a per-second rate and multiplied by the seconds
    /// elapsed on the server clock, then floored. For example, a speed of 7200 and 90 seconds
    /// elapsed gives 180. A start_time later than ServerTime gives a negative result.
    /// </summary>
    public int GetGethed(int speed, int start_time)
    {
        float hourSpeed = ((float)speed) / 3600f;
        int time = Settings.ServerTime - start_time;
        return Mathf.FloorToInt(time * hourSpeed);
    }

    /// <summary>
    /// Returns the first march worker whose march targets this object id, or null when none does.
    /// </summary>
    public Worker GetReinforceMarch(long objId)
    {
        Worker worker = null;

        List<Worker> list = CityProxy.Instance.GetWorkers(WorkerType.MARCH);

        foreach (Worker w in list)
        {
            if (w.marchWorker != null && w.marchWorker.target_objid == objId)
            {
                worker = w;
                break;
            }
        }
        return worker;
    }

    public bool InRallyWar(MarchLineVO marchLine)
    {
        // Rally join and rally attack types count as a rally war only for the same alliance; every
        // other march type gives false.
        MarchSubType subType = (MarchSubType)marchLine.march_type;

        bool isRally = false;
        switch (subType)
        {
            case MarchSubType.RALLY_JOIN:
            case MarchSubType.RALLY_ATTACK_MASTER:
            case MarchSubType.RALLY_ATTACK_SLAVE:
            case MarchSubType.RALLY_ATTACK_DONE:
                isRally = marchLine.isSameAlliance;
                break;
        }

        return isRally;
    }

    /// <summary>
    /// A null list does nothing. Each type is sent as a notification when StartUpProxy is missing
    /// or loading is done; otherwise it is added to uiNotifies. After the loop, even for an empty
    /// list, the alliance tips and the hall-of-war rally list are requested again.
    /// </summary>
    public void NotifyRallyInfo(List<string> rallies)
    {
        if (rallies != null)
        {
            foreach (string rallyType in rallies)
            {
                if (StartUpProxy.Instance == null || StartUpProxy.Instance.LoadingStep == LoadingStep.LOADING_OK)
                {
                    MessageProxy.Instance.SendRallyNotification(rallyType);
                }
                else
                {
                    MessageProxy.Instance.uiNotifies.Add(rallyType);
                }
            }

            AllianceTipProxy.Instance.GetTipList();

            NetProxy.Instance.OnGetHallofwarRallyList(null);
        }
    }

    public void NotifyRallyInfo(string rallyType)
    {
        // A null or empty type is ignored; any other value is wrapped in a one-item list.
        if (!string.IsNullOrEmpty(rallyType))
        {
            NotifyRallyInfo(new List<string> { rallyType });
        }
    }

    public static MarchProxy Instance
    {
        get
        {
            // Gives null if nothing is registered under NAME or if the registered proxy is not a
            // MarchProxy.
            return Facade.Instance.RetrieveProxy(NAME) as MarchProxy;
        }
    }
    
    public MarchProxy() : base(NAME)
    { }
    
    public override void OnRegister()
    {
    }
    
    public override void OnRemove()
    {
        UnityEngine.Debug.Log(NAME);
    }
}
