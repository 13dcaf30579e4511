/*
 * Renders a hex world map around a camera and drives panning, inertia, zoom, taps and march-line
 * following over it. The camera position decides a clamped centre coordinate. From that centre,
 * DisplayHex collects the on-screen and near-screen coordinates and moves HexCell objects between
 * displayList and a pooled queue, so cells are reused instead of created. Cells that need
 * redrawing go onto MapProxy queues, and LateUpdate drains those a few per frame. Update collects
 * per-frame flags from motion, inertia and march following, then runs them in a fixed order: move
 * camera, recentre, clamp the camera, sync tiles, announce the resource zone, request map data.
 * Requests and moves leave through the moveHandler and requestMapDataHandler events; taps leave
 * through clickTerrainHandler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GKClient;
using GK.Hex;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using System.Threading;

using System;

/// <summary>
/// Awake must run before any move or tap. It calls Init, which sets layout, mapvo and the gesture
/// handler, and it builds mPlane, which GetWorldPos needs.
/// </summary>
public class HexLayer : MonoBehaviour {
	/// <summary>
	/// 最小缩放
	/// </summary>
	public float ScaleMin { get; set; }
	/// <summary>
	/// 最大缩放
	/// </summary>
	public float ScaleMax { get; set; }
	public SelectCell selectCell;
	public MapGround ground;
	public MapWaterManager waterManager;
	public Camera curCamera;

	public MarchLineContainer marchLine;
	public HexCell hexCellPrefab;

	/// <summary>
	/// Not read anywhere in this class apart from being reassigned in initSetting.
	/// </summary>
	private float BASE_DPI = 326; //参考苹果手机PPI
	public const bool IS_NOT_SCALE_TILE = false;

	/// <summary>
	/// Viewport-space rectangle used by InViewPortRect to catch cells just outside the screen. The
	/// x and y limits run from xMin/yMin up to width/height, so with the default values a point
	/// counts when it lies strictly between -0.5 and 1.2 on each axis.
	/// </summary>
	public Rect viewPortRect = new Rect (-0.5f, -0.5f, 1.2f, 1.2f);


	/// <summary>
	/// Cells currently placed on the map. DisplayHex rebuilds this list each time the centre
	/// changes.
	/// </summary>
	public List<HexCell> displayList = new List<HexCell> ();
	/// <summary>
	/// Inactive cells kept for reuse. addDisplayPool caps the queue at cacheMax and destroys any
	/// cell beyond that.
	/// </summary>
	private Queue<HexCell> displayPool = new Queue<HexCell> ();
	private class DisplayData {
		public bool dirty;
		public GameObject obj;
		public HexCell tile;
		public MapCoord localCoord = new MapCoord();
		public MapCoord worldCoord = new MapCoord();
	}

	private bool isInitSetting = false;
	/// <summary>
	/// Half-extents of the rectangle of coordinates scanned by DisplayHex. initSetting recomputes
	/// them from the design screen size.
	/// </summary>
	private int radiusX = 6;
	private int radiusY = 5;
	/// <summary>
	/// (2*radiusX+1)*(2*radiusY+1), the most coordinates DisplayHex can scan; used as the pool cap.
	/// </summary>
	private int cacheMax = 170;
	private int addDisplayPoolCount;
	/// <summary>
	/// Sentinel far outside any server range. Because _lastCenter starts at it, the first
	/// SyncTilesPosition always rebuilds the display, and resetHexCell uses the same value to park
	/// pooled cells.
	/// </summary>
	public const int LAST_CENTER_X = 2147483547;
	public const int LAST_CENTER_Y = 2147483547;
	private MapCoord _lastCenter = new MapCoord(LAST_CENTER_X, LAST_CENTER_Y);

	private MapVO mapvo;
	private int cameraAngle = 90;
	private int cameraHeight = 375;
	//各等级资源区消息显示
	private int currentLevel = -1;
	/// <summary>
	/// Cells already reseeded during the current Explore tween, each mapped to the obj_type it had
	/// when first reached. The dictionary is cleared when the tween ends.
	/// </summary>
	Dictionary<HexCell, int> viewedHexcell = new Dictionary<HexCell, int>();
	
	// 用于存储客户端可视范围内的hex
    private Dictionary<Hex, MapCoord> screenDic = new Dictionary<Hex, MapCoord>();
    // 用于存储客户端视线外的hex
    private Dictionary<Hex, MapCoord> outScreenDic = new Dictionary<Hex, MapCoord>();
    /// <summary>
    /// Temporary map from world coordinate to a cell that DisplayHex keeps, so addDisplay can reuse
    /// it rather than take a pooled one. It is emptied at the end of every DisplayHex.
    /// </summary>
    private Dictionary<MapCoord, HexCell> displayDic = new Dictionary<MapCoord, HexCell>();
    /// <summary>
    /// Fills displayList with cacheMax new cells after clearing it. Cells already in the list are
    /// dropped from it without being pooled or destroyed.
    /// </summary>
    public void InitDisplay() {
		this.displayList.Clear ();
		for (int i=0; i<this.cacheMax; i++) {
			displayList.Add(InstantiateHexCell());
		}
	}

	MapLayout layout;
	private MapViewGesture gesture;
	/// <summary>
	/// World x and y of the centre at the last map-data request. Move and Update measure drag
	/// distance from here to decide when to ask for fresh data.
	/// </summary>
	private int[]moveCenter = new int[2];
	
    public void Awake()
    {
        Init();
        // Plane through the ground with a normal along the ground's local down. GetWorldPos
        // projects screen points onto it.
        mPlane = new Plane(ground.transform.rotation * Vector3.down, ground.transform.position);
    }
    /// <summary>
    /// Fraction of inertia speed kept each frame in Loop.
    /// </summary>
    float friction = 0.85f;
    Vector3 moveTran = Vector3.zero;
	Vector3 moveCameraDelta = Vector3.zero;
	/// <summary>
	/// Order matters: initSetting sets the scale limits and radii first, and selectCell and ground
	/// are given the layout only after it has been read from MapProxy.
	/// </summary>
	private void Init() {
		initSetting ();
        mapvo = MapProxy.Instance.MapVO;
        scale = 1f;
        layout = MapProxy.Instance.Layout;
        transform.localPosition = Vector3.zero;
		MainGame.Instance.chrome.showLoadingIndicate(false);
        gesture = new MapViewGesture(this);
		this.center = new MapCoord (0, 0);
		this.selectCell.Init (layout);
		this.ground.Init (layout);
    }
    public void SetGestureEnabled(bool isEnabled) {
        gesture.IsEnabled = isEnabled;
    }
    public event EventHandler moveHandler;
	public event EventHandler requestMapDataHandler;
	/// <summary>
	/// Zoom is stored as the orthographic size over cameraHeight. With cameraHeight 375, a scale of
	/// 1.2 gives an orthographic size of 450.
	/// </summary>
	public float scale {
		get { return this.curCamera.orthographicSize / this.cameraHeight; }
		set { this.curCamera.orthographicSize = this.cameraHeight * value; }
	}
    /// <summary>
    /// Tilts the camera to cameraAngle and places it cameraHeight above the target cell. With
    /// isTween the move takes tweenTime seconds and recomputes position each tween step; otherwise
    /// it jumps. Either way it then requests map data and runs callback. Only the direct jump sends
    /// SWITCH_WORLD_OK while FTE is unfinished. isClear is not read.
    /// </summary>
    public void RecenterMap(int worldX, int worldY, bool isTween = false, Action callback = null, bool isClear = true, float tweenTime = 0.5f) {
		this.curCamera.transform.localRotation = Quaternion.Euler(this.cameraAngle, 0, 0);
		waterManager.Init ();
        Vector3 to = layout.MapCoordToWorldPosition (worldX, worldY) + CameraOffset;
        if (isTween) {
			GoTween tween = Go.to(this.curCamera.transform, tweenTime, new GoTweenConfig().localPosition(to, false).setEaseType(GoEaseType.Linear).setIterations(1));
			tween.setOnUpdateHandler((AbstractGoTween key)=>{
				this.initPosition();
			} ); 	
			tween.setOnCompleteHandler((AbstractGoTween key) => {
				// Snapping to the exact target before the final sync makes the end state match the
				// direct jump even if the tween stopped short.
				this.curCamera.transform.localPosition = to;
				this.initPosition();
				this.doRequestMapDataHandler();
				if (null != callback) {
					callback();
				}
			});			
        } else {
            this.curCamera.transform.localPosition = to;
            this.initPosition ();
            this.doRequestMapDataHandler ();
            if (null != callback) {
                callback ();
            }
            if (!PlayerProxy.Instance.FTEComplete) {
                Facade.Instance.SendNotification (new DefaultNotication("SWITCH_WORLD_OK"));
            }
        }
    }
    /// <summary>
    /// setMoveCenter here resets the drag-distance baseline to the new centre, so the next Move
    /// measures from the recentred spot.
    /// </summary>
    private void initPosition() {
        waterManager.InitPosition ();            
        Center ();
        SyncPosition ();
		this.setMoveCenter (Utils.timeStamp());
    }

	private void SyncPosition() {
		SyncTilesPosition ();
		SyncGroundPosition (true);
	}

	void ClearDisplay() {
		this.displayList.ForEach ((HexCell h) => {
			this.addDisplayPool(h);
		});
		this.displayList.Clear ();
	}

	/// <summary>
	/// Camera sits cameraHeight units straight above the point it looks at, so subtracting this
	/// offset gives the ground point under the camera.
	/// </summary>
	Vector3 CameraOffset{
		get { return new Vector3(0, this.cameraHeight, 0); }
	}
	
	/// <summary>
	/// The display is rebuilt only when the centre coordinate changes, so dragging within one cell
	/// costs nothing. Tiles are skipped entirely while mapvo is null.
	/// </summary>
	void SyncTilesPosition() {
		if (this.mapvo != null) {
			if (_lastCenter.x != center.x || _lastCenter.y != center.y) {
				DisplayHex (this.center.x, this.center.y);
				_lastCenter = this.center;				
			}
		}
	}

	/// <summary>
	/// Resetting to the sentinel forces the next SyncTilesPosition to rebuild the display even if
	/// the centre has not moved.
	/// </summary>
	public void resumeLastCenter() {
		this._lastCenter = new MapCoord (LAST_CENTER_X, LAST_CENTER_Y);
	}
	/// <summary>
	/// Returns 'x' clamped to the current server's x range.
	/// </summary>
	int ClampCoordX(int x) {
        ServerVO vo = ServerProxy.Instance.GetCurrentServerVO ();
        return Mathf.Clamp (x, vo.minX, vo.maxX);
	}
	
	/// <summary>
	/// Returns 'y' clamped to the current server's y range.
	/// </summary>
	int ClampCoordY(int y) {
        ServerVO vo = ServerProxy.Instance.GetCurrentServerVO ();
        return Mathf.Clamp (y, vo.minY, vo.maxY);
	}

	int ClampCenterCoordX(int x) {
		ServerVO vo = ServerProxy.Instance.GetCurrentServerVO ();
		return Mathf.Clamp (x, vo.minX, vo.maxX);
	}
	
	int ClampCenterCoordY(int y) {
        ServerVO vo = ServerProxy.Instance.GetCurrentServerVO ();
        return Mathf.Clamp (y, vo.minY, vo.maxY);
	}
	private int preCoordX = 0;
	private int preCoordY = 0;
	private int r = 0;
	private int viewX = 0;
	private int viewY = 0;
	Action callback;

	public MapCoord center{get;set;}

	/// <summary>
	/// Converts the ground point under the camera to a map coordinate and clamps it to the server
	/// range to get center. The clamping and assignment only happen when the raw coordinate differs
	/// from the last one, which keeps center stable while the camera stays in one cell. The kingdom
	/// lookup uses the unclamped coordinate, and a change from GKGameVO.CurrentKid posts the
	/// localized kingdom name before the new id is stored.
	/// </summary>
	public void Center() {
		if (ServerProxy.Instance == null) {
			return;
		}
		Vector3 camretPos = this.curCamera.transform.localPosition - CameraOffset;

		int[] pixel = layout.PixelToMapCoord (camretPos);
		if (preCoordX != pixel [0] || preCoordY != pixel [1]) {
			int x = ClampCenterCoordX(pixel[0]);
			int y = ClampCenterCoordY(pixel[1]);
			center = new MapCoord (x, y);
			preCoordX = pixel[0];
			preCoordY = pixel[1];	
		}

        int kid = ServerProxy.Instance.GetKingDomOrOwnByWorldCoord (pixel[0], pixel[1]);

		if (kid != GKGameVO.CurrentKid) { //是否在王国檔位切换处，否则显示文字
            Dictionary<string, object> args = new Dictionary<string, object> () {
				{"number", kid}
			};
			string kingdomName = I18n.T ("common.kingdom.name", args);	
			Facade.Instance.SendNotification(new TransferIconNotification(kingdomName));
		}
		GKGameVO.CurrentKid = kid;
    }
	private bool isUpdateCenter = false;
	private bool isUpdateRequestMapDataHandler = false;
	private const int SHOW_DATALAYER_STEP = 6;
	/// <summary>
	/// Spreads cell redraws over frames. At most SHOW_DATALAYER_STEP data layers, and at most
	/// MapProxy.updateQueueCount base fog layers, are shown per frame; anything left stays queued
	/// for the next frame.
	/// </summary>
	void LateUpdate() {
		int i = 0;
		while (MapProxy.Instance.dataLayerQueue.Count > 0 && i < SHOW_DATALAYER_STEP) {
			MapProxy.Instance.dataLayerQueue.Dequeue().ShowDataLayer();
			i++;
		}
		i = 0;
		Queue<HexCell> fogQueue = MapProxy.Instance.fogLayerQueue;
		int fogLimit = MapProxy.Instance.updateQueueCount;
		while(fogQueue.Count > 0 && i < fogLimit) {
			fogQueue.Dequeue ().ShowBaseFogLayer ();
			i++;
		}
	}



	/// <summary>
	/// With currentLevel back at -1, the next ShowResourceBound only records the level and does not
	/// announce it.
	/// </summary>
	public void Hide() {
		currentLevel = -1;
	}

	/// <summary>
	/// Reseeds every displayed cell from mapvo and queues each for redraw, then lets MapProxy set
	/// its queue count with no argument.
	/// </summary>
	public void Refresh() {
		foreach(var item in displayList) {
			item.Seed(mapvo.GetCell(item.worldx, item.worldy), false);
			MapProxy.Instance.AddUpdateQueue(item);
		}
        MapProxy.Instance.setUpdateQueueCount ();
    }
    /// <summary>
    /// Starts an iTween value tween from 1 to r over one second, after delayplay seconds. iTween
    /// calls ontweenupdate by name with the current value and then oncomplete, so those two method
    /// names must stay as written.
    /// </summary>
    public void Explore(int x, int y, int r, Action callback = null, float delayplay = 0) {
        this.callback = callback;
        viewX = x;
        viewY = y;
        this.r = r;
        Hashtable ht = new Hashtable();
        ht["from"] = 1;
        ht["to"] = r;
		ht["time"] = 1;
        ht["delay"] = delayplay;
        ht["easetype"] = iTween.EaseType.linear;
        ht["looptype"] = iTween.LoopType.none;
        ht["onupdate"] = "ontweenupdate";
        ht["onupdatetarget"] = gameObject;
        ht["oncomplete"] = "oncomplete";
        ht["oncompletetarget"] = gameObject;
        iTween.ValueTo(gameObject, ht);
    }

    /// <summary>
    /// Reseeds each displayed cell once, as soon as the growing radius r around (viewX, viewY) in
    /// local coordinates reaches it. viewedHexcell stops a cell from being queued again on later
    /// tween steps.
    /// </summary>
    private void ontweenupdate(int r) 
    {
        foreach (var item in displayList)
        {
            if (!viewedHexcell.ContainsKey(item) && Utils.IsInViewPoint(viewX, viewY, item.localX, item.localY, r))
            {
                viewedHexcell.Add(item, item.obj_type);
                item.Seed (mapvo.GetCell (item.worldx, item.worldy), false);
                MapProxy.Instance.AddUpdateQueue(item);
            }
        }
        MapProxy.Instance.setUpdateQueueCount ();
    }

    void oncomplete() 
    {
        viewedHexcell.Clear();
        if (null != callback) {
            callback();
        }
    }
	
	/// <summary>
	/// Scans a rectangle of (2*radiusX+1) by (2*radiusY+1) coordinates around the given world
	/// centre. Coordinates are sorted into screenDic or outScreenDic; cells still inside either set
	/// are kept, the rest go back to the pool, and a cell is then placed for every collected
	/// coordinate. The move event fires only when isMove is set.
	/// </summary>
	private void DisplayHex(int worldX, int worldY, bool isMove = true) {
        screenDic.Clear();
        MapCoord c = new MapCoord (worldX, worldY);
        screenDic.Add(c.HexCoord, c);
        // Each (radius, qradius) pair mirrors to up to four coordinates. On the centre row (radius
        // 0) or the centre column (qradius 0), two of the four coincide, so only two are checked.
        // For example, radius 0 and qradius 2 around (10, 4) checks (8, 4) and (12, 4), while
        // radius 1 and qradius 2 checks (8, 3), (12, 3), (8, 5) and (12, 5).
        for (int radius = 0; radius <= radiusY; radius++) {
			int r0 = worldY - radius;
			int r1 = worldY + radius;
			for (int qradius = 0; qradius <= radiusX; qradius++) {
				int q0 = worldX - qradius;
				int q1 = worldX + qradius;
				if(radius==0 && qradius==0) { continue;}
                if (r0 == r1 && q0 != q1) {
                    checkMapCoord(q0, r0);
                    checkMapCoord(q1, r0);                                                                                                       
				}
                else if (r0 != r1 && q0 == q1) {
                    checkMapCoord(q0, r0);
                    checkMapCoord(q0, r1);
				}
                else {
                    checkMapCoord(q0, r0);
                    checkMapCoord(q1, r0);
                    checkMapCoord(q0, r1);
                    checkMapCoord(q1, r1);
				}
			}
		} 
        // The decrement and increment cancel, so i stays 0 and each pass reads and removes the
        // front cell; the loop ends when displayList is empty.
        for (int i = 0; i < displayList.Count; i--, i++) {
            HexCell cell = displayList[i];
            Hex worldCoord = cell.WorldCoord.HexCoord;
            // A cell still inside the scanned area is parked in displayDic so addDisplay can reuse
            // it unchanged; any other cell is reset and pooled.
            if (outScreenDic.ContainsKey(worldCoord) || screenDic.ContainsKey(worldCoord)) {
                displayDic.Add(cell.WorldCoord, cell);
            } else {
                addDisplayPool(cell);
            }
            displayList.Remove(cell);
		} 

        foreach (KeyValuePair<Hex, MapCoord> hexinfo in screenDic) {
            addDisplay (hexinfo.Value);
        }
        foreach (KeyValuePair<Hex, MapCoord> hexinfo in outScreenDic) {
            addDisplay (hexinfo.Value);            
        }
        outScreenDic.Clear();
        displayDic.Clear ();
        // The on-screen count is passed to MapProxy; LateUpdate reads MapProxy.updateQueueCount as
        // its per-frame fog limit.
        MapProxy.Instance.setUpdateQueueCount(screenDic.Count);		
        if(isMove){
            UpdateMapEvent evt = getUpdateMapEvent(worldX, worldY, screenDic);      
            moveHandler(this ,evt);
        }
    }

    //为了解决卡顿，减少hex循环中做加、减、乘、除等计算与赋值操作
    private void checkMapCoord(int q, int r) {
        // Coordinates that belong to no kingdom are never displayed.
        if (!ServerProxy.Instance.HaveKingDomByWorldCoord (q, r)) {
            return;
        }
        Vector3 worldPos = layout.MapCoordToWorldPosition (q, r);
        // Points offset by 173 on x and 200 on z either side of the cell position. They let a cell
        // whose centre is off screen still count as near-screen when one of these points falls
        // inside viewPortRect.
        Vector3 vl = worldPos - new Vector3 (173, 0, 0);
        Vector3 vu = worldPos + new Vector3 (0, 0, 200);
        Vector3 vr = worldPos + new Vector3 (173, 0, 0);
        Vector3 vb = worldPos - new Vector3 (0, 0, 200);
        if (InScreenRect (worldPos)) {
            MapCoord coord = new MapCoord (q, r);
            screenDic.Add (coord.HexCoord, coord);
        } else if (InViewPortRect (worldPos) || InViewPortRect (vl) || InViewPortRect (vu) || InViewPortRect (vr) || InViewPortRect (vb)) {
            MapCoord mapcoord = new MapCoord (q, r);
            outScreenDic.Add (mapcoord.HexCoord, mapcoord);
        }       
    }

	/// <summary>
	/// Places a cell at mapcoord. A cell kept by DisplayHex is reused as is. Otherwise a pooled or
	/// new cell is named from the normalized coordinates, positioned, seeded from mapvo and queued
	/// for redraw. Either way the cell is added to displayList and activated.
	/// </summary>
	private void addDisplay(MapCoord mapcoord)
	{
        HexCell cell = null;
        if (displayDic.ContainsKey(mapcoord)) {
            cell = displayDic[mapcoord];
        } else {            
            var pos = layout.MapCoordToWorldPosition (mapcoord.x, mapcoord.y);
            var name = Utils.NormalizeIndex (mapcoord.x, 800) + "_" + Utils.NormalizeIndex (mapcoord.y, 800);                                                               
            cell = getHexCellFromPool();
            cell.name = name;
            cell.setWorldCoord(mapcoord);
            cell.transform.localPosition = pos;
            cell.worldPos = pos;
            cell.Seed(mapvo.GetCell(cell.worldx, cell.worldy), false);
            // The data layer stays hidden until LateUpdate dequeues the cell from dataLayerQueue and
            // calls ShowDataLayer. This keeps a reused cell from briefly showing its previous
            // contents.
            if (cell.dataLayer.gameObject.activeSelf) {
                cell.dataLayer.gameObject.SetActive(false);
            }
            MapProxy.Instance.AddUpdateQueue(cell);
        }
        displayList.Add(cell);
        if (!cell.gameObject.activeSelf) {
            cell.gameObject.SetActive(true);
        }
    }
    
    private bool InViewPortRect(Vector3 worldPos) {
        Vector3 viewPortPoint = curCamera.WorldToViewportPoint(worldPos);
        return viewPortPoint.x > viewPortRect.xMin 
            && viewPortPoint.x < viewPortRect.width 
            && viewPortPoint.y > viewPortRect.yMin
            && viewPortPoint.y < viewPortRect.height ;        
    }

    /// <summary>
    /// True only strictly inside the camera viewport, 0 to 1 on both axes; points on the border
    /// count as off screen.
    /// </summary>
    public bool InScreenRect(Vector3 worldPos) {
        Vector3 viewPortPoint = curCamera.WorldToViewportPoint(worldPos);
        return viewPortPoint.x > 0
            && viewPortPoint.x < 1
            && viewPortPoint.y > 0
            && viewPortPoint.y < 1;
    }

    /// <summary>
    /// Re-centres a very large ground plane under center and sets its texture to tile 8 times, so
    /// the ground always covers the view. isCenter is not read.
    /// </summary>
    void SyncGroundPosition(bool isCenter = true)
    {            
        int cameraDistance = 8;
        int groundScale = 8192;
        ground.transform.localScale = new Vector3(groundScale * 100, 1, groundScale * 100);      
        ground.GetComponent<Renderer>().material.mainTextureScale = new Vector2(cameraDistance, cameraDistance);
        Vector3 originpos = layout.MapCoordToWorldPosition(center.x, center.y);
        ground.transform.localPosition = originpos;
        waterManager.updateWaterPosition();
    }

	/// <summary>
	/// Reseeds the displayed cells matching the updated local coordinates; cells not currently
	/// displayed are skipped. More than 12 updates use MapProxy's default queue count, fewer pass
	/// their own count.
	/// </summary>
	public void UpdateMapData(List<MapCellVO> updataList) {
		foreach(var mapdata in updataList) {
			HexCell h = FindCell(mapdata.localX, mapdata.localY);
			if(h != null) {
				h.Seed(mapvo.GetCell(h.worldx, h.worldy), false);
				MapProxy.Instance.AddUpdateQueue(h);
			} 
		}
        if (updataList.Count > 12)
        {
            MapProxy.Instance.setUpdateQueueCount();
        }
        else {
            MapProxy.Instance.setUpdateQueueCount (updataList.Count);
        }
        // A single resource update on the cell the player last tapped reselects that cell, then
        // clears currentSelectCell so this happens only once.
        if (updataList.Count == 1 && updataList[0].isResource && currentSelectCell != null && currentSelectCell.localX == updataList[0].localX && currentSelectCell.localY == updataList[0].localY) {
			this.SelectCell (FindCell (updataList[0].localX, updataList[0].localY));
            currentSelectCell = null;
        }
	}

	/// <summary>
	/// Linear search of displayList by local coordinate; returns null when no displayed cell
	/// matches.
	/// </summary>
	public HexCell FindCell(int localX, int localY) {
		return this.displayList.Find ((HexCell h) => {
			return h.localX == localX && h.localY == localY;
				});
	}
	#region 移动
	/// <summary>
	/// Begins a drag. It hides the selection, stops inertia and march following, and, if no request
	/// baseline has been set yet (still 0,0), records the current centre as one.
	/// </summary>
	public void OnMoveBegin() {
		this.selectCell.Show (null);
		this.shouldRequestJson = false;
		this.loop = false;
		this.speedX = 
		this.speedY = 0; 
		StopFollowMarchLine ();
        if (moveCenter [0] == 0 && moveCenter [1] == 0) {
            setMoveCenter(Utils.timeStamp());
        }
	}

	bool isMoveCamera = false;
	const float TIME_DELAY = 0.4f;
    private float _touchangle;
    public float touchAngle {
        get { return _touchangle; }
    }
	/// <summary>
	/// Converts both screen points to ground points and uses their difference as the camera step
	/// and as the inertia speed. Because Update moves the camera by minus this delta, the ground
	/// follows the finger. Map data is requested once the centre has drifted more than 9 cells from
	/// the baseline and 800 ms have passed since the last request. For example, a drift of (7, 7)
	/// gives 98, which is over 81, so it qualifies.
	/// </summary>
	public void Move(Vector2 currPos, Vector2 lastPos) {
        // Drag direction in degrees, measured counterclockwise from the screen x axis, in the
        // range -180 to 180.
        _touchangle = (float)(Math.Atan2(currPos.y - lastPos.y, currPos.x - lastPos.x) * 180.0f / Math.PI);
        Vector3 delta = GetWorldPos(currPos) - GetWorldPos(lastPos);
        speedX = delta.x;
        speedY = delta.z;
        isMoveCamera = true;
        moveCameraDelta = delta;
        isUpdateCenter = true;
        isLimitedCamera = true;
        isUpdateSyncPosition = true;
        isShowResourceBound = true;
        int x = center.x - moveCenter [0];
        int y = center.y - moveCenter [1];
        long currTimeStamp = Utils.timeStamp ();
        if (x * x + y * y > REQUEST_MAPDATA_DISTANCE*REQUEST_MAPDATA_DISTANCE && currTimeStamp - requestMapDataTime > 800) {
            setMoveCenter(currTimeStamp);
            isUpdateRequestMapDataHandler = true;
        }
    }
    /// <summary>
    /// 资源区等级信息显示
    /// </summary>
    private void ShowResourceBound() {       
		int x = Utils.NormalizeIndex (center.x, 800);
		int y = Utils.NormalizeIndex (center.y, 800);
        int level = MapProxy.Instance.GetResourceBound(x, y);
        if (currentLevel == -1) {
            currentLevel = level;
        } else if(currentLevel != level){
        	currentLevel = level;
            Dictionary<string, object> args = new Dictionary<string, object> () {
				{"level", level}
			};
        	string resInfo = I18n.T ("resource.zone.level.value", args);	
            Facade.Instance.SendNotification(new TransferIconNotification(resInfo));
		}
	}
    const int REQUEST_MAPDATA_DISTANCE = 9;
    long requestMapDataTime = 0;
    private bool isInvokeBuildingAnimation = false;
    private bool isPlayBuildingAnimation = false;
    AllianceBuildingVO vo = null;
	int buildingX = 0;
	int buildingY = 0;
    /// <summary>
    /// Records the request time and the centre that later drag distances are measured from.
    /// </summary>
    void setMoveCenter(long currTimeStamp) {
        requestMapDataTime = currTimeStamp;
        moveCenter [0] = center.x;
        moveCenter [1] = center.y;
    }

    bool isUpdateSyncPosition = false;
	bool isLimitedCamera = false;
    bool isShowResourceBound = false;
    /// <summary>
    /// Runs once per frame. Pending building animations retry until their cell is displayed with
    /// the matching type. The action flags are then cleared, so only flags set after that point in
    /// this call take effect. After that come inertia-end data checks, gestures, march following
    /// and Loop, and finally the flagged steps run in order. MoveCamera must come before Center,
    /// and Center before LimitedCamera and SyncPosition, because each step reads the camera or
    /// centre left by the one before.
    /// </summary>
    public void Update() {
        if (isPlayBuildingAnimation && vo != null) {
            HexCell item = FindCell (buildingX, buildingY);
            if (item != null && item.obj_type == (int)MapTypeConstants.ALLIANCE_BUILDING) {
                item.PlayAllianceBuildingAnim ();
                isPlayBuildingAnimation = false;
                vo = null;
            }                    
        }
        if (isInvokeBuildingAnimation && vo != null) {
            HexCell item = FindCell (buildingX, buildingY);
            if (item != null && item.obj_type != (int)MapTypeConstants.ALLIANCE_BUILDING) {
                item.PlayInvokeAllianceBuildingAnim ();
                isInvokeBuildingAnimation = false;
                vo = null;
            }                    
        }
        isUpdateCenter = false;
        isUpdateRequestMapDataHandler = false;
        isUpdateSyncPosition = false;
        isLimitedCamera = false;
        isShowResourceBound = false;
        isMoveCamera = false;
        // Set when inertia stops. The lower threshold of 6 cells (36 squared) applies here, with
        // no time limit.
        if (shouldRequestJson) {
			shouldRequestJson = false;
            int x = center.x - moveCenter [0];
			int y = center.y - moveCenter [1];
            int requestMapDataDistance = 6;
            if(x * x + y * y > requestMapDataDistance * requestMapDataDistance) {
                setMoveCenter(Utils.timeStamp());
                isUpdateCenter = true;
                isUpdateRequestMapDataHandler = true;
            }
        }
        if(gesture != null) {
            gesture.Update();
        }
		
		// While following a line, the camera is placed on it without syncing, and the sync and
		// data request happen through the flags below.
		if (marchLine.currentMarchLine != null) {
            FollowMarchLine(marchLine.currentMarchLine, false);
            isUpdateCenter = true;
            isUpdateRequestMapDataHandler = true;
            isUpdateSyncPosition = true;
        }
        int state = Loop();		
        if (state == 1) {
            isUpdateCenter = true;
        } else if (state == 2) {
            isUpdateCenter = true;
            isUpdateSyncPosition = true;
            isMoveCamera = true;
            isLimitedCamera = true;
        }
        if (isMoveCamera) {
            MoveCamera (-moveCameraDelta);
        }
        if (isUpdateCenter) {
            Center ();
        }
        if (isLimitedCamera) {
            LimitedCamera ();
        }
        if (isUpdateSyncPosition) {
            SyncPosition ();
        }
        if (isShowResourceBound) {
            ShowResourceBound ();
        }
        if (isUpdateRequestMapDataHandler) {
            doRequestMapDataHandler ();
        }
    }

    /// <summary>
    /// Returns 1 on the frame inertia stops, 2 while it is still decaying, and 3 when inertia is
    /// off. Speed falls by friction each frame: starting from 1.0, 0.85 to the 15th power is about
    /// 0.087, so the 16th call returns 1.
    /// </summary>
    private int Loop() {
        if (loop) {
            if (Mathf.Abs(speedX) < 0.1 && Mathf.Abs(speedY) < 0.1) {
                loop = false;
                shouldRequestJson = true;
                return 1;
            }
            speedX *= friction;
            speedY *= friction;
            moveCameraDelta = new Vector3(speedX, 0, speedY);
            return 2;
        }
        return 3;
    }

    /// <summary>
    /// Unlike RecenterMap, this does not reset the drag baseline or clamp the camera. lastPos is
    /// not read.
    /// </summary>
    public void MoveWorldPos(Vector3 currPos, Vector3 lastPos) {
        Debug.Log("MoveWorldPos");
        this.curCamera.transform.localRotation = Quaternion.Euler(this.cameraAngle, 0, 0);
        this.curCamera.transform.localPosition = currPos + CameraOffset;
        this.waterManager.Goto ();
        Center ();
        SyncPosition ();
        doRequestMapDataHandler ();
    }

    public void MoveCameraPos(Vector3 pos) {
        Debug.Log("MoveCameraPos");
        this.curCamera.transform.position = pos;
        Center ();
        SyncPosition ();
        doRequestMapDataHandler ();
    }

    /// <summary>
    /// Only x and z of trans are applied, so the camera height never changes during panning.
    /// </summary>
    void MoveCamera(Vector3 trans)
	{
        moveTran.x = trans.x;
        moveTran.z = trans.z;
		Vector3 to = this.curCamera.transform.localPosition;
        to += moveTran;
        this.curCamera.transform.localPosition = to;
	}
    /// <summary>
    /// Clamps the camera's x and z between the world positions of the server range corners, lifted
    /// by CameraOffset. When center sits on an edge row or column of the range, the limits touching
    /// that edge are replaced by the centre cell's own position.
    /// </summary>
    private void LimitedCamera() 
    {
		if (ServerProxy.Instance == null) {
			return;
		}
        ServerVO vo = ServerProxy.Instance.GetCurrentServerVO ();        
        int minX = vo.minX;
        int maxX = vo.maxX;
        int minY = vo.minY;
        int maxY = vo.maxY;
        MapCoord minYCoord = new MapCoord (minX, minY);
        MapCoord minXCoord = new MapCoord (maxX, minY);
        MapCoord maxXCoord = new MapCoord (minX, maxY);
        MapCoord maxYCoord = new MapCoord (maxX, maxY);
        Vector3 MinX_MinY = layout.MapCoordToWorldPosition (minYCoord.x, minYCoord.y) + CameraOffset;
        Vector3 Min_Y_Min_X = layout.MapCoordToWorldPosition (minXCoord.x, minXCoord.y) + CameraOffset;
        Vector3 MaxX_MaxY = layout.MapCoordToWorldPosition (maxYCoord.x, maxYCoord.y) + CameraOffset;
        Vector3 Max_Y_Max_X = layout.MapCoordToWorldPosition (maxXCoord.x, maxXCoord.y) + CameraOffset;
        if (center.y == minY) {
			MinX_MinY = layout.MapCoordToWorldPosition (center.x, center.y) + CameraOffset;
            Min_Y_Min_X = layout.MapCoordToWorldPosition (center.x, center.y) + CameraOffset;
        }
        if (center.x == maxX) {
			MaxX_MaxY = layout.MapCoordToWorldPosition (center.x, center.y) + CameraOffset;
            Min_Y_Min_X = layout.MapCoordToWorldPosition (center.x, center.y) + CameraOffset;
        }
        if (center.x == minX) {
			MinX_MinY = layout.MapCoordToWorldPosition (center.x, center.y) + CameraOffset;
            Max_Y_Max_X = layout.MapCoordToWorldPosition (center.x, center.y) + CameraOffset;
        }
        if (center.y == maxY) {
			MaxX_MaxY = layout.MapCoordToWorldPosition (center.x, center.y) + CameraOffset;
            Max_Y_Max_X = layout.MapCoordToWorldPosition (center.x, center.y) + CameraOffset;
        }
        Vector3 cameraPos = this.curCamera.transform.localPosition;
        cameraPos.x = Mathf.Clamp (cameraPos.x, MinX_MinY.x, MaxX_MaxY.x);
        cameraPos.z = Mathf.Clamp (cameraPos.z, Max_Y_Max_X.z, Min_Y_Min_X.z);
        this.curCamera.transform.localPosition = cameraPos;
    }

    /// <summary>
    /// Stores the request; Update plays it once the cell at these local coordinates is displayed as
    /// an alliance building. It shares vo and the coordinates with PlayInvokeBuildingAnimation, so
    /// a later call replaces an earlier pending one.
    /// </summary>
    public void PlayBuildingAnimation(AllianceBuildingVO vo, int localX, int localY)
	{
        isPlayBuildingAnimation = true;
        this.vo = vo;
        buildingX = localX;
        buildingY = localY;
    }

    public void PlayInvokeBuildingAnimation(AllianceBuildingVO vo, int localX, int localY)
	{
        isInvokeBuildingAnimation = true;
        this.vo = vo;
        buildingX = localX;
        buildingY = localY;
    }

    public bool isFollowingLine {
        get {
            return this._isFollowingLine;
        }
    }

    /// <summary>
    /// Posts the line's current position, reusing a pooled notification when MapProxy has one, then
    /// places the camera over that position. With isCenter false the caller is left to recentre,
    /// sync and request data.
    /// </summary>
    public void FollowMarchLine(MarchLine line, bool isCenter = true) {
        UpdateMenuListPosNotification evt = MapProxy.Instance.getFromUmlpnPool();
        if (evt == null) {
            evt = new UpdateMenuListPosNotification(line.currentPos, line);
        } else {
            evt.pos = line.currentPos;
            evt.obj = line;
        }
        Facade.Instance.SendNotification(evt);
        this.curCamera.transform.localRotation = Quaternion.Euler(this.cameraAngle, 0, 0);
		this.curCamera.transform.localPosition = line.currentPos + CameraOffset;
		this.waterManager.Goto ();
        if (isCenter) {
            Center ();
            SyncPosition ();
            doRequestMapDataHandler ();
        }
    }
	private bool _isFollowingLine = false;
	public void StartMarchLine(MarchLine marchLine) {
		this._isFollowingLine = true;	
		this.marchLine.currentMarchLine = marchLine;
	}

	public void StopFollowMarchLine() {
		this._isFollowingLine = false;
		this.marchLine.currentMarchLine = null;
	}
	
	/// <summary>
	/// 横放移动时测量速度
	/// </summary>	
	private float speedX;
	/// <summary>
	/// 纵放移动时测到速度
	/// </summary>	
	private float speedY;
	
	bool shouldRequestJson = false;
    /// <summary>
    /// Turns on inertia, which Loop decays each frame from the last drag speed.
    /// </summary>
    public void OnMoveEnd() {
        loop = true;
    }

	/// <summary>
	/// 惯性循环判断
	/// </summary>
	bool loop = false;
	HexCell currentSelectCell;
	/// <summary>
	/// Only casts the ray when the first UI camera accepts mouse or touch input; only layers in the
	/// map camera's culling mask can be hit.
	/// </summary>
	public void Hit(Vector2 position) {
		Ray ray = this.curCamera.ScreenPointToRay(position);
		RaycastHit raycastHit;
		var cam = UICamera.list[0];
		if (cam.useMouse || cam.useTouch) {
			if (Physics.Raycast(ray, out raycastHit, float.PositiveInfinity, this.curCamera.cullingMask)) {
				HitSlot(raycastHit);
			}
		}
	}

	/// <summary>
	/// A hit on any child of an object named "king" is redirected to the displayed cell at
	/// MapVO.MIDDLE. Only cells with map data are selected and reported through
	/// clickTerrainHandler.
	/// </summary>
	private void HitSlot(RaycastHit raycastHit) {		
		int worldx = 0, worldy = 0;
		HexCell cell = null;
		if (raycastHit.transform.parent.name == "king") {
			cell = FindCell (MapVO.MIDDLE.x, MapVO.MIDDLE.y);
		} else {
			cell = raycastHit.transform.GetComponent<HexCell> ();
		}
		if (cell == null) {
			return;		
		}
		cell.SendMessage ("ClickSlot", 0, SendMessageOptions.DontRequireReceiver);
        worldx = cell.worldx;
		worldy = cell.worldy;
        MapCellVO vo = mapvo.GetCell(worldx, worldy);
		// The middle tile's obj_type is set to THRONE on every tap, before the click event is
		// raised.
		if (vo != null && vo.localX == MapVO.MIDDLE.x && vo.localY == MapVO.MIDDLE.y) {
			vo.obj_type = (int)MapTypeConstants.THRONE;
		}
	    if (vo != null) {
	        this.SelectCell (cell);
	        currentSelectCell = cell;
	        UpdateMapEvent getdatafromchatevent = getUpdateMapEvent(worldx, worldy, null, vo);
	        getdatafromchatevent.worldPos = cell.transform.position;
	        this.clickTerrainHandler(this, getdatafromchatevent);
	    }
	}


	public event EventHandler clickTerrainHandler;
    /// <summary>
    /// 选择大地图元素
    /// </summary>
    /// <param name="cell"></param>
	public void SelectCell(HexCell cell) {
		this.selectCell.Show (cell.tile);
	}
	#endregion
    /// <summary>
    /// Multiplies the current zoom and clamps it to ScaleMin..ScaleMax. For example, 1.4 times 1.2
    /// gives 1.68, which is clamped to 1.5. refresh is not read.
    /// </summary>
    public void Scale(float acscale, bool refresh = true) {		
		scale = this.scale * acscale;		
		scale = Mathf.Clamp(scale, ScaleMin , ScaleMax );
	}

	public void TweenScale(float scale) {
		this.scale = scale;
	}

	Plane mPlane;
    
	/// <summary>
	/// Builds a point in camera-local space, offset from the screen centre and at half the screen
	/// height in depth. It casts from the camera through that point onto mPlane. When the ray
	/// misses the plane it returns Vector3.zero, which Move would treat as a real point.
	/// </summary>
	Vector3 GetWorldPos(Vector2 screenPos)
	{
        float depth = (float)Screen.height / 2;
        Vector3 screenPoint = new Vector3(screenPos.x - Screen.width / 2f, screenPos.y - Screen.height / 2f, depth);
        Vector3 worldPoint = curCamera.transform.TransformPoint(screenPoint);
        Ray ray = new Ray(curCamera.transform.position, worldPoint - curCamera.transform.position);
        float rayDistance = 0f;
		if(mPlane.Raycast(ray, out rayDistance))
		{
            return ray.GetPoint(rayDistance);
		}
        return Vector3.zero;
	}

    public MapLayout Layout {
		get{ return this.layout; }
	}

	public void UpdateMarch(List<MarchLineVO> list) {
		this.marchLine.UpdateMarchLine (list, layout);
	}

	public void RemoveMarch(MarchLineVO marchline) {
        marchLine.RemoveMarch(marchline.obj_id);
    }

    public void SetMapVO(MapVO mapVO) {
        this.mapvo = mapVO;
    }

    public bool isMapLoading {
        get;
        set;
    }

    public void UpdateMapMonster()
    {
        foreach (var item in displayList)
        {
            if (item.isMonster)
            {
                item.setMonsterProgress();
            }
        }
    }

    void OnDestroy()
    {
        MapProxy.Instance.clearUpdateQueue();
        MapProxy.Instance.ClearMessage();
    }

    /// <summary>
    /// Runs only once per instance. For the default 1334 by 750 design size and ScaleMax 1.5:
    /// radiusX is ceil(2001/346.4 + 0.5) = 7, radiusY is ceil(923/300 + 1) = 5, cacheMax is 15 × 11
    /// = 165, and addDisplayPoolCount is ceil(3.3) = 4.
    /// </summary>
    public void initSetting(){
   		if (isInitSetting) {
            return;
        }
        BASE_DPI = 326; //参考苹果手机PPI
		this.ScaleMin = 1f;
        this.ScaleMax = 1.5f;
        int designScreenHeight = 1334;
		int designScreenWidth = 750;
		if (ScreenInfo.IsFullScreen) {
			designScreenHeight = ScreenInfo.currDesignWidth;
		}			
        this.radiusX = Mathf.CeilToInt ((float)designScreenHeight * ScaleMax / 346.4f + .5f);        
		this.radiusY = Mathf.CeilToInt ((designScreenWidth * ScaleMax - 202f) / 300f + 1);
        this.cacheMax = (this.radiusX * 2 + 1) * (this.radiusY * 2 + 1);
        this.addDisplayPoolCount = Mathf.CeilToInt (0.02f  * this.cacheMax);
        this.isInitSetting = true;
    }
    
    /// <summary>
    /// Warms the pool in the background by calling setDisplayPool every 0.02 seconds; IsInvoking
    /// prevents a second schedule.
    /// </summary>
    public void initDisplayPool(){
        this.initSetting ();
        
    	if (!IsInvoking ("setDisplayPool")) {
			InvokeRepeating ("setDisplayPool", 0.02f, 0.02f);
		}
    }
	/// <summary>
	/// Adds addDisplayPoolCount cells per tick until the pool holds cacheMax, then cancels itself
	/// on the next tick. With 4 cells per tick and a cap of 165, tick 42 fills the pool and
	/// destroys its 3 extras, and tick 43 stops.
	/// </summary>
	public void setDisplayPool () {
		if(displayPool.Count < this.cacheMax){
			for(int i = 0 ; i < this.addDisplayPoolCount; i++)
			{
				HexCell cell = InstantiateHexCell();
				addDisplayPool(cell);
			}
		} else {
			this.stopInitDisplayPool ();
		}
	}
	public void stopInitDisplayPool ()
	{
		if (IsInvoking ("setDisplayPool")) {
			CancelInvoke ("setDisplayPool");
		}
	}

	/// <summary>
	/// The pool never grows past cacheMax; surplus cells are destroyed instead of kept.
	/// </summary>
	private void addDisplayPool(HexCell h)
	{
		if(displayPool.Count < this.cacheMax){
			resetHexCell(h);
			displayPool.Enqueue(h);
		} else {
			GameObject.Destroy(h.gameObject);
		}
	}

    /// <summary>
    /// Falls back to a new instance when the pool is empty, so a display rebuild never runs out of
    /// cells.
    /// </summary>
    private HexCell getHexCellFromPool()
    {
        HexCell h = null;
        if (displayPool.Count > 0)
        {
            h = displayPool.Dequeue();
        }
        else
        {
            h = InstantiateHexCell();            
        }
        return h;
    }

    private HexCell InstantiateHexCell()
    {
        HexCell h = (HexCell)GameObject.Instantiate(hexCellPrefab);
        h.transform.parent = transform;
        h.transform.Reset();
        return h;
    }

    /// <summary>
    /// Hides the cell, parks it at the sentinel coordinate and clears its animations, so a reused
    /// cell starts blank.
    /// </summary>
    private void resetHexCell(HexCell h) 
    {
        h.gameObject.SetActive(false);
        h.setWorldCoord(2147483547, 2147483547);
        h.name = "dirty";
        h.ResetTeleportAnim();
        h.ResetAllianceBuildingAnim();
        h.ResetInvokeAllianceBuildingAnim();
    }

	/// <summary>
	/// Destroys pooled cells and all march line objects; cells in displayList are left untouched.
	/// </summary>
	public void clearHexCell()
	{        
        while (displayPool.Count > 0)
        {
            GameObject go = displayPool.Dequeue().gameObject;
            GameObject.Destroy(go);
        }
        foreach (var item in marchLine.marchLineDic)
        {
            GameObject go = marchLine.marchLineDic[item.Key].gameObject;
            GameObject.Destroy(go);
        }
        marchLine.marchLineDic.Clear();
    }

    #region thread message
    /// <summary>
    /// Requests data for the current centre on the calling thread.
    /// </summary>
    private void doRequestMapDataHandler() {     
        UpdateMapEvent evt = getUpdateMapEvent(this.center.x, this.center.y);       
        evt.isThread = false;
        requestMapDataHandler(this ,evt);
    }

    /// <summary>
    /// Reuses a pooled event when MapProxy has one and overwrites its coordinates, visible set and
    /// cell data; otherwise it builds a new one.
    /// </summary>
    private UpdateMapEvent getUpdateMapEvent(int x, int y, Dictionary<Hex, MapCoord> visibleDic = null, MapCellVO vo = null) {
        UpdateMapEvent evt = MapProxy.Instance.getFromUmePool();
        if (evt == null) {
            evt = new UpdateMapEvent(x, y, GKGameVO.CurrentKid, visibleDic, vo);
        } else {
            evt.worldX = x;
            evt.worldY = y;
            evt.localX = Utils.NormalizeIndex(evt.worldX, 800);
            evt.localY = Utils.NormalizeIndex(evt.worldY, 800);
            evt.screenDic = visibleDic;
            evt.vo = vo;
        }       
        return evt;
    }
    #endregion

    #region thread 
    private Thread requestThread;
    /// <summary>
    /// Init the thread
    /// </summary>
    [Obsolete]
    void InitThread() {  
        if (requestThread == null) {              
            requestThread = new Thread(new ThreadStart(ThreadRun));
            requestThread.Start(); 
        }         
    }
       
    [Obsolete]
    void ThreadRun() {
        while(isThreadRun) {
            if(threadQueue.Count > 0) {
                threadQueue.Dequeue().Invoke();
                Thread.Sleep(20);
            } else {               
                Thread.Sleep(500);
            }
        }
    }

    [Obsolete]
    void AddToThread() {
        threadQueue.Enqueue(threadAction);         
    }

    [Obsolete]
    void ClearThreadQueue() {
        threadQueue.Clear();                        
    }

    [Obsolete]
    void StopThread() {
        isThreadRun = false;
    }

    Queue<Action> threadQueue = new Queue<Action>();
    bool isThreadRun = true;    
    [Obsolete]
    void threadAction()
    {    
        UpdateMapEvent evt = getUpdateMapEvent(this.center.x, this.center.y, null);        
        evt.isThread = true;
        requestMapDataHandler(this, evt);   
    }
    #endregion
    #region 内部类
    /// <summary>
    /// Event data for map moves, data requests and taps. The local coordinates are the world
    /// coordinates normalized with 800.
    /// </summary>
    public class UpdateMapEvent : EventArgs
    {        
        public int worldX;
        public int worldY;
        public MapCellVO vo;
        private int _localX;
        private int _localY;       
        public Vector3 worldPos;        
        public Dictionary<Hex, MapCoord> screenDic;      
        public bool isThread;
        public UpdateMapEvent(int worldX, int worldY, int kid, Dictionary<Hex, MapCoord> visibleDic = null, MapCellVO vo = null)
        {
            this.worldX = worldX;
            this.worldY = worldY;
            this._localX = Utils.NormalizeIndex(this.worldX, 800);
            this._localY = Utils.NormalizeIndex (this.worldY, 800);
            this.vo = vo;      
            this.screenDic = visibleDic;
        }
        public int localX {
            get { return this._localX; }
            set { _localX = value; }
        }
        public int localY {
            get { return this._localY; }
            set { _localY = value; }
        }
    }
    #endregion
}
