/*
 * Draws a collapsible minimap with markers for the player's city, the camera view, alliance
 * members, merchants, alliance buildings and throne towers, on cells indexed 0 to 799 per axis.
 * Map cells become local UI positions through one formula: SIDE_BLANK, plus the cell times
 * cellSize, plus half a cell, with y growing downward. getCellPositionbyViewPos inverts that
 * formula for taps. A TweenPosition slides the panel between its from and to positions, and
 * OnTweenFinish sets isExtend, which gates the per-frame view and player tracking in Update.
 * Opening calls setData, which clears the cloned markers and rebuilds them when the alliance
 * position request completes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GKServer;
using GKClient;
using SELSAVIO.I18N;
using SELSAVIO.APP_VERSION;

public class MiniMapView : MonoBehaviour
{
	/// <summary>
	/// Its size sets the cell scale in Awake; in the Arabic build it is mirrored horizontally.
	/// </summary>
	public BoxCollider mapCollider;
	public UITexture throneTexture;
	public UIButton playerPostionBtn;
	public UIButton allianceMemberPostionBtn;
	public UIButton allianceLeaderPostionBtn;
	public UIButton merchantPositionBtn;
	public UIButton merchantStationPositionBtn;
	public UIButton alliancebuilding_position;
	public Transform viewPostionTrans;
	public Transform buildingPositionTrans;
	public UIButton showResourceBtn;
	public GameObject resourceObject;
	public UILabel resLevel0Label, resLevel1Label, resLevel2Label, resLevel3Label, resLevel4Label;
	public UISprite resLevel0Bg, resLevel1Bg, resLevel2Bg, resLevel3Bg, resLevel4Bg;
	public UILabel kingdomNameLabel;
	public UISprite flag;
	public List<UISprite> towers;

	/// <summary>
	/// Margin in UI units on each side of the map area; GetAllianceMemberMapPosComplete also uses
	/// it as the minimum map distance between two alliance markers.
	/// </summary>
	private const int SIDE_BLANK = 20;
	
	private TweenPosition tweenPos;
	private bool isInitUI;
	private bool isShowResource = false;
	private bool isExtend;
	private bool isViewTweenPlay;
	
	/// <summary>
	/// UI units per map cell, derived in Awake from the collider size.
	/// </summary>
	private Vector2 cellSize;
	private Vector2 halfCellSize;

	/// <summary>
	/// Kingdom id for which the name label and flag were last built; -1 forces a build on the first
	/// frame.
	/// </summary>
	private int preKid = -1;
	private Camera chromeCamera;
	/// <summary>
	/// Last drawn camera-center and city cells, so the markers move only when these change.
	/// </summary>
	private int preCenterX;
	private int preCenterY;
	private int prePlayerX;
	private int prePlayerY;
	
	private TweenScale viewTween;
	
	
	/// <summary>
	/// Clones made per refresh; Clear destroys them all before setData builds new ones.
	/// </summary>
	public List<UIButton> memberPosList = new List<UIButton>();
	public List<UIButton> merchantPosList = new List<UIButton> ();
	public List<UIButton> buildingPosList = new List<UIButton> ();
	
	
	
	public void Awake()
	{
		// Each background is sized 29 units wider than its label.
		resLevel0Bg.width = resLevel0Label.width + 29;
		resLevel1Bg.width = resLevel1Label.width + 29;
		resLevel2Bg.width = resLevel2Label.width + 29;
        resLevel3Bg.width = resLevel3Label.width + 29;
		resLevel4Bg.width = resLevel4Label.width + 29;


        if (AppVersion.IS_ARABIC_VERSION)
        {
            mapCollider.transform.localScale = new Vector3(-1, 1, 1);
            mapCollider.transform.localPosition = new Vector3(545, mapCollider.transform.localPosition.y, 0);
        }

		tweenPos = GetComponent<TweenPosition>();
		// Records the collapsed position as the tween's start; initData and OnClickExtend compare
		// against it.
		tweenPos.from = transform.localPosition;
		Vector3 mapColliderSize = mapCollider.size;
		// The usable area is the collider minus a margin on both sides, divided into 799 steps; a
		// collider 840 wide gives (840 - 40) / 799, about 1.0013 units per cell.
		cellSize.x = (mapColliderSize.x - SIDE_BLANK * 2) / 799;
		cellSize.y = (mapColliderSize.y - SIDE_BLANK * 2) / 799;
		halfCellSize = cellSize * 0.5f;

		viewTween = viewPostionTrans.GetComponent<TweenScale>();
		showResourceBtn.gameObject.SetActive(false);

	
		initData();
	}
	
	public void Update()
	{
		// Exceptions from the proxies are logged and the rest of the frame is skipped.
		try {
			if (ServerProxy.Instance == null) {
				return;
			}
			
			// The city marker is shown only while the viewed kingdom is the player's own.
			if (GKGameVO.CurrentKid != GKGameVO.kid) 
			{
				if (playerPostionBtn.gameObject.activeInHierarchy) 
				{
					playerPostionBtn.gameObject.SetActive (false);
				}
			} else if (!playerPostionBtn.gameObject.activeInHierarchy) {
				playerPostionBtn.gameObject.SetActive (true);
			}
			
			// Rebuilds the header when the viewed kingdom changes or the king's flag differs from
			// the shown sprite.
			if (preKid != GKGameVO.CurrentKid || flag.spriteName != ServerProxy.Instance.GetCurrentServerVO().KingFlag.ToString()) 
			{
				var info = ServerProxy.Instance.GetCurrentServerVO();
				if (info.HasKing) {
					kingdomNameLabel.text = string.Format ("{0}#{1}\n{2}", info.kingdomName, info.world_id, info.king_player_name);
					flag.spriteName = info.KingFlag.ToString();
					flag.gameObject.SetActive (true);

					Vector3 kingdomNameLabelPos = kingdomNameLabel.transform.localPosition;
					Vector3 flagPos = flag.transform.localPosition;
					// Places the flag beside the label: with a label 100 wide and a flag 40 wide,
					// the flag sits 80 units right of the label's x.
					flagPos.x = kingdomNameLabelPos.x + (kingdomNameLabel.width  + flag.width) *0.5f + 10;
					flag.transform.localPosition = flagPos;
				} else {
					kingdomNameLabel.text = string.Format ("{0}#{1}", info.kingdomName, info.world_id);
					flag.gameObject.SetActive (false);
				}
				
				preKid = GKGameVO.CurrentKid;
			}
			
			// While collapsed, only the header above is kept current.
			if (!isExtend) {
				return;
			}
			
			setViewPosition();
			
			setPlayerPosition();

            if (AppVersion.IS_ARABIC_VERSION)
            {
                kingdomNameLabel.transform.localScale = Vector3.one;
                resLevel0Label.transform.localScale = Vector3.one;
                resLevel1Label.transform.localScale = Vector3.one;
                resLevel2Label.transform.localScale = Vector3.one;
                resLevel3Label.transform.localScale = Vector3.one;
                resLevel4Label.transform.localScale = Vector3.one;
            }
		} catch (Exception ex) {
			Debug.Log (ex.Message);
		}
	}
	
	public void initData()
	{
		gameObject.SetActive(true);
		
		// Label texts are set once; later calls only reset the position and the resource
		// visibility.
		if (!isInitUI)
		{
			isInitUI = true ;
			resLevel0Label.text = I18n.T("resource.zone.level.value", new Dictionary<string, object>() { {"level", 1 }});
			resLevel1Label.text = I18n.T("resource.zone.level.value", new Dictionary<string, object>() { {"level", 2 }});
			resLevel2Label.text = I18n.T("resource.zone.level.value", new Dictionary<string, object>() { {"level", 3 }});
			resLevel3Label.text = I18n.T("resource.zone.level.value", new Dictionary<string, object>() { {"level", 4 }});
			resLevel4Label.text = I18n.T("resource.zone.level.value", new Dictionary<string, object>() { {"level", 5 }});
		}

		// Snaps the panel to the collapsed position unless it is expanded.
		if (!isExtend)
		{
			transform.localPosition = tweenPos.from;
		}
		
		setResourceView();
	}
	
	public void hideData()
	{
		gameObject.SetActive(false);
	}
	
	public void setData()
	{
		// Old markers are destroyed at once; new ones appear only when the asynchronous member
		// request returns.
		Clear ();

		NetProxy.Instance.GetAllianceMemberListMapPos(GetAllianceMemberMapPosComplete);
		setResourceView();
		setThroneTower();
	}

	void setThroneTower ()
	{
		var throneVO = ThroneBattleProxy.Instance.GetThroneInfoByKid(GKGameVO.CurrentKid);
		
		// Markers map to tower types in pairs: markers 0 to 3 read type 0 slot 0, type 0 slot 1,
		// type 1 slot 0 and type 1 slot 1.
		for (int i = 0; i < towers.Count; ++i) {
			// per type is towertype
			int type = i / 2;
			// per index is towers index
			int index = i % 2;
			var tower = throneVO.towerTypes[type].towers[index];
			towers[i].transform.localPosition = MapCoordToViewPos (tower.localX, tower.localY);
		}
	}
	
	private void GetAllianceMemberMapPosComplete(List<AllianceMemberMapPosVO> list, List<ApiMapViewPoint> merchantList)
	{
		// Members are drawn only for the player's own kingdom, so a reply that arrives after
		// switching kingdoms is dropped.
		if(GKGameVO.CurrentKid != GKGameVO.kid)
		{
			return;
		}
		
		if (list.Count > 0)
		{
			// Sorts by alliance_pos, highest first.
			list.Sort((AllianceMemberMapPosVO a, AllianceMemberMapPosVO b) => 
			          {
				if (a.alliance_pos > b.alliance_pos) 
				{
					return -1;
				} else if (a.alliance_pos == b.alliance_pos){
					return 0;
				}
				
				return 1;
			});
			
			// The player's own entry moves to the front so that it wins the spacing pass below.
			AllianceMemberMapPosVO myPos = null;
			for (int i = 0; i < list.Count; ++i) 
			{
				if (list[i].id == PlayerProxy.Instance.playerId) {
					myPos = list[i];
					list.RemoveAt(i);
					break;
				}
			}
			
			if (myPos != null) {
				list.Insert(0, myPos);
			}
			
			// Drops every entry closer than SIDE_BLANK map units to an earlier one, so among
			// overlapping markers the player's own entry stays, then the highest alliance_pos.
			for (int i = 0; i < list.Count; i++) 
			{
				for (int j = list.Count - 1; j >= 0; j--) {
					if (list[i] != list[j])
					{
						if (Utils.GetGeneralDistance(new Vector2(list[i].x, list[i].y), new Vector2(list[j].x, list[j].y)) < SIDE_BLANK)
						{		
							list.RemoveAt (j);
						}
					}
				}
			}
			
			for (int i = 0; i < list.Count; ++i)
			{
				// The player's own entry gets no clone, because the city marker already shows it.
				if (list[i].id != PlayerProxy.Instance.playerId) 
				{
					// Every rank except 5 gets a cloned member button; rank 5 reuses the single
					// leader button, which Clear hides again.
					if (list[i].alliance_pos != 5)
					{
						var dupicatePos = Instantiate(allianceMemberPostionBtn) as UIButton; 
						dupicatePos.GetComponent<MapPos>().x = list[i].x;
						dupicatePos.GetComponent<MapPos>().y = list[i].y;
						// Assigning transform.parent keeps the world transform and changes the
						// local scale, so the template's local scale is saved and restored.
						Vector3 ls = dupicatePos.transform.localScale;
						dupicatePos.transform.parent = playerPostionBtn.transform.parent;
						dupicatePos.transform.localScale = ls;
						dupicatePos.gameObject.SetActive(true);
						// Cell (10, 5) with 1.0-unit cells lands at (20 + 10 + 0.5, -20 - 5 - 0.5)
						// = (30.5, -25.5).
						dupicatePos.transform.localPosition = new Vector2(SIDE_BLANK + list[i].x * cellSize.x + halfCellSize.x, -SIDE_BLANK - list[i].y * cellSize.y - halfCellSize.y);
						memberPosList.Add(dupicatePos);
					} else {
						allianceLeaderPostionBtn.gameObject.SetActive(true);
						allianceLeaderPostionBtn.GetComponent<MapPos>().x = list[i].x;
						allianceLeaderPostionBtn.GetComponent<MapPos>().y = list[i].y;
						allianceLeaderPostionBtn.transform.localPosition = new Vector2(SIDE_BLANK + list[i].x * cellSize.x + halfCellSize.x, -SIDE_BLANK - list[i].y * cellSize.y - halfCellSize.y);
					}
				}
			}
		}
		
		if (merchantList.Count > 0) {
			for (int i=0; i< merchantList.Count; i++) {
				ApiMapViewPoint view = merchantList [i];
				// Stations and ordinary merchants clone different templates but share the
				// positioning and the merchant list.
				bool isMerchantStation = MonsterProxy.Instance.isMapMerchantStation (view.type_id);
				UIButton merchantPos;
				if(isMerchantStation){
					merchantPos = Instantiate(merchantStationPositionBtn) as UIButton; 
				}
				else{
					merchantPos = Instantiate(merchantPositionBtn) as UIButton; 
				}
				merchantPos.GetComponent<MapPos>().x = view.x;
				merchantPos.GetComponent<MapPos>().y = view.y;
				Vector3 ls = merchantPos.transform.localScale;
				merchantPos.transform.parent = playerPostionBtn.transform.parent;
				merchantPos.transform.localScale = ls;
				merchantPos.gameObject.SetActive(true);						
				merchantPos.transform.localPosition = new Vector2(SIDE_BLANK + view.x * cellSize.x + halfCellSize.x, -SIDE_BLANK - view.y * cellSize.y - halfCellSize.y);
				merchantPosList.Add(merchantPos);
			}
		}


		List<MapViewPoint> vp = MapFogProxy.Instance.GetViewPointByType(MapViewPointType.ALLIANCE_BUILDING);
		if(vp != null && vp.Count>0)
		{
			for (int i=0; i< vp.Count; i++) {
					// Only entries with non-negative coordinates and typeid 1 get a marker.
					if(vp[i].x >= 0 && vp[i].y >= 0 && vp[i].typeid == 1 ){

						UIButton allianceBuilding = Instantiate(alliancebuilding_position) as UIButton;
						allianceBuilding.GetComponent<MapPos>().x = vp[i].x;
						allianceBuilding.GetComponent<MapPos>().y = vp[i].y;

						Vector3 ls = allianceBuilding.transform.localScale;
						allianceBuilding.transform.parent = buildingPositionTrans.parent;
						allianceBuilding.transform.localScale = ls;
						allianceBuilding.gameObject.SetActive(true);
						allianceBuilding.transform.localPosition = new Vector2(SIDE_BLANK + vp[i].x * cellSize.x + halfCellSize.x, -SIDE_BLANK - vp[i].y * cellSize.y - halfCellSize.y);
						buildingPosList.Add(allianceBuilding);
					}
			}
		}

	}
	
	public void OnTweenFinish()
	{
		// Reverse means the panel has just collapsed; isExtend turns on only after a forward slide
		// ends, so tracking starts once the panel is fully open.
		if (tweenPos.direction == AnimationOrTween.Direction.Reverse)
		{
			clearData();
			isExtend = false;
			showResourceBtn.gameObject.SetActive(false);
		} else {
			isExtend = true;
			showResourceBtn.gameObject.SetActive(true);
		}
	}
	
	public void OnClickExtend()
	{
		// A click while the panel is between its two positions matches neither branch and is
		// ignored.
		if (transform.localPosition == tweenPos.from)
		{
			show();
		} else if (transform.localPosition == tweenPos.to)
		{
			hide();
		}
	}
	
	public void OnClickShowResource () {
		isShowResource = !isShowResource;
		
		setResourceView();
	}

	public void OnClickShowTowerList ()
	{

	}

	public void OnClickTowerPosition (GameObject go)
	{
		// The clicked marker is found by its GameObject and mapped to a tower type and slot the
		// same way as in setThroneTower.
		int index = towers.FindIndex(s => s.gameObject == go);

		var throneVO = ThroneBattleProxy.Instance.GetThroneInfoByKid(GKGameVO.CurrentKid);
		int type = index / 2;
		// per index is towers index
		int towerIndex = index % 2;
		var tower = throneVO.towerTypes[type].towers [towerIndex];
		towers[index].transform.localPosition = MapCoordToViewPos (tower.localX, tower.localY);
		MapProxy.Instance.GoToMap (tower.localX, tower.localY, GKGameVO.CurrentKid, true, null);
	}

	public void OnClickPlayerPosition ()
	{
		MapProxy.Instance.GoToMap (CityProxy.Instance.City.xCoord, CityProxy.Instance.City.yCoord, GKGameVO.CurrentKid);
	}

	public void OnClickAllianceMemberPosition (GameObject obj)
	{
		MapPos pos = obj.GetComponent<MapPos> ();
		MapProxy.Instance.GoToMap (pos.x, pos.y, GKGameVO.CurrentKid);
	}
	
	public void OnClickMerchantPosition (GameObject obj)
	{
		MapPos pos = obj.GetComponent<MapPos> ();
		MapProxy.Instance.GoToMap (pos.x, pos.y, GKGameVO.CurrentKid);
	}

	public void OnClickAllianceBuildingPosition (GameObject obj)
	{
		MapPos pos = obj.GetComponent<MapPos> ();
		MapProxy.Instance.GoToMap (pos.x, pos.y, GKGameVO.CurrentKid);
	}

	public void OnClickMiniMap ()
	{
		// Reacts only when the left mouse button is released.
		if (Input.GetMouseButtonUp (0)) {
			Hit(Input.mousePosition);
		}
	}
	
	public void OnTweenFinished()
	{
		isViewTweenPlay = false;
	}

	public void OnClickThrone()
	{
		MapProxy.Instance.GoToMap(MapVO.MIDDLE.x, MapVO.MIDDLE.y, GKGameVO.CurrentKid, true, null);
	}

	/// <summary>
	/// Moves the view marker to the tapped point and converts it back to a cell clamped to 0..799.
	/// It then jumps the map there and snaps the marker to the cell's center.
	/// </summary>
	public void Hit(Vector2 position) 
	{       
		if (chromeCamera == null)
		{
			chromeCamera = MainGame.Instance.chrome.chromeCamera;
		}
		
		Vector3 world = chromeCamera.ScreenToWorldPoint(position);
		viewPostionTrans.position = world;
		Vector3 tempPos = viewPostionTrans.localPosition;
		viewPostionTrans.localPosition = tempPos;
		
		Vector2 p = getCellPositionbyViewPos();
		// Convert.ToInt32 rounds to the nearest integer with ties to even, so 10.5 becomes 10 and
		// 11.5 becomes 12.
		int x = Convert.ToInt32(Mathf.Clamp(p.x, 0, 799));
		int y = Convert.ToInt32(Mathf.Clamp(p.y, 0, 799));
		
		MapProxy.Instance.GoToMap(x, y, GKGameVO.CurrentKid);
		setViewPositionbyCell(x, y);
	}

	public void show()
	{
		tweenPos.PlayForward();
		clearData();
		setData();
	}
	
	public void hide()
	{
		tweenPos.PlayReverse();
	}
	
	public bool isShow()
	{
		return this.gameObject.activeSelf;
	}
	
	public void clearData()
	{

	}
	
	private void setPlayerPosition()
	{
		if (CityProxy.Instance == null) {
			return;
		}
		
		int playerX = CityProxy.Instance.City.xCoord;
		int playerY = CityProxy.Instance.City.yCoord;
		
		if (prePlayerX != playerX || prePlayerY != playerY) {
			Vector3 pos = playerPostionBtn.transform.localPosition;
			pos.x = SIDE_BLANK + playerX * cellSize.x + halfCellSize.x;
			pos.y = -SIDE_BLANK - playerY * cellSize.y - halfCellSize.y;
			playerPostionBtn.transform.localPosition = pos;
			prePlayerX = playerX;
			prePlayerY = playerY;
		}
	}
	
	private void setViewPosition()
	{
		MapCoord center = MainGame.Instance.map.hexLayer.center;
		// The camera center is wrapped into the 0..799 range before comparing, so only a change of
		// cell moves the view marker.
		int x = Utils.NormalizeIndex(center.x, 800);
		int y = Utils.NormalizeIndex(center.y, 800);
		
		if (x != preCenterX || y != preCenterY) {
			setViewPositionbyCell(x, y);
			preCenterX = x;
			preCenterY = y;
		}
	}

	private Vector3 MapCoordToViewPos (int localX, int localY)
	{
		float x = SIDE_BLANK + localX * cellSize.x + halfCellSize.x;
		float y = -SIDE_BLANK - localY * cellSize.y - halfCellSize.y;
		return new Vector3(x, y);
	}
	
	/// <summary>
	/// 通过格子设置小地图的位置
	/// </summary>
	private void setViewPositionbyCell(int localX, int localY)
	{
		Vector3 pos = viewPostionTrans.localPosition;
		pos.x = SIDE_BLANK + localX * cellSize.x + halfCellSize.x;
		pos.y = -SIDE_BLANK - localY * cellSize.y - halfCellSize.y;
		viewPostionTrans.localPosition = pos;
		playTween();
	}
	
	private void setViewPositionbyLocal(float x, float y)
	{
		Vector3 pos = viewPostionTrans.localPosition;
		pos.x = SIDE_BLANK + x / cellSize.x * cellSize.x + halfCellSize.x;
		pos.y = -SIDE_BLANK - (-y) / cellSize.y * cellSize.y - halfCellSize.y;
		viewPostionTrans.localPosition = pos;
		playTween();
	}
	
	/// <summary>
	/// Inverse of setViewPositionbyCell: a marker at (30.5, -25.5) with 1.0-unit cells gives cell
	/// (10, 5), which can be fractional between centers.
	/// </summary>
	private Vector2 getCellPositionbyViewPos()
	{
		Vector3 locPos = viewPostionTrans.localPosition;
		// Uses the same margin, cell size and half-cell offset as setViewPositionbyCell.
		
		
		return new Vector2((locPos.x - SIDE_BLANK - halfCellSize.x) / cellSize.x,  (-locPos.y - SIDE_BLANK - halfCellSize.y) / cellSize.y);
	}
	
	private void setResourceView()
	{
		resourceObject.SetActive(isShowResource);
	}
	
	/// <summary>
	/// The pulse restarts only after OnTweenFinished clears the flag, so moves made during a pulse
	/// do not restart it.
	/// </summary>
	private void playTween()
	{
		if (!isViewTweenPlay) {
			viewTween.ResetToBeginning();
			viewTween.PlayForward();
			isViewTweenPlay = true;
		}
	}
	

	/// <summary>
	/// Destroys every cloned marker and hides the shared leader button; the templates themselves
	/// stay.
	/// </summary>
	private void Clear ()
	{
		for (int i = 0; i < memberPosList.Count; i++) {
			Destroy(memberPosList[i].gameObject);
		}
		memberPosList.Clear ();

		allianceLeaderPostionBtn.gameObject.SetActive (false);
		for (int i = 0; i < merchantPosList.Count; i++) {
			Destroy(merchantPosList[i].gameObject);
		}
		merchantPosList.Clear ();

		for (int i = 0; i < buildingPosList.Count; i++) {
			Destroy(buildingPosList[i].gameObject);
		}
		buildingPosList.Clear ();
	}
}
