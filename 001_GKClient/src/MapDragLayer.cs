/*
 * Lets the player drag a preview of an alliance building, city, tower or resource site across the
 * hex map and confirm where to place it. EnterPlace starts the mode: it subscribes to the
 * EasyTouch drag events, disables every scene collider outside this layer's parent, draws the
 * outline and sets the preview art. Each drag, and each edge-scroll frame, goes through
 * SetCellPosition, which snaps the coordinate, lights the footprint in the fog and calls
 * CheckPosition to enable or disable the OK button. OnPlace sends the request, and OnCancel or
 * ExitPlace end the mode. placeCoord, vo and the saved collider flags are shared across these
 * calls.
 */
using UnityEngine;
using GKClient;
using SELSAVIO.I18N;
using System.Collections.Generic;
using System;
using GK.Hex;

public partial class MapDragLayer : MonoBehaviour
{
    public Camera mapCamera;
    public HexLayer hexLayer;
    public MapDragCell circle;
    public GameObject cell;

    public GameObject outerBounds;
    public MeshRenderer buildTex;
    public UIButton btnok;

    public UITexture[] innerBounds;

    public DrawLine drawLine;

    public UILabel lblOK;
    public UILabel lblCancel;

    /// <summary>
    /// isPlaceMode makes EnterPlace subscribe the drag handlers only once per mode, and Update does
    /// nothing while it is off. isEdgeMode is set by OnDrag when the pointer is near a screen edge
    /// and cleared by OnDragEnd.
    /// </summary>
    private bool isPlaceMode = false;
    private bool isEdgeMode = false;

    /// <summary>
    /// speed is the edge-scroll rate in world units per second. Boundary is the width in pixels of
    /// the screen margin that starts edge scrolling.
    /// </summary>
    public int speed = 200, Boundary = 50;
    /// <summary>
    /// The last pointer position from OnDrag. Update reuses it every frame in edge mode, even when
    /// the pointer stops moving.
    /// </summary>
    private Vector2 curPos;

    /// <summary>
    /// World x and y of the snapped cell under the preview. SetCellPosition replaces the whole
    /// array, and CheckPosition, OnPlace and OnCancel read it.
    /// </summary>
    private int[] placeCoord = new int[2];

    private AllianceBuildingVO vo;

    public UILabel lblSiteCount;

    public GameObject buttonObj;

    /// <summary>
    /// Counts the resource sites placed in this session for the success toast. OnPlace's callback
    /// increments it and only OnCancel resets it.
    /// </summary>
    private int aleadysiteCount = 0;

    public void Awake()
    {
        lblOK.text = I18n.T("common.ok");
        lblCancel.text = I18n.T("common.cancel");
    }

    /// <summary>
    /// Outlines the footprint of radius r around the origin with drawLine. A radius of zero or less
    /// hides the outline. The alliance id is set to the player's own, so Draw's own-alliance
    /// comparison matches whenever that id is nonzero.
    /// </summary>
    private void DrawLine(int r)
    {
        DrawLineVO drawData = new DrawLineVO();
        drawData.vo = new MapCellVO();
        drawData.vo.localX = 0;
        drawData.vo.localY = 0;
        drawData.vo.alliance_id = PlayerProxy.Instance.allianceID;
        drawData.mergeList = MapCoord.GetCenterCoord(0, 0, r, true);
        drawLine.gameObject.SetActive(r > 0);
        // This is set before Draw, so any extra line copies that Draw creates inherit local space
        // and the outline stays relative to the line's parent.
        drawLine.line.useWorldSpace = false;
        drawLine.Draw(drawData);
    }

    /// <summary>
    /// EnterPlace can be called again while already in place mode, as OnPlace does after each
    /// resource site. The isPlaceMode check then skips the subscription and the outline, but the
    /// art, labels and position are reset every time.
    /// </summary>
    public void EnterPlace(AllianceBuildingVO vo, int localX, int localY)
    {
        this.gameObject.SetActive(true);

        // Blocks taps on the rest of the scene while placing. ExitPlace restores the saved
        // collider states.
        disableCollider();

        this.vo = vo;
        if (!isPlaceMode)
        {
            EasyTouch.On_DragStart += OnDragStart;
            EasyTouch.On_Drag += OnDrag;
            EasyTouch.On_DragEnd += OnDragEnd;

            // Towers and cities get an outline of radius 3 and other buildings radius 1. Resource
            // sites pass -1, which hides the outline.
            if (vo.IsTower || vo.IsCity)
            {
                DrawLine(3);
            }
            else if (vo.isResourceSite)
            {
                DrawLine(-1);
            }
            else
            {
                DrawLine(1);
            }

            isPlaceMode = true;
        }

        outerBounds.SetActive(true);

        // The inner bound textures show only for a city. For a resource site, only the last one is
        // shown.
        var showColor = vo.IsCity ? true : false;
        for (int i = 0; i < innerBounds.Length; i ++ )
        {
            innerBounds[i].gameObject.SetActive(showColor);
        }

        if (vo.isResourceSite)
        {
            innerBounds[innerBounds.Length - 1].gameObject.SetActive(true);
        }

        // Sets the preview art size by kind: 400 for a city, 180 for a resource site and 300
        // otherwise. The y scale is kept.
        var scale = buildTex.transform.localScale;
        if (this.vo.IsCity)
        {
            scale.x = scale.z = 400f;
        }
        else if (this.vo.isResourceSite)
        {
            scale.x = scale.z = 180f;
        }
        else
        {
            scale.x = scale.z = 300f;
        }
        buildTex.transform.localScale = scale;

        if (vo.isResourceSite)
        {
            // Resource sites reuse the map's resource material and show how many applications
            // remain. Their buttons sit at -30 instead of -60.
            MapProxy.Instance.SetMapAllianceResMaterial(buildTex.material, (MapTypeConstants)vo.typeid, true);

            lblSiteCount.gameObject.SetActive(true);
            lblSiteCount.text = vo.apply_resource_site_count.ToString();
            buttonObj.transform.localPosition = new Vector3(0, 0, -30f);
        }
        else
        {
            buildTex.material.mainTexture = Resources.Load<Texture2D>(AllianceTerritoryProxy.Instance.GetBuildingIco(vo.typeid));
            buildTex.material.mainTextureOffset = new Vector2(0, 0);
            buildTex.material.mainTextureScale = new Vector2(1, 1);

            lblSiteCount.gameObject.SetActive(false);
            buttonObj.transform.localPosition = new Vector3(0, 0, -60f);
        }

        // The local coordinates become world coordinates in the player's kingdom before the
        // preview is positioned and checked.
        MapCellVO cell = new MapCellVO(localX, localY, GKGameVO.kid);
        placeCoord[0] = cell.worldx;
        placeCoord[1] = cell.worldy;

        Vector3 pos = MapProxy.Instance.Layout.MapCoordToWorldPosition(cell.worldx, cell.worldy);


        this.cell.transform.localPosition = pos;
        circle.transform.localPosition = pos;
        // The fog is not lit here; that first happens on the first drag, through SetCellPosition.
        CheckPosition();
    }

    /// <summary>
    /// Unsubscribes the drag handlers, so a later EnterPlace does not stack them, then hides the
    /// layer and restores the colliders.
    /// </summary>
    public void ExitPlace(AllianceBuildingVO vo, int localX, int localY)
    {
        isPlaceMode = false;

        EasyTouch.On_DragStart -= OnDragStart;
        EasyTouch.On_Drag -= OnDrag;
        EasyTouch.On_DragEnd -= OnDragEnd;

        this.gameObject.SetActive(false);

        ClearCollider();
    }

    private void OnDragStart(Gesture gesture)
    {}

    /// <summary>
    /// The preview follows the pointer; within Boundary pixels of a screen edge, edge mode lets
    /// Update scroll the camera and move the preview from the stored position.
    /// </summary>
    private void OnDrag(Gesture gesture)
    {
        curPos = gesture.position;
        isEdgeMode = !isInScreen(curPos);
        if (!isEdgeMode)
        {
            SetCellPosition(mapCamera.ScreenToWorldPoint(new Vector3(curPos.x, curPos.y, 0)));
        }
    }

    /// <summary>
    /// True only strictly inside the margin. With Boundary 50 on a 1920 by 1080 screen, x must lie
    /// between 50 and 1870 and y between 50 and 1030, both exclusive.
    /// </summary>
    private bool isInScreen(Vector2 pos)
    {
        return pos.x > Boundary &&
                pos.x < Screen.width - Boundary &&
                pos.y > Boundary &&
                pos.y < Screen.height - Boundary;
    }

    /// <summary>
    /// The preview cell follows the exact pointer point at ground height, while the circle snaps to
    /// the centre of the hex under it. The circle therefore shows where OK would place the
    /// building.
    /// </summary>
    private void SetCellPosition(Vector3 pos)
    {
        placeCoord = MapProxy.Instance.Layout.PixelToMapCoord(pos);
        Vector3 localPos = MapProxy.Instance.Layout.MapCoordToWorldPosition(placeCoord[0], placeCoord[1]);

        cell.transform.localPosition = new Vector3(pos.x, 0, pos.z);
        circle.transform.localPosition = localPos;
        CheckPosition();

        // Resource sites leave the fog unchanged, and OnCancel skips HideFog for them to match.
        if (!vo.isResourceSite)
        {
            OpenFog(placeCoord);
        }
    }

    /// <summary>
    /// Reseeds every displayed hex: cells within vo.r of coord are lit and all others cleared,
    /// which erases the previous position's highlight on each move. Membership is found by a linear
    /// search of the footprint for each displayed cell. Every cell is queued, and the queue count
    /// is refreshed once at the end.
    /// </summary>
    private void OpenFog(int[] coord)
    {
        MapVO mapVo = MapProxy.Instance.MapVO;
        List<MapCoord> centerCoord = MapCoord.GetCenterCoord(coord[0], coord[1], vo.r, false);
        foreach (var hexCell in hexLayer.displayList)
        {
            var cellVo = mapVo.GetCell(hexCell.worldx, hexCell.worldy);

            hexCell.Seed(cellVo,
                (centerCoord.FindIndex((c) => { return c.x == hexCell.worldx && c.y == hexCell.worldy; })) >= 0);

            MapProxy.Instance.AddUpdateQueue(hexCell);
        }

        MapProxy.Instance.setUpdateQueueCount();
    }

    /// <summary>
    /// Reseeds every displayed hex as unlit, undoing OpenFog.
    /// </summary>
    private void HideFog()
    {
        MapVO mapVo = MapProxy.Instance.MapVO;

        foreach (var hexCell in hexLayer.displayList)
        {
            var cellVo = mapVo.GetCell(hexCell.worldx, hexCell.worldy);
            hexCell.Seed(cellVo, false);

            MapProxy.Instance.AddUpdateQueue(hexCell);
        }

        MapProxy.Instance.setUpdateQueueCount();
    }

    /// <summary>
    /// Returns false when Utils.IsInViewPoint places the cell within the alliance tower's radius r
    /// of the tower, and true otherwise. For a resource site, a true result counts against the
    /// spot.
    /// </summary>
    public static bool isIntersectTower(MapCellVO cell)
    {
       MapCellVO towerCell = new MapCellVO(AllianceTerritoryProxy.Instance.territory.tower.x, AllianceTerritoryProxy.Instance.territory.tower.y, GKGameVO.kid);

       if (Utils.IsInViewPoint(towerCell.worldx,
                          towerCell.worldy,
                          cell.worldx,
                          cell.worldy,
                          AllianceTerritoryProxy.Instance.territory.tower.r))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    ///  相交
    /// </summary>
    /// <param name="list"></param>
    /// <param name="obj_id"></param>
    /// <returns></returns>
    private static bool IsIntersect(List<MapCoord> list, long obj_id)
    {
        // True when any cell of the territory stored under obj_id is in list. An id missing from
        // the current territory table gives false. The cost grows with territory size times list
        // size.
        MapVO mapVo = MapProxy.Instance.MapVO;
        bool isIntersect = false;

        Dictionary<long, DrawLineVO> territoryLib = mapVo.GetCurrentTerritory();
        if (territoryLib.ContainsKey(obj_id))
        {
            DrawLineVO drawLine = territoryLib[obj_id];
            foreach (var coord in drawLine.mergeList)
            {
                if (list.FindIndex((m) => { return m.x == coord.x && m.y == coord.y; }) >= 0)
                {
                    isIntersect = true;
                    break;
                }
            }
        }

        return isIntersect;
    }

    /// <summary>
    /// Decides whether one candidate cell is blocked. A resource site is blocked outside the
    /// tower's radius or on any of the six cells around the alliance city. Other kinds are blocked
    /// when another alliance's building territory covers the cell, and a tower checks only that. A
    /// city otherwise passes. The remaining kinds also need some own-alliance building territory
    /// within vo.r + 1 of the cell, and a city's territory only counts when the cell is not
    /// directly beside that city.
    /// </summary>
    private bool IsInOtherBuilding(MapCellVO cell)
    {
        if (vo.isResourceSite)
        {
            MapCellVO cityCellVo = new MapCellVO(AllianceTerritoryProxy.Instance.territory.city.x,
                                                AllianceTerritoryProxy.Instance.territory.city.y, GKGameVO.kid);

            var isInTower = isIntersectTower(cell);
            var isInCitySide = IsInAllianceCitySide(cell.worldx, cell.worldy, cityCellVo.worldx, cityCellVo.worldy);

            return isInTower || isInCitySide;
        }

        MapCoord coord = new MapCoord(cell.worldx, cell.worldy);

        MapVO mapVo = MapProxy.Instance.MapVO;
        bool isInter = false;

        // 各联盟建筑的无占地检测
        var pools = mapVo.cellPools;
        // Walks every non-null pool cell. The break below leaves only the inner loop, so the outer
        // loop checks isInter again to stop.
        int poolX = pools.GetLength(0);
        int poolY = pools.GetLength(1);

        for (int x = 0; x < poolX; ++x)
        {
            for (int y = 0; y < poolY; y++)
            {
                var target = pools[x, y];
                if(target != null)
                {
                    MapCellVO mapCell = mapVo.GetCell(target.worldx, target.worldy);

                    if (!mapCell.IsSameAlliance)
                    {
                        if (mapCell.isAllianceBuilding)
                        {
                            if (mapCell.building != null)
                            {
                                isInter = IsIntersect(new List<MapCoord>() { coord }, mapCell.obj_id);
                                if (isInter)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            if (isInter)
            {
                break;
            }
        }

        // Towers ignore own-alliance territory and are blocked only by other alliances.
        if (vo.IsTower)
        {
            return isInter;
        }

        // 非己方的 或者任意同盟领地内无法占地
        if (isInter)
        {
            return true;
        }

        // Cities skip the adjacency rule and reach the final return with false.
        if (!vo.IsCity)
        {
            // 相同联盟检查 1格周围
            bool sameIsInter = false;
            var pools1 = mapVo.cellPools;
            var poolX1 = pools1.GetLength(0);
            var poolY1 = pools1.GetLength(1);;

            for (int x = 0; x < poolX1; x ++)
            {
                for (int y = 0; y < poolY1; y ++)
                {
                    var target = pools1[x, y];
                    if(target != null)
                    {
                        MapCellVO mapCell = mapVo.GetCell(target.worldx, target.worldy);

                        if (mapCell.IsSameAlliance)
                        {
                            if (mapCell.isAllianceBuilding)
                            {
                                if (mapCell.building != null)
                                {
                                    if (mapCell.building.IsCity)
                                    {
                                        sameIsInter = IsIntersect(MapCoord.GetCenterCoord(coord.x, coord.y, vo.r + 1, false), mapCell.obj_id) &&
                                                      !IsInAllianceCitySide(cell.worldx, cell.worldy, target.worldx, target.worldy);
                                    }
                                    else
                                    {
                                        sameIsInter = IsIntersect(MapCoord.GetCenterCoord(coord.x, coord.y, vo.r + 1, false), mapCell.obj_id);
                                    }

                                    if (sameIsInter)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                if (sameIsInter)
                {
                    break;
                }
            }

            // Touching own-alliance territory allows the spot, and finding none blocks it.
            if (sameIsInter)
            {
                return false;
            }

            isInter = true;
        }

        return isInter;
    }

    /// <summary>
    /// Scratch list of the cells CheckPosition tests. Every path after the first Add clears it, so
    /// the next check starts empty.
    /// </summary>
    List<MapCellVO> voList = new List<MapCellVO>();

    /// <summary>
    /// Sets the OK button and the bound colours for the current placeCoord. The checks run in
    /// order: kingdom, then ice or fire anywhere in the radius vo.r footprint, then the own-city
    /// spacing rule, then per-cell terrain and territory tests. The last two apply to the centre
    /// cell, plus its six neighbours for a city. The spot is valid only when every tested cell
    /// passes.
    /// </summary>
    private void CheckPosition()
    {
        // A coordinate that belongs to another kingdom is never placeable.
        if (ServerProxy.Instance.GetKingDomByWorldCoord(placeCoord[0], placeCoord[1]) != GKGameVO.kid)
        {
            SetEnabled(false);
            return;
        }

        MapCellVO cell = MapProxy.Instance.MapVO.GetCell(placeCoord[0], placeCoord[1]);
        List<MapCoord> croodList = MapCoord.GetCenterCoord(cell.worldx, cell.worldy, vo.r);

        bool checkBlock = false;
        int cnt = croodList.Count;
        for(int i = 0; i < cnt; i ++)
        {
            var co = croodList[i];
            var blockCell = MapProxy.Instance.MapVO.GetCell(co.x, co.y);
            // Footprint cells that GetCell returns as null are skipped in the ice and fire test.
            if(blockCell != null)
            {
                if(blockCell.IsIce || blockCell.IsFire)
                {
                    checkBlock = true;
                    break;
                }
            }
        }

        if (checkBlock)
        {
            SetEnabled(false);
            return;
        }

        voList.Add(cell);

        // A city occupies its centre and six neighbours, which are converted from cube to odd-r
        // offset coordinates.
        if (this.vo.IsCity)
        {
            MapCoord mapCoord = new MapCoord(cell.worldx, cell.worldy);
            for (int d = 0; d < 6; d++)
            {
                Hex hex = mapCoord.HexCoord.Neighbor(d);
                Vector2 coord = OffsetCoord.CubeToOdd_r(hex.q, hex.r);
                voList.Add(MapProxy.Instance.MapVO.GetCell((int)coord.x, (int)coord.y));
            }

            // When the alliance city already stands somewhere, any candidate cell that matches one
            // of the six cells around the current city position refuses the move.
            if (vo.HavePlace)
            {
                mapCoord = new MapCoord(AllianceTerritoryProxy.Instance.territory.city.x, AllianceTerritoryProxy.Instance.territory.city.y);
                for (int d = 0; d < 6; d++)
                {
                    Hex hex = mapCoord.HexCoord.Neighbor(d);
                    Vector2 coord = OffsetCoord.CubeToOdd_r(hex.q, hex.r);
                    var cv = voList.Find((f) =>
                        {
                            return f.localX == (int)coord.x && f.localY == (int)coord.y;
                        });
                    if (cv != null)
                    {
                        SetEnabled(false);
                        voList.Clear();
                        return;
                    }
                }
            }
        }

        {
            int vaildCount = 0;

            cnt = voList.Count;

            for (int i = 0; i < cnt; ++i )
            {
                MapCellVO soloVo = voList[i];
                MapTypeConstants mapType = (MapTypeConstants)soloVo.obj_type;

                // A cell counts only if it holds no object, is not block, ice or fire, and
                // IsInOtherBuilding does not reject it. For example, a city with one occupied
                // neighbour scores 6 of 7 and stays disabled.
                if(mapType == MapTypeConstants.NONE)
                {
                    if(!soloVo.IsBlock &&
                        !soloVo.IsIce &&
                        !soloVo.IsFire &&
                        !IsInOtherBuilding(soloVo))
                    {
                        vaildCount++;
                    }
                }
            }

            SetEnabled(vaildCount == voList.Count);
            voList.Clear();
        }
    }

    /// <summary>
    /// True when (targetX, targetY) is one of the six cells around (worldX, worldY). The centre is
    /// converted to cube coordinates with RoffsetToCube(-1), and each neighbour is converted back
    /// to odd-r. The centre cell itself gives false.
    /// </summary>
    private bool IsInAllianceCitySide(int targetX, int targetY, int worldX, int worldY)
    {
        bool isInter = false;

        var hexCity = new OffsetCoord(worldX, worldY).RoffsetToCube(-1);
        for (int d = 0; d < 6; d++)
        {
            Hex hex = hexCity.Neighbor(d);
            Vector2 coord = OffsetCoord.CubeToOdd_r(hex.q, hex.r);
            if (targetX == (int)coord.x && targetY == (int)coord.y)
            {
                isInter = true;
                break;
            }
        }

        return isInter;
    }

    /// <summary>
    /// Tints every inner bound with the first colour when the spot is valid and the second when it
    /// is not, matching the OK button state.
    /// </summary>
    private void SetEnabled(bool isEnabled)
    {
        btnok.isEnabled = isEnabled;
        for (int i = 0; i < innerBounds.Length; i ++ )
        {
            innerBounds[i].color = (isEnabled) ? NGUIText.ParseColor("0BDE8A") : NGUIText.ParseColor("ED6E23");
        }
    }

    /// <summary>
    /// While edge mode lasts, each frame re-projects the last drag position to move the preview. It
    /// then pans the camera by speed times the frame time toward each edge the mouse is near.
    /// </summary>
    public void Update()
    {
        if (!isPlaceMode)
        {
            return;
        }

        if (!isEdgeMode)
        {
            return;
        }

        Vector3 pos = mapCamera.ScreenToWorldPoint(new Vector3(curPos.x, curPos.y, 0));
        SetCellPosition(pos);

        int pcWidth = Screen.width;
        int pcHeight = Screen.height;

        // The pan direction comes from Input.mousePosition, not curPos. Screen x maps to world x
        // and screen y to world z, so near a corner the pan is diagonal. At speed 200 and 60
        // frames a second, each step is about 3.3 units.
        pos = mapCamera.transform.position;

        // 向右
        if (Input.mousePosition.x > pcWidth - Boundary)
        {
            pos.x += speed * Time.deltaTime;
        }
        // 向左
        if (Input.mousePosition.x < Boundary)
        {
            pos.x -= speed * Time.deltaTime;
        }
        // 向上
        if (Input.mousePosition.y > pcHeight - Boundary)
        {
            pos.z += speed * Time.deltaTime;
        }
        // 向下
        if (Input.mousePosition.y < Boundary)
        {
            pos.z -= speed * Time.deltaTime;
        }

        hexLayer.MoveCameraPos(pos);
    }

    /// <summary>
    /// Stops edge panning; the preview stays where the last drag left it.
    /// </summary>
    private void OnDragEnd(Gesture gesture)
    {
        isEdgeMode = false;
    }

    /// <summary>
    /// Converts placeCoord to local coordinates with Utils.NormalizeIndex over 800, then sends the
    /// request for the building's kind. Moving an existing city first asks for confirmation, and
    /// the price sent is 0 if the teleport item is owned, otherwise its store price. Cities and
    /// towers leave place mode before the request, the other kinds after sending it. Each success
    /// callback plays the building animation at the chosen spot.
    /// </summary>
    public void OnPlace()
    {
        int localX = Utils.NormalizeIndex(placeCoord[0], 800);
        int localY = Utils.NormalizeIndex(placeCoord[1], 800);

        MapCellVO cell = new MapCellVO(localX, localY, GKGameVO.kid);
        int buildingTypeId = vo.typeid;

        long id = vo.id;
        if (vo.IsCity || vo.IsTower)
        {
            if (vo.IsCity && vo.HavePlace)
            {
                GKAlert.Show(I18n.T("alert.notice.relocate.alliancecity"),
                                I18n.T("common.notice"),
                                ALERT_LEVEL.NOTICE,
                                6,
                                I18n.T("common.confirm"),
                                ()=>
                                {
                                    int price= 0;
                                    if( ItemProxy.Instance.getPlayerItemVO(ItemProxy.ID_ALLIANCE_CITY_TELEPORT) == null)
                                    price = StoreProxy.Instance.getStorePrice(ItemProxy.ID_ALLIANCE_CITY_TELEPORT);
                                    MapProxy.Instance.ExitPlaceMode(vo, localX, localY);
                                    NetProxy.Instance.RePlaceAllianceBuilding(vo, vo.id, ItemProxy.ID_ALLIANCE_CITY_TELEPORT,1,price,localX,localY,()=>
                                    {
                                        hexLayer.PlayBuildingAnimation(vo, localX, localY);
                                    });
                                }
                               ,null
                               ,I18n.T("common.cancel")) ;
            }
            else
            {
                MapProxy.Instance.ExitPlaceMode(vo, localX, localY);
                AllianceTerritoryProxy.Instance.PlaceAllianceBuilding(localX, localY, buildingTypeId, id,
                    () =>
                    {
                        hexLayer.PlayBuildingAnimation(vo, localX, localY);
                    });
            }
        }
        else if (vo.isResourceSite)
        {
            // Resource sites are sent with type 0 and id 0, and their type id goes in the last
            // argument.
            AllianceTerritoryProxy.Instance.PlaceAllianceBuilding(
                localX, localY, 0, 0L,
                () =>
                {
                    hexLayer.PlayBuildingAnimation(vo, localX, localY);

                    aleadysiteCount++;

                    ToasterProxy.Instance.ShowToaster(I18n.T("toaster.place.resourcesite.success", new Dictionary<string, object>() { { "count", aleadysiteCount.ToString() } }), "common_tanhao");

                    NetProxy.Instance.OnSendChatMessage(12002, Utils.CreatePushChat(new string[] { "system.chat.place.alliance.rss", vo.typeid.ToString(), localX.ToString(), localY.ToString() }));

                    // After each success, the remaining applications drop by one. If some remain
                    // and the alliance still has room below site_upper, the count is clamped to
                    // that room and place mode reopens at the same spot. For example, 5
                    // applications become 4; with site_upper 10 and 8 sites the room is 2, so the
                    // count becomes 2.
                    if (vo != null)
                    {
                        vo.apply_resource_site_count--;
                        if (vo.apply_resource_site_count > 0)
                        {
                            var site_upper = vo.site_upper - vo.resource_site_count;
                            if (site_upper > 0)
                            {
                                if (vo.apply_resource_site_count > site_upper)
                                {
                                    vo.apply_resource_site_count = site_upper;
                                }

                                EnterPlace(vo, localX, localY);
                            }
                        }
                    }
                }, 0, vo.typeid);

            MapProxy.Instance.ExitPlaceMode(vo, localX, localY);
        }
        else
        {
            AllianceTerritoryProxy.Instance.PlaceAllianceBuilding(
                cell.localX, cell.localY, vo.typeid, vo.id,
                ()=>
                {
                    hexLayer.PlayBuildingAnimation(vo, localX, localY);
                });

            MapProxy.Instance.ExitPlaceMode(vo, localX, localY);
        }
    }

    /// <summary>
    /// Leaves place mode at the current spot, clears the fog highlight for non-resource buildings
    /// and resets the session's site counter.
    /// </summary>
    public void OnCancel()
    {
        int localX = Utils.NormalizeIndex(placeCoord[0], 800);
        int localY = Utils.NormalizeIndex(placeCoord[1], 800);

        MapProxy.Instance.ExitPlaceMode(vo, localX, localY);

        if (vo != null && !vo.isResourceSite) // 资源点不修改迷雾
        {
            HideFog();
        }

        aleadysiteCount = 0;
    }

    /// <summary>
    /// The enabled state of each collider that disableCollider turned off. ClearCollider restores
    /// these states and empties the dictionary.
    /// </summary>
    private Dictionary<Collider, bool> colliderEnabledFlags = new Dictionary<Collider, bool>();// collider enabled flags

    /// <summary>
    /// Saves and then disables each active collider in the scene except those under this layer's
    /// parent. Dictionary.Add throws on a collider that is already saved, so each call needs a
    /// ClearCollider before the next one.
    /// </summary>
    private void disableCollider()
    {
        var allColliders = UnityEngine.Object.FindObjectsOfType<Collider>();

        var currentColliders = new List<Collider>(this.transform.parent.GetComponentsInChildren<Collider>());

        foreach (Collider col in allColliders)
        {
            if (currentColliders.Contains(col)) continue;
            colliderEnabledFlags.Add(col, col.enabled);
            col.enabled = false;
        }
    }

    /// <summary>
    /// Restores the saved states, skipping colliders destroyed in the meantime (Unity's null
    /// comparison detects these), then forgets them all.
    /// </summary>
    private void ClearCollider()
    {
        foreach (var kvPair in colliderEnabledFlags)
        {
            if (kvPair.Key != null)
            {
                kvPair.Key.enabled = kvPair.Value;
            }
        }

        colliderEnabledFlags.Clear();
    }
}
