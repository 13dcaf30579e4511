/*
 * Pans and zooms an orthographic camera from touch input, kept inside a rectangle given by the map
 * size times pixelPerUnit. Update skips input when NGUI takes the touch, when the collider is
 * disabled, or when the first UICamera accepts neither mouse nor touch. UpdateTouch then branches
 * on touch count. One finger drags the camera or triggers collection flags. Two fingers pinch-zoom
 * about their midpoint. No fingers lets the drag coast with friction and eases an extreme zoom
 * back into a softer range. Bounds depend on orthographicSize, so CalculateMapBounds must run
 * after every size change, and LateUpdate clamps x and z to them each frame.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// A script that allows Orthographic Cameras to be moved and zoomed on Unity3d for Touch Devices. Is restricted to a rectangle area.
/// </summary>
public class TouchCamera : MonoBehaviour {
	/// <summary>
	/// When true, Update ignores input whenever IsNGUIActive reports the first touch over NGUI.
	/// </summary>
	public bool isJudgeNGUI = true;
	public Material GridMaterial;
	//defines the boundaries of the map the camera can show in orthographic view (units)
	public float mapWidth = 1f;
	/// <summary>
	/// CalculateMapBounds multiplies both sizes by pixelPerUnit, so a width of 2000 at 0.02 becomes
	/// 40 world units, centred on zero.
	/// </summary>
	public float mapHeight = 1f;
	
	//number of pixels corresponding to 1 unit in game world (not to be confused with pixels per inch)
	public float pixelPerUnit = 0.02f;
    //刷新地图的时候聚焦自己城堡的调整的偏移量
    public float minZoomOffset = 6;
	//stores touch positions online
	Vector2?[] oldTouchPositions = { 
					    null,
					    null
				   };
	/// <summary>
	/// The ratio of the old pinch length to the new one scales orthographicSize on each pinch
	/// frame.
	/// </summary>
	Vector2 oldTouchVector;
	float oldTouchDistance;

    /// <summary>
    /// All three zoom values are recomputed in Start. maxOffset and minOffset are multiples of
    /// normalZoom and are used only when useMinMaxValue is false.
    /// </summary>
    private float minZoom = 1f;
    private float maxZoom = 20f;
    private float normalZoom = 1f;
    private float maxOffset = 2f;
    private float minOffset = 1f;

    /// <summary>
    /// Coasting speed is multiplied by this each frame. At 0.9, a speed of 10 falls below the 0.1
    /// stop threshold after about 44 frames.
    /// </summary>
    private float friction = 0.9f;
    //相机的引用
	Camera _camera;
    /// <summary>
    /// 相机运动可运动的上下左右边界
    /// </summary>
	float minX, maxX, minY, maxY;
    //相机左右移动的半和世界高度的一半
    float horizontalExtent, verticalExtent;

    //循环标记
    private bool loop;
    //判断缩放
    private bool zoom;
    //判断第一次点击的位置
    private Vector2 firstPosition = Vector2.zero;
    /// <summary>
    /// Static, so subscribers hear drags from every TouchCamera instance.
    /// </summary>
    public static event Action OnDrag;
    //判断碰撞
    private bool hitCollection = false;
    //相机是否初始化
    private bool isInit = false;
    /// <summary>
    /// Coasting velocity in screen pixels per frame. It is set from the last drag step and zeroed
    /// on every one-finger frame before that.
    /// </summary>
    private float speedX = 0;
    private float speedY = 0;

    /// <summary>
    /// 最远缩放比例
    /// </summary>
    private const float MaxScaleRatio = 0.85f;
    /// <summary>
    /// 最近缩放比例
    /// </summary>
    private const float MinScaleRatio = 1.15f;

    //相机缩放时候用到的运动判断
    bool isRepeat = false;
    /// <summary>
    /// normalZoom is half of a 750-pixel reference height in units: 750 × 0.02 / 2 = 7.5. With
    /// useMinMaxValue, zoom runs from a quarter of that up to it and starts fully out. Otherwise,
    /// max is the smaller of normalZoom × maxOffset and t, the half-height at which the map width
    /// fills a 1334:750 view. Min is normalZoom × minOffset, and the start size is 1.5 ×
    /// normalZoom, which Start does not clamp.
    /// </summary>
    void Start()
    {
        _camera = GetComponent<Camera>();
        float t = mapWidth / aspect * pixelPerUnit * 0.5f;
        normalZoom = 750 * pixelPerUnit * 0.5f;
        if (useMinMaxValue)
        {
            maxZoom = normalZoom;
            minZoom = normalZoom / 4;

            _camera.orthographicSize = maxZoom;
        }
        else
        {
            maxZoom = Mathf.Min(normalZoom * maxOffset, t);
            minZoom = normalZoom * minOffset;
            _camera.orthographicSize = normalZoom * 1.5f;
        }
        CalculateMapBounds();
	}
    /// <summary>
    /// Keeps the visible half-extents inside the map. A 40-unit-wide map at size 7.5 and aspect
    /// 16/9 has a half-width of 13.33, so the camera's x runs from -6.67 to 6.67.
    /// </summary>
    private void CalculateMapBounds()
    {
        //因为是按照高度固定的 所以向上和下是拓展高度的一半
        verticalExtent = _camera.orthographicSize;
       //左右移动的范围就是世界宽度的一半
        horizontalExtent = _camera.orthographicSize * _camera.aspect;

        minX = horizontalExtent - mapWidth * pixelPerUnit / 2f;                 
        maxX = mapWidth * pixelPerUnit / 2f - horizontalExtent;               
        minY = verticalExtent - mapHeight * pixelPerUnit / 2f;  
        maxY = mapHeight * pixelPerUnit / 2f - verticalExtent;
     
    }

	/// <summary>
	/// True only when UICamera.Raycast hits an NGUI element at the first touch and a physics ray
	/// from the current UI camera hits something not on layer 9 or 13.
	/// </summary>
	static bool IsNGUIActive {
		get {
			if (Input.touchCount > 0) {
				if (UICamera.currentCamera != null) {
					Vector2 position = Input.GetTouch(0).position;
					Ray ray = UICamera.currentCamera.ScreenPointToRay (position);
					RaycastHit hit;
					// The Raycast return value is ignored. When nothing is hit, hit.transform is
					// null, which makes the property false.
					Physics.Raycast(ray,out hit);
					return UICamera.Raycast(position) && hit.transform != null && hit.transform.gameObject.layer != 9 && hit.transform.gameObject.layer !=13; //ngui 触摸检测不穿透地表
				} else {
					return false;
				}
			} else {
				return false;
			}
		}
	}
    public float MaxZoom
    {
        get
        {
            return maxZoom;
        }
    }
    public float MinZoom
    {
        get
        {
            return minZoom;
        }
    }
    public float NormalZoom
    {
        get
        {
            return normalZoom;
        }
    }
	/// <summary>
	/// Read only in Start, so changing it later leaves the zoom limits as they were.
	/// </summary>
	public bool useMinMaxValue;
	// Update is called once per frame
	void Update () {
		// Needs at least one UICamera and a Collider on this object. Disabling that collider
		// freezes camera input.
		UICamera camera = UICamera.list [0];
		Collider collider = GetComponent<Collider> ();
		// && binds tighter than ||, so the NGUI check applies only when isJudgeNGUI is set.
		if (isJudgeNGUI && IsNGUIActive || collider.enabled == false || (camera.useMouse == false&& camera.useTouch == false)) {
			return;
		}
        UpdateTouch();
	}
    /// <summary> update touch
    /// @date 2014-01-28
    /// </summary>
    void UpdateTouch()
    {
        // The two oldTouchPositions slots hold the previous gesture: both null means none, only
        // slot 0 means a drag, and both set means a pinch.
        Touch[] touches = Input.touches;

        /// *当没有按下任何屏幕的时候
        if (touches.Length == 0)
        {
            /// **将存储第一手指触摸状态的位置数组归空
            oldTouchPositions[0] = null;
            /// **将存储第二手指触摸状态的位置数组归空
            oldTouchPositions[1] = null;
            /// **将循环运动设置成是
            loop = true;
            /// **停止碰撞检测
            hitCollection = false;
            /// **将第一次点击的坐标位置进行充值为0
            firstPosition = Vector2.zero;
            /// **是否确保相机是否已经初始化
            /// **如果确保执行缩放
            if (isInit)
            {
                // Set on every finger-free frame once a pinch has happened, and consumed by Loop.
                // Before the first pinch, releases never snap the zoom.
                zoom = true;
            }
        }

        /// *如果只有一个手指触摸
        else
            /// **如果只有一个手指按下屏幕的时候 说明没有操作相机进行缩小和放大
            if (touches.Length == 1)
            {           
                // A finger down cancels coasting and any pending snap-back.
                loop = false;
                zoom = false;

                speedX = speedY = 0;

                /// **如果第一次运动的位置为0则获得运动之后的第一次位置
                if (firstPosition == Vector2.zero)
                    firstPosition = touches[0].position;

                //处理碰撞检测
                if (oldTouchPositions[0] == null && oldTouchPositions[1] == null)
                {
                    // Only on a touch's first frame, a ray from Camera.main on the InCityUI layer,
                    // up to 100 units, looks for a CollectionFlag. A hit after the tutorial turns
                    // the whole touch into collecting.
                    RaycastHit hit;
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    /// **判断点击位置是否获得碰撞
                    if (Physics.Raycast(ray, out hit, 100, 1 << LayerMask.NameToLayer("InCityUI")))
                    {
                        /// **如果碰撞的组件是采集
                        if (hit.collider.GetComponent<CollectionFlag>() != null)
                        {
                            /// **判断新手引导是否结算 如果结算执行采集
                            if (PlayerProxy.Instance.FTEComplete)
                            {
                                // Stays true until every finger lifts, so the touch cannot become
                                // a drag.
                                hitCollection = true;
                            }
                        }
                    }
                }
                /// **进行碰撞检测
                if (hitCollection)
                {
                    RaycastHit hit;
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    /// **判断点击位置是否获得碰撞
                    if (Physics.Raycast(ray, out hit, 100, 1 << LayerMask.NameToLayer("InCityUI")))
                    {
                        /// **如果碰撞的组件是采集
                        if (hit.collider.GetComponent<CollectionFlag>() != null)
                        {
                            // Each frame the pointer is over a flag, OnCollection is called again.
                            hit.collider.GetComponent<CollectionFlag>().OnCollection();
                        }
                    }
                    // Returning also skips Loop for this frame.
                    return;
                }

                /// **如果两个手指的操作都没有则应该进行第一次初始化
                if (oldTouchPositions[0] == null || oldTouchPositions[1] != null)
                {
                    /// **悬着左上角的点作为第一次初始落点 将这个点位移动到相机的中心则相机应该跟随手指的运动而移动
                    oldTouchPositions[0] = touches[0].position;
                    // Also reached when going from two fingers to one, so the drag restarts from
                    // the remaining finger instead of jumping.
                    oldTouchPositions[1] = null;
                }
                else
                {
                    /// **获得点击位置的变化率 diff
				Vector2 nCurPos = touches [0].position;
                    // Old minus new, so the camera moves against the finger and the map appears to
                    // follow it.
                    Vector3 diff = oldTouchPositions[0].Value - nCurPos;
                    /// *logic in here 根据上面的这个速度让相机去移动 使得相机跟随手指进行移动
                    speedX = diff.x * 1.5f;
                    // A 10-pixel step gives a speed of 15, first applied in Loop as 13.5 after
                    // friction.
                    speedY = diff.y * 1.5f;
				oldTouchPositions [0] = nCurPos;
                    // Slot 0 is already updated, so the OnDrag distance check uses the current
                    // finger position.
                    UpdateCameraPosition(diff);
                }
            }

            else
            {
                // Flips on the first two-finger frame and never resets.
                if (isInit == false)
                    isInit = true;
                /// **更新单点触摸的位置
                /// *execute in here
                if (oldTouchPositions[1] == null)
                {
                    /// **如果发现第二个触摸的手指位置为null则说明当前只有一次触摸 将当前两个触摸点的位置分别记录
                    oldTouchPositions[0] = touches[0].position;
                    // The first pinch frame only records the fingers and does not move the camera.
                    oldTouchPositions[1] = touches[1].position;
                    /// **获得当前触摸点运动轨迹向量和运动轨迹向量
                    oldTouchVector = (Vector2)(oldTouchPositions[0] - oldTouchPositions[1]);
                    /// **获得点击之前的运动距离
                    oldTouchDistance = oldTouchVector.magnitude;
                }
                else
                {
                    // Stops a snap-back from being requested while pinching.
                    zoom = false;
                    /// **否则 说明已经有点击位置分别是两个 让相机运动起来 获得屏幕的高度
                    Vector2 screenSize = new Vector2(_camera.pixelWidth, _camera.pixelHeight);
                    /// **判断加载当前触摸点的坐标以及向量
                    Vector2[] newPositions = { touches[0].position, touches[1].position };
                    Vector2 newTouchVector = newPositions[0] - newPositions[1];
                    float newTouchDistance = newTouchVector.magnitude;
                    /// **让相机的位置向量始终指向原来指向
                    /// **其中 后面的除法是获得相机的单位方向向量
                    /// **乘以正交相机的高度size   尺寸
                    /// **除以相机原来的宽度 获得相机的单位尺寸比例
                    /// **两个触摸点的单位距离想量
                    transform.position += transform.TransformDirection(((oldTouchPositions[0] + oldTouchPositions[1] - screenSize) * _camera.orthographicSize / screenSize.y).GetValueOrDefault());
                            /// **让正交相机的位置向量进行偏移方向向量和移动距离比例的口径式得 获得新的相机移动的距离
                            _camera.orthographicSize *= oldTouchDistance / newTouchDistance;

                            // Fingers moving from 200 to 400 pixels apart halve the size, for
                            // example 10 to 5, which is then clamped to [minZoom, maxZoom].
                            if (_camera.orthographicSize > maxZoom)
                            {
                                _camera.orthographicSize = maxZoom;
                            }
                            else if (_camera.orthographicSize < minZoom)
                            {
                                _camera.orthographicSize = minZoom;
                            }

                            // Together with the earlier add, this keeps the world point under the
                            // fingers' midpoint fixed. (p0+p1−screen) × size / height equals the
                            // midpoint's offset from centre times the 2·size/height units per
                            // pixel. The old offset is added at the old size and the new one
                            // subtracted at the new size.
                            transform.position -= transform.TransformDirection((newPositions[0] + newPositions[1] - screenSize) * _camera.orthographicSize / screenSize.y);

                            oldTouchPositions[0] = newPositions[0];
                            oldTouchPositions[1] = newPositions[1];
                            oldTouchVector = newTouchVector;
                            oldTouchDistance = newTouchDistance;
                            // Bounds shrink or grow with the view, so they must follow the new
                            // size before LateUpdate clamps.
                            CalculateMapBounds();
                            // Fired only by pinching, with the clamped size. Tweens and Scale do
                            // not raise it.
                            if (onCameraZoomHandler != null)
                            {
                                onCameraZoomHandler(_camera.orthographicSize);
                            }
                        

                    
                        }
            }
        // Runs after every branch except collecting, so coasting and snap-back are handled in the
        // same frame.
        Loop();
    }
    public event Action<float> onCameraZoomHandler;
	/// <summary>
	/// A fixed 1334:750 ratio of about 1.78, not the screen's. Only Start uses it.
	/// </summary>
	float aspect {
		get{ return 1334.0f/750.0f; }
	}

    /// <summary>
    /// A later finger-free frame sets loop again, but with speeds zeroed it stops at once.
    /// </summary>
    public void StopLoop()
    {
        loop = false;
        zoom = false;
        speedX = speedY = 0;
    }

    /// <summary>
    /// 执行动作
    /// </summary>
    void Loop()
    {
        if (loop)
        {
            // The stop check comes before friction, so the stopping frame still applies one more
            // scaled move.
            if (Mathf.Abs(speedX) < 0.1 && Mathf.Abs(speedY) < 0.1)
            {
                loop = false;
            }

            speedX *= friction;
            speedY *= friction;

            Vector3 vec = new Vector3(speedX, speedY, 0);

            UpdateCameraPosition(vec, true);
        }

        if (zoom)
        {
            zoom = false;

            // A size above 85% of maxZoom eases over 0.3 s to 0.85 × maxZoom, and one below 115%
            // of minZoom eases to 1.15 × minZoom. With maxZoom 7.5, the target is 6.375.
            if (_camera.orthographicSize > maxZoom * MaxScaleRatio)
            {
                // isRepeat is true only after a frame with a finger down, so each release starts
                // at most one tween instead of one per idle frame.
                if (!isRepeat)
                {
                    return;
                }
                // onupdate sends tweenUpdate to the camera's GameObject. That is this object,
                // since _camera comes from GetComponent, so each step sets the size and bounds.
                iTween.ValueTo(_camera.gameObject, iTween.Hash
                    ("name","CameraScale", "from", _camera.orthographicSize, "to", maxZoom * MaxScaleRatio, "time", 0.3f, "easetype", iTween.EaseType.linear, "onupdate", "tweenUpdate", "onupdatetarget", _camera.gameObject, "oncomplete", "tweenFinished"));
            }
            else if (_camera.orthographicSize < minZoom * MinScaleRatio)
            {
                if (!isRepeat)
                {
                    return;
                }
                iTween.ValueTo(_camera.gameObject, iTween.Hash
                    ("name","CameraScale", "from", _camera.orthographicSize, "to", minZoom * MinScaleRatio, "time", 0.3f, "easetype", iTween.EaseType.linear, "onupdate", "tweenUpdate", "onupdatetarget", _camera.gameObject, "oncomplete", "tweenFinished"));

            }
            else
            { 

            }
            isRepeat = false;
        }
        else
        {
            isRepeat = true;
            // Any finger down stops a running snap-back by its tween name.
            iTween.StopByName(_camera.gameObject, "CameraScale");
        }
    }

    public void tweenUpdate(float value)
    {
        _camera.orthographicSize = value;
        CalculateMapBounds();
    }

    private void tweenFinished()
    {
        CalculateMapBounds();
    }

    void UpdateCameraPosition(Vector3 delta, bool isLoop = false)
    {
        // One pixel spans 2 × size / pixelHeight units, so size 7.5 on a 750-pixel-tall view moves
        // 0.02 units per pixel. TransformDirection then applies the camera's rotation.
        transform.position += transform.TransformDirection(delta * _camera.orthographicSize / _camera.pixelHeight * 2);
        if (onCameraMoveHandler != null)
        {
            // Reports the current speeds, which are zero on a drag's first moving frame and decay
            // during coasting.
            onCameraMoveHandler(speedX, speedY);
        }
        //判断第一次点击到最终落手指的距离差是否大于24个像素点小于的话是点击事件 大于的话是拖地图
        if (firstPosition != Vector2.zero)
        {
            /// **如果大于设定的阈值 同时Drag事件已经订阅过 则可以行进行激发拖拽事件 如果是循环则不能再激发了
            if (Vector2.Distance(firstPosition, oldTouchPositions[0].Value) > 24f && OnDrag != null && !isLoop)
            {
                // Fires on every live drag frame past 24 pixels from the touch start, not once per
                // drag. Coasting passes isLoop and never fires it.
                OnDrag();
            }
        }
    }
    public event Action<float, float> onCameraMoveHandler;
    //更新数据之后的循环
    void LateUpdate()
    {
        //更新相机位置
        Vector3 pos = _camera.transform.position;
        /// **每次都判断相机的位置是否超过边界 一直约束相机的位置在设定的边界范围之内运动
		pos.x = Mathf.Clamp (pos.x, minX, maxX);
		// Runs after all movement and tweens in the frame. x uses the horizontal bounds and z the
		// vertical ones, and y is left alone.
		pos.z = Mathf.Clamp (pos.z, minY, maxY);
        _camera.transform.position = pos;
    }

    void OnPostRender()
    {

    }

    public void Scale(float dt)
    {
        // Sets the size directly, with no zoom-limit clamp and no zoom event, then refreshes the
        // bounds.
        _camera.orthographicSize = dt;
        CalculateMapBounds();
    }
}
