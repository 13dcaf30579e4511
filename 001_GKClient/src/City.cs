/*
 * Drives the in-city scene: it lays out buildings in their slots, moves and zooms the city camera,
 * and tints the whole scene by the device's local hour. Entering runs slot extension, the miracle
 * check, building display and unlock flags. It then zooms in, and the EnterCity coroutine starts
 * the day-colour cycle, water animation and weather. Leaving zooms out, hides the city, shows the
 * map and invokes the stored callback. Colour state (currColor, desColor, tweenTime, currentHour)
 * is shared between the hourly check, the per-tick lerp and UpdateSlot, which tints each newly
 * placed building with the current colour.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;

[Register(typeof(CityMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class City : MonoBehaviour
{
    /// <summary>
    /// Raised by ClickSlot with the slot id and a false flag.
    /// </summary>
    public event Action<int, bool> OnClickSlot;
    public event Action<int> OnClickSlotCenter;
    /// <summary>
    /// Declared here but not raised by any method in this class.
    /// </summary>
    public event Action<GKClient.BuildingVO> OnCollectResource;

    public CityCamera cityCamera;
    public DragonBuilding dragonBuilding;
    public DragonChest dragonChest;
    public SpriteRenderer zhuzi1;
    public MeshRenderer sgameHole;
    public MeshRenderer pubu;
    public MeshRenderer hean;
    public MeshRenderer goddess;
    public List<SpriteRenderer> newheans;
    public GameObject hedi;
    public List<SpriteRenderer> nearbgs;
    public List<MeshRenderer> farbgs;
    public List<MeshRenderer> sees;
    public BGLayer bg;
    public SkyLayer sky;
    public InCityUI cityUI;
    public WindmillBuilding windmillBuilding;
    public ActivityBuilding activityBuilding;
    public BigShip bigShip;
    public SpriteRenderer wishTreeRender;
    public MerchantBuilding merchantBuilding;
    public WheelGameBuilding wheelGameBuilding;

    public List<CityBlockArea> blockAreas;
    public List<SpriteRenderer> blockRender;
    public List<UnlockFlag> unlockFlags;

    public Transform walkers;
    public DrillgroundsTroops drillgroundsTroops;
    public List<MeshRenderer> bgRenders;
    public GameObject wallsSmokeEffect;
    public GameObject castleSmokeEffect
        ;
    public HoleSlot holeSlot;
    public GameObject dragonPoint;

    /// <summary>
    /// Filled once by initCityColor from the children of bg.clouds; setCityColor keeps each cloud's
    /// own alpha when tinting.
    /// </summary>
    MeshRenderer[] cloudMeshRenderers;

    /// <summary>
    /// Path walkers found under the walkers transform in initCityColor; each is recoloured with the
    /// scene colour.
    /// </summary>
    PathMoving3D[] movings;

    public BuildingLayer buildings;
    /// <summary>
    /// The city last passed to Enter; GetBuildingState reads its workers and EnterCity reads its
    /// special buildings.
    /// </summary>
    GKClient.CityVO city;
    /// <summary>
    /// Stored by Leave and invoked by tweenHideFinished once the zoom-out ends.
    /// </summary>
    Action callBack;
    /// <summary>
    /// Cleared by AdjustCamera, so only the first Enter plays the long camera sweep and skips the
    /// zoom-in tween.
    /// </summary>
    bool isFirstLoad = true;

    /// <summary>
    /// Screen-pixel margins the building menu must keep clear of: x left, y right, z top, w bottom,
    /// as read by getCameraPositionForMenu.
    /// </summary>
    readonly Vector4 SCREEN_BLANK = new Vector4(90, 130, 70, 126);
    /// <summary>
    /// World-space offsets from a building to the menu's left (x), right (y), top (z) and bottom
    /// (w) edges, scaled by the circle menu's local scale.
    /// </summary>
    readonly Vector4 MENU_BOUND_POINTS = new Vector4(0, 312, 188.5f, -155.5f);

    //颜色相关
    Color START_COLOR = Color.white;
    /// <summary>
    /// Dawn and night share this blue tint, while morning, noon and dusk are plain white, so
    /// daytime hours all resolve to white.
    /// </summary>
    Color COLOR_DAWN = new Color(0.4901961f, 0.5411765f, 0.7568628f);
    Color COLOR_MORNING = new Color(1, 1, 1);
    Color COLOR_NOON = new Color(1, 1, 1);
    Color COLOR_DUSK = new Color(1, 1, 1);
    Color COLOR_NIGHT = new Color(0.4901961f, 0.5411765f, 0.7568628f);
    /// <summary>
    /// Hour keys for the colour curve; summer and winter sets are picked by isSummerSeason in
    /// getCityColor and isShowLights.
    /// </summary>
    const int DATETIME_DAWN_SUMMER = 5;
    const int DATETIME_MORNING_SUMMER = 8;
    const int DATETIME_NOON_SUMMER = 13;
    const int DATETIME_DUSK_SUMMER = 18;
    const int DATETIME_NIGHT_SUMMER = 21;
    const int DATETIME_DAWN_WINTER = 7;
    const int DATETIME_MORNING_WINTER = 10;
    const int DATETIME_NOON_WINTER = 13;
    const int DATETIME_DUSK_WINTER = 17;
    const int DATETIME_NIGHT_WINTER = 19;
    const int DATETIME_MIDNIGHT = 24;

    /// <summary>
    /// Length in seconds of one colour ramp; with RAMP_TIME it sets the per-tick lerp step.
    /// </summary>
    const int CHANGE_DURATION = 20;//20s改变一次颜色

    /// <summary>
    /// Interval in seconds between LerpCityColor ticks.
    /// </summary>
    const float RAMP_TIME = 0.05f;
    /// <summary>
    /// Hour the current ramp targets; -1 forces the first hourly check to start a ramp.
    /// </summary>
    int currentHour;
    //背景
    List<Material> cityBgMaterial;
    //猪三角
    Material zhuzi1Material;
    //红鱼
    Material sgameMaterial;
    //瀑布
    Material pubuMaterial;
    //铜门
    Material heanMaterial;
    //女神
    Material goddessMaterial;

    /// <summary>
    /// Per-renderer material instances collected by initCityColor so setCityColor can tint them
    /// directly.
    /// </summary>
    List<Material> nearbgMaterials = new List<Material>();
    List<Material> farbgMaterials = new List<Material>();
    List<Material> seeMaterials = new List<Material>();
    List<Material> newheanMaterials = new List<Material>();
    List<Material> hediMaterials = new List<Material>();

    BaseBuilding wallBuilding;

    /// <summary>
    /// currColor is the colour applied now and desColor the ramp target; tweenTime grows by
    /// deltaTime each tick and is clamped to 1 as the lerp factor.
    /// </summary>
    Color currColor;
    Color desColor;
    float deltaTime;
    float tweenTime;
    /// <summary>
    /// Computed once in initCityColor, so the season is fixed for the life of this component.
    /// </summary>
    bool isSummerSeason;

    /// <summary>
    /// Hides every unlock flag and the dragon point until UpdateUnlockFlag decides which to show,
    /// and hooks the EasyTouch drag events that toggle building names.
    /// </summary>
    public void Awake()
    {
        for (int i = 0; i < unlockFlags.Count; i++) {
            unlockFlags[i].gameObject.SetActive(false);
        }
        dragonPoint.SetActive(false);
        EasyTouch.On_DragStart += OnCityDragStart;
        EasyTouch.On_DragEnd += OnCityDragEnd;
		GKHuawei.showFloatView ();
    }

    /// <summary>
    /// While the player drags the city, names of buildings in visible slots are shown;
    /// OnCityDragEnd hides them again.
    /// </summary>
    void OnCityDragStart(Gesture gesture)
    {
        foreach (Slot slot in buildings.slotList) {
            if (slot != null && slot.Visible && slot.Building != null) {
                slot.Building.ShowName();
            }    
        }
    }

    void OnCityDragEnd(Gesture gesture)
    {
        foreach (Slot slot in buildings.slotList) {
            if (slot != null && slot.Visible && slot.Building != null) {
                slot.Building.HideName();
            }
        }
    }

    /// <summary>
    /// Builds a new filtered list on each access, so callers get only slots whose Visible flag is
    /// set.
    /// </summary>
    public List<Slot> Slots {
        get{ 
            return buildings.slotList.FindAll ((Slot slot) => {
                return slot.Visible;
            });
        }
    }

    /// <summary>
    /// Hides only the first block area whose blockIndex matches, then refreshes the unlock flags
    /// and their effects.
    /// </summary>
    public void OpenSlotArea(int index) {
        for (int i = 0; i < blockAreas.Count; i++) {
            if (blockAreas[i].blockIndex == index) {
                blockAreas[i].Hide();
                break;
            }
        }
        UpdateUnlockFlag();
    }

    /// <summary>
    /// Asks for confirmation first; only the confirm handler asks CityProxy to unlock the slot, and
    /// cancel does nothing.
    /// </summary>
    public void UnLockSlots(int index) {
        GKAlert.Show(
            I18n.T ("confirm.notice.unlock.slots"),
            I18n.T ("common.notice"),
            GKClient.ALERT_LEVEL.NOTICE,
            GKAlert.YES_NO,
            I18n.T ("common.confirm"),
            () => {
                CityProxy.Instance.UnLockSlot(index);
            },
            () => {

            },
            I18n.T ("common.cancel"),
            NGUIText.Alignment.Center
        );
    }

    public void ExtandSlot (Dictionary<string, int> unlockSlots)
    {
        buildings.ExtandSlot (unlockSlots);
    }

    /// <summary>
    /// Only when the castle has reached the configured level are the miracle slots unlocked and all
    /// buildings redrawn from CityProxy's city data.
    /// </summary>
    public void UnlockMiracle ()
    {
        if (CityProxy.Instance.City.getCastleBuilding ().level >= GameConfigGDS.UnlockMiracleLevel) {
            buildings.UnlockMiracle ();
            ShowBuildings (CityProxy.Instance.City.Buildings);
        }
    }

    /// <summary>
    /// Looks the slot up among visible slots only, then defers to the Slot overload.
    /// </summary>
    public void UpdateSlot (int slotId, int type_id, int level = 0, BuildingState state = BuildingState.NORMAL, bool showUpgradeIco = false)
    {
        UpdateSlot (Slots.Find ((Slot slot) => {
            return slot.Id == slotId;
        }), type_id, level, state, showUpgradeIco);
    }

    /// <summary>
    /// Keeps the existing building when its type matches and otherwise removes it with its sleep
    /// animation. Each change sends RES_BUILDING_CHANGE, carrying the slot when a building is kept
    /// or created and only the slot id on removal. The new building then gets its level and state,
    /// the upgrade icon, the current tint, the lights for the current hour, its flags and, for
    /// hospitals, heal-light colours.
    /// </summary>
    public void UpdateSlot (Slot slot, int type_id, int level = 0, BuildingState state = BuildingState.NORMAL, bool showUpgradeIco = false)
    {
        BaseBuilding building = null;
        if (slot.Building != null) {
            if (slot.Building.type_id == type_id) {
                building = slot.Building;
                Facade.Instance.SendNotification(new ResBuildingNotication("RES_BUILDING_CHANGE", slot));
            } else {
                cityUI.RemoveBuildingSleepAni (slot.Building.type_id);
                slot.RemoveBuilding ();
                Facade.Instance.SendNotification(new ResBuildingNotication("RES_BUILDING_CHANGE", slot.Id));
            }
        }
        // The walls are always rebuilt from scratch, even when the type matches, so the wall is
        // recreated on every update.
        if (building == null || type_id == (int)BuildingConstants.WALLS) {
            if (type_id == (int)BuildingConstants.WALLS) {
                slot.RemoveBuilding ();
            }

            // A type of -1, which ShowBuildings passes for empty slots, also goes through the
            // factory here.
            building = BuildingFacatory.CreateBuilding (type_id, level);
            building.type_id = type_id;
            slot.AddBuilding (building, true);
            cityUI.ShowBuildingSleepAni (building.type_id, slot.transform.position);
            Facade.Instance.SendNotification(new ResBuildingNotication("RES_BUILDING_CHANGE", slot));
        }
        building.UpdateStatus (level, state);
        building.ShowUpgrade (showUpgradeIco);

        if(building.type_id == (int)BuildingConstants.WALLS) {
            // Walls are tinted through their child sprites rather than the generic building colour
            // path.
            setWallColor(currColor);
        } else {
            setBuildingColor(building, currColor);
        }
        setBuildingLights(building, isShowLights(getColorChangeTime()));

        showFlags(building);
        setBuildingFlagsColor(building, currColor);

        updateHospitalLights(building);
        setHospitalHealLightsColor(building, currColor);
    }

    public void ClickSlot(int slotId)
    {
        if (OnClickSlot != null) {
            OnClickSlot (slotId, false);
        }
    }

    public void ClickSlotCenter (int slotId)
    {
        if (OnClickSlotCenter != null) {
            OnClickSlotCenter (slotId);
        }
    }

    /// <summary>
    /// wasFirstLoad must be captured before AdjustCamera, which clears isFirstLoad. Slots are
    /// extended and the miracle unlocked before ShowBuildings, so newly visible slots are filled in
    /// the same pass.
    /// </summary>
    public void Enter(GKClient.CityVO city)
    {
        this.city = city;

        bool wasFirstLoad = isFirstLoad;

        AdjustCamera ();

        ExtandSlot (city.lockSlots);
        UnlockMiracle ();
        ShowBuildings (city.Buildings);
        UpdateUnlockFlag ();

        if (!wasFirstLoad) {
            TouchCamera tc = cityCamera.GetComponent<TouchCamera> ();
            // On re-entry the camera zooms from MaxZoom down to 1.5 times NormalZoom over 0.3 s;
            // iTween calls tweenUpdate and tweenShowFinished by name, so renaming those methods
            // breaks this.
            iTween.ValueTo (gameObject, iTween.Hash ("name", "CameraScale", "from", tc.MaxZoom, "to", tc.NormalZoom * 1.5f, "time", 0.3f, "easetype", iTween.EaseType.linear, "onupdate", "tweenUpdate", "oncomplete", "tweenShowFinished"));
            GKScreen.Instance.HideTrans();
        } else {
            GKScreen.Instance.HideTrans();
            // On the first load the camera sweep from AdjustCamera is already running, so the
            // scene start is triggered at once without a zoom tween.
            tweenShowFinished();
        }

    }
    public void ShowDragon(DragonVO dragon)
    {
        if (dragon == null)
            return;
        dragonBuilding.Show(dragon);
    }

    public void ShowDragonGift(DragonGiftVO dragonGift)
    {
        dragonChest.Show(dragonGift);
    }

    /// <summary>
    /// The callback is stored and later invoked by tweenHideFinished without a null check, so
    /// callers pass one. The map is hidden at once and shown again only after the zoom-out
    /// finishes.
    /// </summary>
    public void Leave(Action callback)
    {
        callBack = callback;

        MainGame.Instance.map.gameObject.SetActive (false);
        TouchCamera tc = cityCamera.GetComponent<TouchCamera> ();
        Camera cm = cityCamera.GetComponent<Camera> ();
        // Zooms out from the camera's current orthographic size to MaxZoom over 0.3 s.
        iTween.ValueTo (gameObject, iTween.Hash ("name", "CameraScale", "from", cm.orthographicSize, "to", tc.MaxZoom, "time", 0.3f, "easetype", iTween.EaseType.linear, "onupdate", "tweenUpdate", "oncomplete", "tweenHideFinished"));

        GKScreen.Instance.ShowTrans ();
    }

    /// <summary>
    /// Flags 0, 1 and 2 pair with block areas 0, 1 and 2 and with lock-slot keys "4", "5" and "6".
    /// Each flag shows once the castle reaches level 2, 5 or 10 and that key still has value 0. The
    /// dictionary must contain all three keys.
    /// </summary>
    public void UpdateUnlockFlag()
    {
        int castleLevel = CityProxy.Instance.City.getCastleBuilding().level;
        Dictionary<string, int> dict = CityProxy.Instance.City.lockSlots;
        for (int i = 0; i < unlockFlags.Count; i++) {
            unlockFlags[i].gameObject.SetActive(false);
        }
        if (castleLevel >= 2 && dict["4"] == 0) {
            unlockFlags[0].gameObject.SetActive(true);
            blockAreas[0].ShowEffect();
        }

        if (castleLevel >= 5 && dict["5"] == 0) {
            unlockFlags[1].gameObject.SetActive(true);
            blockAreas[1].ShowEffect();
        }

        if (castleLevel >= 10 && dict["6"] == 0) {
            unlockFlags[2].gameObject.SetActive(true);
            blockAreas[2].ShowEffect();
        }
    }
    #region 进场动画
    /// <summary>
    /// Receives each interpolated zoom value from iTween and applies it to the TouchCamera.
    /// </summary>
    void tweenUpdate(float dt)
    {
        cityCamera.GetComponent<TouchCamera>().Scale(dt);
    }

    void tweenShowFinished()
    {
        StartCoroutine (EnterCity ());
        Facade.Instance.SendNotification(new CloudNotication("hide_cloud", null));
    }

    void tweenHideFinished()
    {
        MainGame.Instance.city.gameObject.SetActive (false);
        MainGame.Instance.map.gameObject.SetActive (true);
        callBack ();
    }
    #endregion
    public void UpdateSlot(GKClient.BuildingVO build)
    {
    }

    public void PlayTroop()
    {

    }

    void InitCitybg()
    {
        bg.Init();
    }

    /// <summary>
    /// Staggers scene start: after 0.1 s the colour cycle begins, then special buildings at 0.6 s,
    /// water at 1.6 s and weather at 2.6 s.
    /// </summary>
    IEnumerator EnterCity()
    {
        yield return new WaitForSeconds(0.1f);
        //城市中设置光照
        initCityColor();
        yield return new WaitForSeconds(0.5f);
        ShowSpecialBuildings(city.SpecialBuildings);
        yield return new WaitForSeconds(1f);
        ShowAnimation();
        yield return new WaitForSeconds(1f);
        ShowWeather();
    }

    /// <summary>
    /// Walks every visible slot and matches building data by slot id. Matched buildings get their
    /// state recomputed from the workers before display, and slots with no data get type -1.
    /// </summary>
    public void ShowBuildings(List<GKClient.BuildingVO> buildingVO)
    {
        foreach (Slot slot in buildings.slotList) {
            if (slot.Visible) {
                GKClient.BuildingVO buildingData = buildingVO.Find(( b) =>
                    {
                        return b.slot == slot.Id;
                    });
                if (buildingData != null) {
                    buildingData.State = GetBuildingState(buildingData.id);
                    UpdateSlot (slot, buildingData.type_id, buildingData.level, buildingData.State, buildingData.CheckRequirements ());
                } else {
                    UpdateSlot (slot, -1);
                }
            }
        }
    }

    /// <summary>
    /// A building counts as under construction when any busy worker has a building assignment with
    /// this id; otherwise NORMAL.
    /// </summary>
    BuildingState GetBuildingState(long id)
    {
        BuildingState buildingState = BuildingState.NORMAL;
        List<GKClient.Worker> workers = city.workers;
        if (workers != null && workers.Find(( worker)=> {
            return worker.buildingWorker != null && worker.buildingWorker.b_id == id && worker.isBusy;
        }) != null) {
            buildingState = BuildingState.Building;
        }
        return buildingState;
    }

    void ShowSpecialBuildings(List<GKClient.BuildingVO> specialBuildings)
    {
    }

    void ShowAnimation()
    {
        bg.showCityWater();
    }

    void ShowSky()
    {
    }

    /// <summary>
    /// 天气
    /// </summary>
    void ShowWeather()
    {
        //Play Weather
        sky.playParticles();
    }

    /// <summary>
    /// On the first entry, or while FTEComplete is false, the camera sweeps over 2 s between two
    /// fixed points and then raises OnAdjustCameraComplete. Otherwise it snaps straight to the same
    /// end point.
    /// </summary>
    void AdjustCamera()
    {
        if (isFirstLoad || !PlayerProxy.Instance.FTEComplete) {
            Vector3 beginPoint = new Vector3(-9.86568f, 30f, -0.9390844f);
            Vector3 target = new Vector3(-16.13327f, 30f, 8.04f);
            TweenCamera(beginPoint, target, 2f, () => {
                if (OnAdjustCameraComplete != null) {
                    OnAdjustCameraComplete(this, EventArgs.Empty);
                }
            });
            isFirstLoad = false;
        } else {
            cityCamera.GetComponent<TouchCamera>().StopLoop();
            cityCamera.transform.localPosition = new Vector3(-16.13327f, 30f, 8.04f);
        }
    }

    public event EventHandler OnAdjustCameraComplete;

    public event Action MoveCameraToSlotComplete;

    /// <summary>
    /// The target is the slot's local x and z at the camera's height, shifted by 2.56 on both axes.
    /// While FTEComplete is false, the passed time is replaced by 0.075 per unit of distance,
    /// clamped to 0.3 to 2 s. The distance is taken after conversion to Vector2, which keeps x and
    /// y. Example: a 20-unit gap gives 1.5 s, and a 2-unit gap gives 0.15, raised to 0.3.
    /// </summary>
    public void MoveCameraToSlot(int slotId, float time, Action callBack = null)
    {
        Vector3 from = cityCamera.transform.localPosition;
        Vector3 to = GetSlotCameraCoord (slotId);
        to.x -= 2.56f;
        to.z -= 2.56f;
        if (!PlayerProxy.Instance.FTEComplete) {
            var dis = Vector2.Distance(from, to);
            var t = dis * 0.3f/4;
            Debug.Log(time+"******"+t);
            time = t;
            if (time < 0.3f) {
                time = 0.3f;
            }
            if (time > 2f) {
                time = 2f;
            }
        }
        TweenCamera (from, to, time, () => {
            if (MoveCameraToSlotComplete != null) {
                MoveCameraToSlotComplete();
            }
            if (callBack != null) {
                callBack();
            }
        });
    }

    /// <summary>
    /// Same timing rules as MoveCameraToSlot, but for a world position whose y is replaced by the
    /// camera's height. The 2.56 shift is applied only when isOffset is set, and it also raises
    /// MoveCameraToSlotComplete.
    /// </summary>
    public void MoveCameraByPos(Vector3 pos, float time, Action callBack, bool isOffset = false)
    {
        Vector3 from = cityCamera.transform.localPosition;
        Vector3 to = new Vector3(pos.x, cityCamera.transform.localPosition.y, pos.z);
        if (isOffset) {
            to.x -= 2.56f;
            to.z -= 2.56f;
        }
        if (!PlayerProxy.Instance.FTEComplete) {
            var dis = Vector2.Distance(from, to);
            var t = dis * 0.3f/4;
            Debug.Log(time+"******"+t);
            time = t;
            if (time < 0.3f) {
                time = 0.3f;
            }
            if (time > 2f) {
                time = 2f;
            }
        }
        TweenCamera (from, to, time, () => {
            if (MoveCameraToSlotComplete != null) {
                MoveCameraToSlotComplete();
            }
            if (callBack != null) {
                callBack();
            }
        });
    }

    public Vector3 getCameraPositionForMenu(int slotId)
    {
        Slot slot = buildings.slotList.Find ((Slot s) => {
            return s.Id == slotId;
        });
        // For the castle, 40 is added to all four menu bounds, which shifts the menu box right and
        // up by 40 times the menu scale rather than enlarging it.
        float castleOffset = slot.Building.type_id == (int)BuildingConstants.CASTLE ? 40 : 0;
        return getCameraPositionForMenu(slot.transform, castleOffset);
    }

    /// <summary>
    /// Projects the menu's four edges to screen space and computes the pixel shift that keeps them
    /// inside SCREEN_BLANK. It turns that shift into a world offset through the shifted building
    /// point and returns the camera local position that applies it, without moving the camera.
    /// Example: a left edge at screen x 40 gives offset.x = 90 - 40 = 50 px.
    /// </summary>
    public Vector3 getCameraPositionForMenu(Transform transform, float castleOffset = 0)
    {
        Camera cam = cityCamera.GetComponent<Camera>();

        float scale = cityUI.circleMenu.transform.localScale.x;
        Vector2 offset = Vector2.zero;

        Vector3 buildingPos = transform.position;
        Vector3 leftEdge = buildingPos;
        leftEdge.x += (MENU_BOUND_POINTS.x + castleOffset) * scale;
        leftEdge = cam.WorldToScreenPoint(leftEdge);

        Vector3 rightEdge = buildingPos;
        rightEdge.x += (MENU_BOUND_POINTS.y + castleOffset) * scale;
        rightEdge = cam.WorldToScreenPoint(rightEdge);

        Vector3 topEdge = buildingPos;
        topEdge.z += (MENU_BOUND_POINTS.z + castleOffset) * scale;
        topEdge = cam.WorldToScreenPoint(topEdge);

        Vector3 bottomEdge = buildingPos;
        bottomEdge.z += (MENU_BOUND_POINTS.w + castleOffset) * scale;
        bottomEdge = cam.WorldToScreenPoint(bottomEdge);

        // Left wins over right and bottom over top when both overflow, so a menu wider than the
        // free area stays aligned to the left and bottom margins.
        if (leftEdge.x < SCREEN_BLANK.x) {
            offset.x = SCREEN_BLANK.x - leftEdge.x;
        } else if (rightEdge.x > Screen.width - SCREEN_BLANK.y) {
            offset.x = Screen.width - SCREEN_BLANK.y - rightEdge.x;
        }

        if (bottomEdge.y < SCREEN_BLANK.w) {
            offset.y = SCREEN_BLANK.w - bottomEdge.y;
        } else if (topEdge.y > Screen.height - SCREEN_BLANK.z) {
            offset.y = Screen.height - SCREEN_BLANK.z - topEdge.y;
        }

        Vector3 blockS = cam.WorldToScreenPoint(buildingPos);
        blockS.x += offset.x;
        blockS.y += offset.y;
        blockS.z = 0;
        Vector3 blockWC = cam.ScreenToWorldPoint(blockS);

        offset.x = transform.position.x - blockWC.x;
        offset.y = transform.position.z - blockWC.z;

        Vector3 cameraPos = cam.transform.position;
        cameraPos.x += offset.x;
        cameraPos.z += offset.y;
        
        // The camera's world position is set briefly only to read back the matching local
        // position, then restored so the visible camera does not jump.
        Vector3 savedLocalPosition = cam.transform.localPosition;
        cam.transform.position = cameraPos;
        cameraPos = cam.transform.localPosition;
        cam.transform.localPosition = savedLocalPosition;

        return cameraPos;
    }

    /// <summary>
    /// Uses the slot's local position with the camera's current height, for a local-space camera
    /// target.
    /// </summary>
    Vector3 GetSlotCameraCoord(int slotId)
    {
        Slot slot = buildings.slotList.Find ((Slot s) => {
            return s.Id == slotId;
        });
        Vector3 pos = slot.transform.localPosition;
        return new Vector3 (pos.x, cityCamera.transform.localPosition.y, pos.z);
    }

    /// <summary>
    /// Stops the TouchCamera loop and snaps to the start so the Go tween runs once, linearly, from
    /// a known point. On completion mouse and touch input is turned on for every UICamera before
    /// the callback runs.
    /// </summary>
    void TweenCamera(Vector3 from, Vector3 to, float time, Action callBack = null)
    {
        cityCamera.GetComponent<TouchCamera>().StopLoop();
        cityCamera.transform.localPosition = from;


        Go.to(cityCamera.transform, time, new GoTweenConfig()
            .localPosition(to)
            .setEaseType(GoEaseType.Linear)
            .setIterations(1))
            .setOnCompleteHandler((tween) => {
            foreach (UICamera c in UICamera.list) {
                c.useMouse = c.useTouch = true;
            }
            if (callBack != null)
                callBack();
        });
    }


    SpriteRenderer[] wallRenderer
    {
        get {
            // Throws if no visible slot holds the walls. This also records wallBuilding as
            // a side effect, which setWallColor relies on.
            Slot s = Slots.Find((Slot _s) => {
                    return _s.Building.type_id == (int)BuildingConstants.WALLS; 
                });
            Transform wallsTran = s.Building.transform.Find ("Walls");
            wallBuilding = s.Building;
            return wallsTran.GetComponentsInChildren<SpriteRenderer>();
        }
    }

    /// <summary>
    /// Runs only once, guarded by cityBgMaterial. Reading Renderer.material gives each renderer its
    /// own material instance, which setCityColor then tints. It starts from white, fixes the
    /// season, and schedules the hourly check by name every 60 s.
    /// </summary>
    public void initCityColor()
    {
        if (cityBgMaterial != null) {
            return;
        }

        cityBgMaterial = new List<Material>();
        foreach (MeshRenderer mesh in bgRenders) {
            cityBgMaterial.Add(mesh.material);
        }


        zhuzi1Material = zhuzi1.material;
        sgameMaterial = sgameHole.material;
        pubuMaterial = pubu.material;
        heanMaterial = hean.material;
        goddessMaterial = goddess.material;
        foreach (SpriteRenderer renderer in newheans) {
            newheanMaterials.Add(renderer.material);
        }
        SpriteRenderer[] renderers = hedi.GetComponentsInChildren<SpriteRenderer> ();
        foreach (SpriteRenderer renderer in renderers) {
            hediMaterials.Add(renderer.material);
        }

        foreach (SpriteRenderer renderer in nearbgs) {
            nearbgMaterials.Add(renderer.material);
        }

        foreach (MeshRenderer mesh in farbgs) {
            farbgMaterials.Add(mesh.material);
        }

        foreach (MeshRenderer mesh in sees) {
            seeMaterials.Add(mesh.material);
        }

        cloudMeshRenderers = bg.clouds.GetComponentsInChildren<MeshRenderer>();

        movings = walkers.GetComponentsInChildren<PathMoving3D>();

        currColor = START_COLOR;
        isSummerSeason = isSummer();
        // -1 cannot equal a real hour, so the first setCityColorinDay call always starts a ramp.
        currentHour = -1;
        tweenTime = -1;
        InvokeRepeating ("setCityColorinDay", 0.1f, 60f);
    }

    /// <summary>
    /// Starts a new ramp only when the local hour differs from the one last targeted, restarting
    /// tweenTime at 0 and scheduling LerpCityColor every RAMP_TIME seconds.
    /// </summary>
    public void setCityColorinDay() {
        int hour = getColorChangeTime ();

        if (currentHour != hour) {
            desColor = getCityColor (hour);
            tweenTime = 0;
            // Step per tick is 0.05 / 20 = 0.0025, so tweenTime reaches 1 after 400 ticks, about
            // 20 s.
            deltaTime = RAMP_TIME / (CHANGE_DURATION / 1);
            currentHour = hour;
            InvokeRepeating ("LerpCityColor", 0.1f, RAMP_TIME);
        }
    }

    /// <summary>
    /// Does nothing while the city is inactive, so a ramp pauses while the map is shown. Because
    /// currColor is lerped from its own latest value, it approaches the target quickly. It becomes
    /// exactly desColor when the clamped factor reaches 1; the target is then applied, the repeat
    /// cancelled and the lights set for the hour.
    /// </summary>
    public void LerpCityColor() {
        if(!this.gameObject.activeInHierarchy) {
            return;
        }

        if (currColor != desColor) {
            setCityColor (currColor);
            currColor = Color.Lerp (currColor, desColor, Mathf.Clamp01 (tweenTime += deltaTime));
        }
        if (currColor == desColor) {
            setCityColor (currColor);
            CancelInvoke ("LerpCityColor");
            setCityLights (getColorChangeTime ());
        }
    }

    public void setCityColor(int hour) {
        setCityColor (getCityColor (hour));
    }

    /// <summary>
    /// Piecewise-linear colour over the hour: night before dawn, dawn at dawn, then blends between
    /// the key colours up to night, and night until 24. Example: summer hour 6 gives delta
    /// (6-5)/(8-5) = 1/3, so red is 0.490 + (1 - 0.490)/3, about 0.66. Winter hour 18 lies halfway
    /// from dusk to night.
    /// </summary>
    public Color getCityColor(int hour) {
        Color color = COLOR_MORNING;

        int DATETIME_DAWN = isSummerSeason ? DATETIME_DAWN_SUMMER : DATETIME_DAWN_WINTER;
        int DATETIME_MORNING = isSummerSeason ? DATETIME_MORNING_SUMMER : DATETIME_MORNING_WINTER;
        int DATETIME_NOON = isSummerSeason ? DATETIME_NOON_SUMMER : DATETIME_NOON_WINTER;
        int DATETIME_DUSK = isSummerSeason ? DATETIME_DUSK_SUMMER : DATETIME_DUSK_WINTER;
        int DATETIME_NIGHT = isSummerSeason ? DATETIME_NIGHT_SUMMER : DATETIME_NIGHT_WINTER;

        if (hour <= DATETIME_DAWN) {
            if (hour < DATETIME_DAWN) {
                color = COLOR_NIGHT;
            } else {
                color = COLOR_DAWN;
            }
        } else if (hour > DATETIME_DAWN && hour <= DATETIME_MORNING) {
            float delta = (float)(hour - DATETIME_DAWN) / (float)(DATETIME_MORNING - DATETIME_DAWN);
            color.r = COLOR_DAWN.r + (COLOR_MORNING.r - COLOR_DAWN.r) * delta;
            color.g = COLOR_DAWN.g + (COLOR_MORNING.g - COLOR_DAWN.g) * delta;
            color.b = COLOR_DAWN.b + (COLOR_MORNING.b - COLOR_DAWN.b) * delta;
        } else if (hour > DATETIME_MORNING && hour <= DATETIME_NOON) {
            float delta = (float)(hour - DATETIME_MORNING) / (float)(DATETIME_NOON - DATETIME_MORNING);
            color.r = COLOR_MORNING.r + (COLOR_NOON.r - COLOR_MORNING.r) * delta;
            color.g = COLOR_MORNING.g + (COLOR_NOON.g - COLOR_MORNING.g) * delta;
            color.b = COLOR_MORNING.b + (COLOR_NOON.b - COLOR_MORNING.b) * delta;
        } else if (hour > DATETIME_NOON && hour <= DATETIME_DUSK) {
            float delta = (float)(hour - DATETIME_NOON) / (float)(DATETIME_DUSK - DATETIME_NOON);
            color.r = COLOR_NOON.r + (COLOR_DUSK.r - COLOR_NOON.r) * delta;
            color.g = COLOR_NOON.g + (COLOR_DUSK.g - COLOR_NOON.g) * delta;
            color.b = COLOR_NOON.b + (COLOR_DUSK.b - COLOR_NOON.b) * delta;
        } else if (hour > DATETIME_DUSK && hour <= DATETIME_MIDNIGHT) {
            if (hour <= DATETIME_NIGHT) {
                float delta = (float)(hour - DATETIME_DUSK) / (float)(DATETIME_NIGHT - DATETIME_DUSK);
                color.r = COLOR_DUSK.r + (COLOR_NIGHT.r - COLOR_DUSK.r) * delta;
                color.g = COLOR_DUSK.g + (COLOR_NIGHT.g - COLOR_DUSK.g) * delta;
                color.b = COLOR_DUSK.b + (COLOR_NIGHT.b - COLOR_DUSK.b) * delta;
            } else {
                color = COLOR_NIGHT;
            }
        }

        return color;
    }

    public void setCityLights(int hour) {
        setCityLights(isShowLights (hour));
    }

    /// <summary>
    /// Lights are on up to and including the morning hour and after dusk. In summer that is hours 0
    /// to 8 and 19 to 23; in winter, 0 to 10 and 18 to 23.
    /// </summary>
    bool isShowLights(int hour) {
        bool isShowLights = false;
        int DATETIME_MORNING = isSummerSeason ? DATETIME_MORNING_SUMMER : DATETIME_MORNING_WINTER;
        int DATETIME_DUSK = isSummerSeason ? DATETIME_DUSK_SUMMER : DATETIME_DUSK_WINTER;
        if (hour <= DATETIME_MORNING || hour > DATETIME_DUSK) {
            isShowLights = true;
        }
        return isShowLights;
    }

    /// <summary>
    /// Uses the device's local clock, so the scene follows the player's own time of day.
    /// </summary>
    public int getColorChangeTime() {
        return DateTime.Now.Hour;
    }

    /// <summary>
    /// Months 5 through 9 count as summer; all others use the winter hours.
    /// </summary>
    public bool isSummer() {
        int month = getColorChangeMonth();
        return (month > 4 && month < 10);
    }

    public int getColorChangeMonth() {
        return DateTime.Now.Month;
    }

    /// <summary>
    /// Applies one colour to every collected material, clouds (keeping their alpha), walkers, sky,
    /// walls and the special buildings. Buildings in visible slots get it too, except type 2, which
    /// also skips their flag and heal-light colours. The sky gets the brightest channel alongside
    /// the colour.
    /// </summary>
    void setCityColor(Color color) {
        foreach (Material mat in cityBgMaterial) {
            mat.color = color;
        }

        zhuzi1Material.color = color;
        sgameMaterial.color = color;
        pubuMaterial.color = color;
        heanMaterial.color = color;
        goddessMaterial.color = color;

        foreach (Material mat in newheanMaterials) {
            mat.color = color;
        }
        foreach (Material mat in hediMaterials) {
            mat.color = color;
        }
        foreach (Material mat in nearbgMaterials) {
            mat.color = color;
        }
        foreach (Material mat in farbgMaterials) {
            mat.color = color;
        }
        foreach (Material mat in seeMaterials) {
            mat.color = color;
        }
            
        foreach (MeshRenderer mesh in cloudMeshRenderers) {
            mesh.material.color = new Color(color.r, color.g, color.b, mesh.material.color.a);
        }
        foreach (PathMoving3D pathMoving in movings) {
            pathMoving.updateColor(color);
        }
        sky.setColor(getSpriteColorMax(color), color);
        setWallColor(color);
        int heanTypeId = 2;
        foreach (Slot slot in Slots) {
            if (slot.Building.type_id != heanTypeId) {
                setBuildingColor(slot.Building, color);
                setBuildingFlagsColor(slot.Building, color);
                setHospitalHealLightsColor(slot.Building, color);
            }
        }
        windmillBuilding.UpdateColor(color);
        activityBuilding.UpdateColor (color);
        dragonBuilding.UpdateColor(color);
        dragonChest.UpdateColor (color);
        bigShip.UpdateColor (color);
        merchantBuilding.UpdateColor (color);
        wheelGameBuilding.UpdateColor (color);
        wishTreeRender.material.color = color;
        foreach (SpriteRenderer _spr in blockRender) {
            _spr.material.color = color;
        }
    }

    /// <summary>
    /// Switches lights on or off for every visible slot's building and the fixed special buildings
    /// together.
    /// </summary>
    void setCityLights(bool isShowLights) {
        if (isShowLights) {
            foreach (Slot slot in Slots) {
                slot.Building.showLights();
            }
            windmillBuilding.showLights();
            activityBuilding.showLights();
            dragonBuilding.showLights();
            dragonChest.showLights();
            bigShip.showLights();
            merchantBuilding.showLights();
            wheelGameBuilding.showLights();
        } else {
            foreach (Slot slot in Slots) {
                slot.Building.hideLights();
            }
            activityBuilding.hideLights();
            dragonBuilding.hideLights();
            dragonChest.hideLights();
            windmillBuilding.hideLights();
            bigShip.hideLights();
            merchantBuilding.hideLights();
            wheelGameBuilding.hideLights();
        }
    }

    void setBuildingColor(BaseBuilding building, Color color) {
        if (building != null) {
            setBuildingBuildColor(building, color);
            building.UpdateColor(color);
        }
    }

    void setBuildingLights(BaseBuilding building, bool isShowLights) {
        if (building != null) {
            if (isShowLights) {
                building.showLights();
            } else {
                building.hideLights();
            }
        }
    }

    void setWallColor(Color color) {
        SpriteRenderer[] renderers = wallRenderer;
        if (renderers != null) {
            setBuildingBuildColor(wallBuilding, color);
            foreach (SpriteRenderer renderer in renderers) {
                renderer.material.color = color;
            }
        }
    }

    void showFlags(BaseBuilding building) {
        if (building != null) {
            building.showFlags();
        }
    }

    /// <summary>
    /// Refreshes only the first visible slot whose building is a hospital; nothing happens if there
    /// is none.
    /// </summary>
    public void updateHospitalLights() {
        Slot	slot = Slots.Find ((Slot s) => {
            return s.Building.type_id == (int) BuildingConstants.HOSPITAL;
        });
        if (slot != null) {
            updateHospitalLights (slot.Building);
        }
    }

    void updateHospitalLights(BaseBuilding building) {
        if (building != null && building.type_id == (int) BuildingConstants.HOSPITAL) {
            building.updateHospitalLights();
        }
    }

    /// <summary>
    /// Heal lights use the normalised colour from getSpriteColorMax, so they stay bright at night.
    /// </summary>
    void setHospitalHealLightsColor(BaseBuilding building, Color color) {
        if (building != null && building.type_id == (int) BuildingConstants.HOSPITAL) {
            float spriteMax = getSpriteColorMax(color);
            building.setHospitalHealLightColors(new Color(color.r/spriteMax, color.g/spriteMax, color.b/spriteMax, 1));
        }
    }

    void setBuildingFlagsColor(BaseBuilding building, Color color) {
        if (building != null) {
            float spriteMax = getSpriteColorMax(color);
            building.setFlagColors(new Color(color.r/spriteMax, color.g/spriteMax, color.b/spriteMax, 1));
        }
    }

    /// <summary>
    /// Largest channel, floored at 0.5; dividing by it lifts the brightest channel to 1. Example:
    /// the night colour's max is 0.757, so flags become about (0.648, 0.715, 1); white stays white,
    /// and a colour whose channels are all below 0.5 can be at most doubled.
    /// </summary>
    float getSpriteColorMax(Color color) {
        float spriteMax = Mathf.Max(color.r, color.g);
        spriteMax = Mathf.Max(spriteMax, color.b);
        if (spriteMax < 0.5f) {
            spriteMax = 0.5f;
        }
        return spriteMax;
    }

    void setBuildingBuildColor(BaseBuilding building, Color color) {
    }
    #region 建筑飘窗
    void OnMenuListCompleteShowMessage()
    {
        if (OnMenuListCompleteShow != null) {
            OnMenuListCompleteShow(this, EventArgs.Empty);
        }
    }
    #endregion

    /// <summary>
    /// Forwards straight to the push-notification proxy to register the resource-collect
    /// notification.
    /// </summary>
    public void DelayAddCollectResourceNotification()
    {
        PushNotificationProxy.Instance.AddCollectResourceNotification();
    }

    public event EventHandler OnMenuListCompleteShow;
}
