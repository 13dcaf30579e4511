/*
 * Describes the fog tower a player can build. Its template MonsterVO is built from id, and range,
 * hp and lifetime start from template or GDS base values adjusted through PropertyProxy.
 */
using UnityEngine;
using System.Collections.Generic;
using GKClient;

namespace GKView
{
	public class MapTowerVO
	{
		public int id = 19001;
		public List<MapViewPoint> listTower;
		public int[] pos;

		private MonsterVO _vo;

		public MapTowerVO ()
		{
		}

		public MonsterVO VO {
			get {
				// Created once on first access, so changing id afterwards does not rebuild it.
				if (_vo == null) {
					_vo = new MonsterVO (0, id);
				}
				return _vo;
			}
		}

		public int count {
			get {
				// Needs listTower to be set first.
				return listTower.Count;
			}
		}

		public int maxCount {
			get {
				return MapFogProxy.Instance.MaxTowerCount ();
			}
		}

		public int towerRange {
			get {
				// The base view is the VIEW of the first view point GDS row whose OWNER_TYPE
				// equals id; the adjusted value is truncated to int.
				int fac = GDSManager.Instance.viewPointsGDS.Find (f => f.OWNER_TYPE == id).VIEW;
				return (int)PropertyProxy.Instance.GetProperty (PropertyConstants.FOG_TOWER_VIEWRANGE, fac);
			}
		}

		public int hp {
			get {
				return (int)PropertyProxy.Instance.GetProperty (PropertyConstants.FOG_TOWER_HP, VO.maxHP);
			}
		}

		public int lifeTime {
			get {
				return (int)PropertyProxy.Instance.GetProperty (PropertyConstants.FOG_TOWER_LIFE, VO.lifeTime);
			}
		}

		public Dictionary<CostConstants, long> cost {
			get {
				return VO.costDic;
			}
		}

		public long GetResource (CostConstants Type)
		{
			// Cost types absent from the template cost 0.
			return cost.ContainsKey (Type) ? cost [Type] : 0;
		}
	}
}
