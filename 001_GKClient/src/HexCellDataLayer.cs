/*
 * Chooses and displays the single visual object that represents a cell's content, held in dataObj.
 * Each candidate object is spawned lazily from the MapCache pool under this transform, and
 * re-spawned if the pool has taken it back. Show records dead-monster data, picks the object by
 * cell type through CreateDataObj, hides the previous object and shows the new one. A dead monster
 * is swapped after a 0.1 second delay, and a dead campsite is turned into a plain tile. The
 * remaining methods act on dataObj only when it has the matching type.
 */
using UnityEngine;
using GKClient;
using SELSAVIO.MVC;
using GKServer;

public class HexCellDataLayer : MonoBehaviour
{
	private IMapBaseObj dataObj;
	
	MapDecoObj _deco;
	MapResObj _res;
	MapCastleObj _castle;
	MapResideObj _reside;
	MapKingCastleObj _kingCastle;
	MapMonsterObj _monsterObj;
	MapTowerObj _towerObj;
	MapThroneTowerObj _throneTower;
	MapMerchantObj _merchantObj;
	MapBuildingObj _buildingObj;
	MapCampsiteObj _campsiteObj;
	MapExploreEffect _effect;
	
	/// <summary>
	/// When true, Show leaves this object inactive but still updates the data object and its
	/// visuals.
	/// </summary>
	public bool ForceInactive;
	
	/// <summary>
	/// Every getter below follows this pattern: reading the property spawns the object if none is
	/// held or the pool reports it despawned, so even a check made through a getter can create an
	/// object.
	/// </summary>
	MapDecoObj deco 
	{
		get
		{
			if (_deco == null || !MapCache.Instance.IsSpawned(_deco.transform))
			{
				_deco = MapCache.Instance.Spawn("decTile", 1).GetComponent<MapDecoObj>();
				_deco.transform.parent = this.transform;
				_deco.transform.localPosition = new Vector3(0, 1, 0);
			}
			
			return _deco;
		}
	}
	
	MapResObj res
	{
		get
		{
			if (_res == null || !MapCache.Instance.IsSpawned(_res.transform))
			{
				_res = MapCache.Instance.Spawn("resTile", 1).GetComponent<MapResObj>();
				_res.transform.parent = this.transform;
				_res.transform.localPosition = new Vector3(0, 1, 0);
			}
			
			return _res;
		}
	}
	
	MapCastleObj castle
	{
		get
		{
			if (_castle == null || !MapCache.Instance.IsSpawned(_castle.transform))
			{
				_castle = MapCache.Instance.Spawn("Castle", 1).GetComponent<MapCastleObj>();
				_castle.transform.parent = this.transform;
				_castle.transform.localPosition = new Vector3(0, 1, 18);
				_castle.transform.localRotation = Quaternion.Euler(90, 0, 0);
			}
			
			return _castle;
		}
	}
	
	MapResideObj reside
	{
		get
		{
			if (_reside == null || !MapCache.Instance.IsSpawned(_reside.transform))
			{
				_reside = MapCache.Instance.Spawn("resideTile", 1).GetComponent<MapResideObj>();
				_reside.transform.parent = this.transform;
				_reside.transform.localPosition = new Vector3(0, 1, 0);
			}
			
			return _reside;
		}
	}
	
	MapKingCastleObj kingCastle
	{
		get
		{
			if (_kingCastle == null || !MapCache.Instance.IsSpawned(_kingCastle.transform))
			{
				_kingCastle = MapCache.Instance.Spawn("king", 1).GetComponent<MapKingCastleObj>();
				_kingCastle.transform.parent = this.transform;
				_kingCastle.transform.localPosition = new Vector3(0, 1, 0);
			}
			
			return _kingCastle;
		}
	}
	
	MapMonsterObj monsterObj
	{
		get
		{
			if (_monsterObj == null || !MapCache.Instance.IsSpawned(_monsterObj.transform))
			{
				_monsterObj = MapCache.Instance.Spawn("monster", 1).GetComponent<MapMonsterObj>();
				_monsterObj.transform.parent = this.transform;
				_monsterObj.transform.localPosition = new Vector3(0, 3, 2.1f);
			}
			
			return _monsterObj;
		}
	}
	
	MapTowerObj towerObj
	{
		get
		{
			if (_towerObj == null || !MapCache.Instance.IsSpawned(_towerObj.transform))
			{
				_towerObj = MapCache.Instance.Spawn("tower", 1).GetComponent<MapTowerObj>();
				_towerObj.transform.parent = this.transform;
				_towerObj.transform.localPosition = new Vector3(0, 3, 2.1f);
			}
			
			return _towerObj;
		}
	}
	
	
	MapThroneTowerObj throneTower
	{
		get
		{
			if (_throneTower == null || !MapCache.Instance.IsSpawned(_throneTower.transform))
			{
				_throneTower = MapCache.Instance.Spawn("thronetower", 1).GetComponent<MapThroneTowerObj>();
				_throneTower.transform.parent = this.transform;
				_throneTower.transform.localPosition = new Vector3(0, 1, 0);
			}
			
			return _throneTower;
		}
	}
	
	MapMerchantObj merchantObj
	{
		get
		{
			if (_merchantObj == null || !MapCache.Instance.IsSpawned(_merchantObj.transform))
			{
				_merchantObj = MapCache.Instance.Spawn("merchant", 1).GetComponent<MapMerchantObj>();
				_merchantObj.transform.parent = this.transform;
				_merchantObj.transform.localPosition = new Vector3(0, 3, 2f);
			}
			
			return _merchantObj;
		}
	}
	
	MapBuildingObj buildingObj
	{
		get
		{
			if (_buildingObj == null || !MapCache.Instance.IsSpawned(_buildingObj.transform))
			{
				_buildingObj = MapCache.Instance.Spawn("buildingTile", 1).GetComponent<MapBuildingObj>();
				_buildingObj.transform.parent = this.transform;
				_buildingObj.transform.localPosition = new Vector3(0, 1, 0);
			}
			
			return _buildingObj;
		}
	}

	MapCampsiteObj campsiteObj
	{
		get
		{
			if (_campsiteObj == null || !MapCache.Instance.IsSpawned(_campsiteObj.transform))
			{
				_campsiteObj = MapCache.Instance.Spawn("campsite", 1).GetComponent<MapCampsiteObj>();
				_campsiteObj.transform.parent = this.transform;
				_campsiteObj.transform.localPosition = new Vector3(0, 1, 0);
			}
			
			return _campsiteObj;
		}
	}
	
	MapExploreEffect effect {
		get
		{
			if (_effect == null || !MapCache.Instance.IsSpawned(_effect.transform))
			{
				_effect = MapCache.Instance.Spawn("explore_effect", 10).GetComponent<MapExploreEffect>();
				_effect.transform.parent = this.transform;
				_effect.transform.localPosition = Vector3.zero;
			}
			
			return _effect;
		}
	}
	
	private MapCellVO vo;
	/// <summary>
	/// Type id and hp of the last monster seen dead, in either the old or the new cell data;
	/// isMonsterDeath re-checks these values, and -1 is the unset type id.
	/// </summary>
	int preMonsterHP = 0;
	int preMonsterTypeID = -1;
	
	/// <summary>
	/// Last state passed to Move on a movable object; Show and delayHideMonster hand it to newly
	/// shown objects so they match the cell's move state.
	/// </summary>
	private int currentMoveState = -1;
	
	IMapBaseObj preCurrentObj = null;
	
	public void Show(MapCellVO vo, Color color)
	{
		// The outgoing data is checked before the incoming data, so a monster that was dead in the
		// old data is remembered even when the new data differs.
		if (this.vo != null && MonsterProxy.Instance.isMonsterDeath(this.vo.obj_type, this.vo.extraInfo.hp))
		{
			preMonsterTypeID = this.vo.obj_type;
			preMonsterHP = this.vo.extraInfo.hp;
		}
		else if (vo!=null && MonsterProxy.Instance.isMonsterDeath(vo.obj_type, vo.extraInfo.hp)){
			preMonsterTypeID = vo.obj_type;
			preMonsterHP = vo.extraInfo.hp;
		}			
		this.vo = vo;

		if (!ForceInactive && !gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
				
		// vo must be non-null from here on, because CreateDataObj, the campsite checks and the
		// teleport flag all read it directly.
		IMapBaseObj obj = CreateDataObj();
		
		bool monsterDeath = isMonsterDeath();
		bool campsiteDead = IsCampsiteDead();
		bool allianceCampsiteDead = IsAllianceCampsiteDead();
		
		// A dead monster or a dead campsite forces this branch even when the chosen object is
		// unchanged.
		if (dataObj != obj || monsterDeath || campsiteDead || allianceCampsiteDead)
		{
			if (dataObj != null)
			{
				// 野怪死亡的过渡效果
				if (monsterDeath)
				{
					// The old object is left as it is and stays current for 0.1 seconds;
					// delayHideMonster then swaps in the object chosen now. If no object was
					// current yet, nothing is assigned or shown for a dead monster.
					preCurrentObj = obj;
					Invoke("delayHideMonster", 0.1f);
				}
				else if (campsiteDead || allianceCampsiteDead){
					// A dead campsite becomes a plain tile and deco becomes current. Because
					// campsiteDead was computed beforehand, deco is not shown in this call.
					dataObj.Hide();
					vo.ToNormalTile();
					dataObj = deco;
				}
				else
				{
					if (dataObj is MapMonsterObj || dataObj is MapTowerObj || dataObj is MapMerchantObj)
						(dataObj as MapMonsterObj).Hide(true);
					else
						dataObj.Hide();
				}
			}
			
			// Outside the death paths the new object is adopted, even when CreateDataObj returned
			// null.
			if (!monsterDeath && !campsiteDead && !allianceCampsiteDead)
				dataObj = obj;
		}
		
		if (dataObj != null && !monsterDeath && !campsiteDead && !allianceCampsiteDead)
			dataObj.Show(this.vo, currentMoveState);
		
		// Reading effect spawns the explore effect if needed, so every Show clears it.
		if (null != effect)
			effect.Clear();
		
		if (dataObj is MapRenderObj)
			(dataObj as MapRenderObj).UpdateColor(color);
		
		// 如果立即需要传送，则隐藏土墙显示
		if (this.vo.isShowTeleportAni)
		{
			if (this.vo.isCity)
			{
				HideCastleState();
				((INotifier)Facade.Instance).SendNotification(new RelocateCityNotication(false));
			}
			
			// Cleared so that the hide and the relocate notification happen once per flag.
			this.vo.isShowTeleportAni = false;
		}
	}
	
	IMapBaseObj CreateDataObj()
	{
		IMapBaseObj res = null;
		
		if (vo.IsEmpty)
			res = deco;
		else
		{
			switch ((MapTypeConstants)vo.obj_type)
			{
			case MapTypeConstants.CITY:
				res = castle;
				break;
			case MapTypeConstants.FOOD:
			case MapTypeConstants.WOOD:
			case MapTypeConstants.STONE:
			case MapTypeConstants.ORE:
			case MapTypeConstants.GOLD:
				res = this.res;
				break;
			case MapTypeConstants.RESIDE:
				res = reside;
				break;
			case MapTypeConstants.MONSTER:
				if (vo.IsFogTower)
					res = towerObj;
				else if (vo.IsMapMerchant || vo.IsMapMerchantStation)
					res = merchantObj;
				else
					res = monsterObj;
				break;
			case MapTypeConstants.THRONE:
				res = kingCastle;
				break;
			case MapTypeConstants.THRONE_TOWER:
				res = throneTower;
				break;
			case MapTypeConstants.ALLIANCE_BUILDING:
				res = buildingObj;
				break;
			case MapTypeConstants.CAMPSITE:
			case MapTypeConstants.ALLIANCE_CAMPSITE:
				res = campsiteObj;
				break;
			}
		}
		
		// An obj_type not listed above returns null; Show then hides the old object and leaves
		// dataObj null.
		return res;
	}
	
	public void setMonsterProgress()
	{
		if (dataObj != null && dataObj is MapMonsterObj)
			(dataObj as MapMonsterObj).setMonsterProgress();
	}
	
	public void SetMonsterState(int startX, int startY, int state)
	{
		if (dataObj != null && dataObj is MapMonsterObj)
			(dataObj as MapMonsterObj).SetMonsterState(startX, startY, state);
	}
	
	public void ShowCastleState()
	{
		if (dataObj != null && dataObj is MapCastleObj)
		{
			(dataObj as MapCastleObj).setStates();
		}
		// castle and res are read through their getters, so these checks spawn the objects if none
		// are held. Each object is hidden when it has no level or name to show for the type.
		if (vo.IsEmpty)
			castle.Hide();
		else
		{
			MapTypeConstants type = (MapTypeConstants)vo.obj_type;
			
			if (!res.showLevel(type))
				res.Hide(); 
			
			if (!castle.showName(type))
				castle.Hide();
		}
	}
	
	public void Move(int state, float time, float height)
	{
		if (dataObj is IMoveObj)
		{
			(dataObj as IMoveObj).Move(state, time, height);
			currentMoveState = state;
		}
	}
	
	public void HideCastleState()
	{
		// Only the type of dataObj is checked; the castle getter supplies the parts, and each part
		// is deactivated only if it is active.
		if (dataObj is MapCastleObj)
		{
			if (castle.safeMask.gameObject.activeSelf)
				castle.safeMask.gameObject.SetActive(false);
			
			if (castle.fire.activeSelf)
				castle.fire.SetActive(false);
			
			if (castle.lblGroup.activeSelf)
				castle.lblGroup.SetActive(false);
			
			if (castle.lblName.gameObject.activeSelf)
				castle.lblName.gameObject.SetActive(false);
		}
	}
	
	public void PlayTeleportAnim()
	{
		if (dataObj is MapCastleObj)
		{			
			(dataObj as MapCastleObj).castle.GetComponent<CityTeleportAnimation>().play();
		}
	}
	
	public void ResetTeleportAnim()
	{
		if (dataObj is MapCastleObj)
		{
			(dataObj as MapCastleObj).castle.GetComponent<CityTeleportAnimation>().reset();
		}
	}
	
	public void PlayAllianceBuildingAnim()
	{
		if (dataObj is MapBuildingObj)
		{
			(dataObj as MapBuildingObj).GetComponent<CityTeleportAnimation>().play();
		}
	}
	
	public void ResetAllianceBuildingAnim()
	{
		if (dataObj is MapBuildingObj)
		{
			(dataObj as MapBuildingObj).GetComponent<CityTeleportAnimation>().reset();
		}
	}
	
	public void PlayInvokeAllianceBuildingAnim()
	{
		// These check the cell type rather than dataObj, so they reach buildingObj, spawning it if
		// needed, even before Show has made it current.
		if (IsAllianceBuilding)
			buildingObj.GetComponent<CityTeleportAnimation>().AlliedCityPlay();
	}
	
	public void ResetInvokeAllianceBuildingAnim()
	{
		if (IsAllianceBuilding)
			buildingObj.GetComponent<CityTeleportAnimation>().reset();
	}
	
	bool isMonsterDeath(){
		return MonsterProxy.Instance.isMonsterDeath(preMonsterTypeID, preMonsterHP);
	}
	protected void delayHideMonster(){
		dataObj.Hide();
		// preCurrentObj is the object chosen by the Show call that scheduled this one; it is shown
		// with the current data and move state.
		dataObj = preCurrentObj;
		dataObj.Show(vo, currentMoveState);
		preMonsterTypeID = -1;
	}
	
	public void PriviewSkin(int itemId)
	{
		if (IsCastle)
			castle.PriviewSkin(itemId);
	}
	
	public void CancelPreviewSkin()
	{
		if (IsCastle)
			castle.CancelPreviewSkin();
	}
	
	public void Play(HexCell cell, ApiReceiveRewardsVO rewards)
	{
		effect.Play(cell, rewards);
	}
	
	bool IsCastle
	{
		get
		{
			return (vo != null) && (vo.obj_type == (int)MapTypeConstants.CITY);
		}
	}
	
	bool IsAllianceBuilding
	{
		get
		{
			return (vo != null) &&(vo.obj_type == (int)MapTypeConstants.ALLIANCE_BUILDING);
		}
	}
	
	private bool IsCampsiteDead()
	{
		// A level of -1 marks the campsite as dead.
		if (vo.obj_type == (int) MapTypeConstants.CAMPSITE && vo.level == -1)
		{
			return true;
		}
		return false;
	}
	
	private bool IsAllianceCampsiteDead()
	{
		if (vo.obj_type == (int) MapTypeConstants.ALLIANCE_CAMPSITE && vo.level == -1)
		{
			return true;
		}
		return false;
	}
}
