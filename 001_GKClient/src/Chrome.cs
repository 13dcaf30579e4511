/*
 * Drives the persistent HUD layer. It holds references to the HUD widgets and forwards their click
 * events to handlers that a mediator attaches through paired Register and UnRegister methods. The
 * largest piece keeps a dictionary of march bars in step with a worker list: it creates, destroys,
 * stacks and folds bars under the right-hand panel and resizes the panel's background. It also
 * keeps state of its own for the map-loading spinner tween, the coordinates label, the fog
 * direction arrows with their nearest view point, and panel depths while floating popups are open.
 * Awake must run before ShowMapLoading, because it records the resting position that the spinner
 * code restores.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using GKClient;
using UnityStandardAssets.ImageEffects;
using SELSAVIO.APP_VERSION;
using System.Collections;

/// <summary>
/// Names ChromeMediator through RegisterAttribute, and Unity keeps a __RegisterMediator component
/// on the same GameObject. Most public widget fields below are used without null checks, so they
/// need to be assigned in the scene.
/// </summary>
[RegisterAttribute(typeof(ChromeMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class Chrome : MonoBehaviour {

	public GKAvatar avatar;
	public GKResource resource;
	public GKGold gold;

	public LeftButtonList leftLayout;
	public RightButtonList rightLayout;

	public CollectionEffect collectionEffect;
	public WishingFlyEffect wishingIconEffect;
	public LevelUpCollectEffect collectItemEffect;
    public MapFlyEffect mapExploreEffect;

	public GameObject				loading;

	public GameObject				mapSearch;
    public GameObject				topMask;
	public UILabel					lblWorldListTitle;
    public ScreenCenterFlyEffect    expPowerFly;

	public UISprite allianceTipIco;
	public UIButton btnAllianceHelp;
	public UILabel lblAllianceHelpNumber;
	public UISprite lblAllianceHelpNumberBG;

	public UIButton btnTower;

	public UIButton btnSettings;
	public UIButton btnTask;
	public UIButton btnRes;

	public Camera chromeCamera;

	public UILabel lblMail;
	public UILabel lblAlliance;
	public UILabel lblItem;

	public HelperTip helperTip;

    public GameObject dragonTravelMask;

	public GKSwitch sceneSwitch;
	public TopLeft topLeft;
	public Top top;
	public TopRight topRight;
	public Left left;
	public Right right;
	public BottomLeft bottomLeft;
	public Bottom bottom;
	public BottomRight bottomRight;
	public Floating floating;

	/// <summary>
	/// Raised by OnWorkerBarClick and OnWorkerBarButtonClick. Subscribers arrive through
	/// RegisterJumpFromWorkerEvent and RegisterUpdateWorkerEvent.
	/// </summary>
	public event Action<Worker> OnWorkerBarClickHandler;
	public event Action<WorkerBar> OnWorkerBarButtonClickHandler;
	public event Action OnSearchMapHandler;
	public event Action ShowStoreHandler;
	public event Action ShowSettingsHandler;
	public event Action ShowTroopInfoHandler;
    public event Action ShowCityRssHandler;
    public event Action ShowHospitalHandler;

	/// <summary>
	/// Holds one bar per unfinished march, keyed by Worker.uid. Bars are children of
	/// right.workerBarTabel, and their stacking order follows the dictionary's enumeration order.
	/// </summary>
	public Dictionary<string, WorkerBar> workerbarDic = new Dictionary<string, WorkerBar>();

	public event Action updateWindowDepthHandler;
	public event Action levelupFinishCheckHandler;
	public event Action UpdateChromeDepthHandler;

	public event Action OnHelpAllianceHandler;

	/// <summary>
	/// Invokes the subscribers directly, so a handler has to be registered before the matching
	/// button can fire. The same holds for the four methods below.
	/// </summary>
	public void ShowSettings() {
		ShowSettingsHandler.Invoke ();
	}

	public void ShowStore() {
		ShowStoreHandler.Invoke ();
	}

	public void ShowTroopInfo() {
		ShowTroopInfoHandler.Invoke ();
	}

	public void ShowCityRss() {
		ShowCityRssHandler.Invoke ();
	}

	public void ShowHospital() {
		ShowHospitalHandler.Invoke ();
	}

	/// <summary>
	/// Rotates the guide arrow about the z axis by angle degrees and writes the distance with a km
	/// suffix. For example, length 12 shows 12km.
	/// </summary>
	public void UpdateArrow(float angle, int length, Vector3 target) {
		bottom.arrow.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, angle));
		bottom.lblDistance.text = length + "km";
	}

	/// <summary>
	/// Reconciles the bars with list. A known worker gets its Worker refreshed, and its bar is
	/// dropped once the worker is finished. An unknown unfinished worker gets a new bar. Bars whose
	/// uid is absent from list are removed. Example: bars {a, b} and list [a finished, c running]
	/// remove a and b and add c, leaving one bar.
	/// </summary>
	public void UpdateMarch(List<Worker> list) {
		HashSet<string> ids = new HashSet<string> ();
		HashSet<string> needRemove = new HashSet<string> ();

		// The count is taken before the pass. The table label and slide tween are refreshed only
		// when the net count changes, so replacing one bar with another leaves them as they were.
		int count = workerbarDic.Count;
		foreach (Worker w in list) {
			ids.Add (w.uid);
			if (workerbarDic.ContainsKey (w.uid)) {
				workerbarDic [w.uid].worker = w;
				if (w.IsFinish) {
					RemoveMarch(w.uid);
				}
			} else {
				if (!w.IsFinish) {
					AddWorkerBar (w);
				}
			}
		}

		// Removals are collected first because RemoveMarch edits workerbarDic, and changing a
		// Dictionary while enumerating it throws InvalidOperationException.
		foreach(KeyValuePair<string, WorkerBar> kvp in workerbarDic)
		{
			if(!ids.Contains(kvp.Key))
			{
				needRemove.Add(kvp.Key);
			}
		}

		foreach(string id in needRemove)
		{
			RemoveMarch(id);
		}

		if (count != workerbarDic.Count) {
			UpdateWorkerBarTable();
		}
	}

	/// <summary>
	/// Ignores unknown ids. Destroy takes effect later in the frame, but the entry leaves the
	/// dictionary at once, so the relayout that follows already skips it.
	/// </summary>
	public void RemoveMarch(string id) {
		if (workerbarDic.ContainsKey (id)) {
			WorkerBar bar = workerbarDic [id];
			workerbarDic.Remove (id);
			UnityEngine.Object.Destroy(bar.gameObject);
			LayoutWorkerBar ();
		}
	}

	/// <summary>
	/// A new bar's visibility matches the others: it is active only in the map scene while the
	/// world list is hidden. Without a prefab, no bar and no dictionary entry are created.
	/// </summary>
	private void AddWorkerBar(Worker worker) {
		if (worker == null) {
			return;
		} else {
			// The prefab is loaded lazily and cached on right.workerBarPrefab, so the Resources
			// lookup repeats only until it succeeds.
			LoadWorkerBarPrefab ();
			if (right.workerBarPrefab == null) {
				return;
			}
			workerbarDic [worker.uid] = UnityEngine.Object.Instantiate (right.workerBarPrefab);
			workerbarDic [worker.uid].transform.parent = right.workerBarTabel.transform;
			workerbarDic [worker.uid].transform.Reset ();
			workerbarDic [worker.uid].Create (worker);
			workerbarDic [worker.uid].gameObject.SetActive (MainGame.state == SceneState.MAP && !MainGame.Instance.worldList.gameObject.activeInHierarchy);
			LayoutWorkerBar ();
		}
	}

	/// <summary>
	/// Stacks bars 55 units apart from the table origin; for example, three bars sit at y 0, -55
	/// and -110. The fold button goes just under the last bar and is shown only above 30 bars.
	/// HideWorkBar then reapplies the current fold state.
	/// </summary>
	private void LayoutWorkerBar() {
		int spaceY = -55;
		int index = 0;
		right.hideWorkerButton.SetActive (workerbarDic.Count > 30);

		foreach (KeyValuePair<string, WorkerBar> kvp in workerbarDic) {
			kvp.Value.transform.localPosition = new Vector3(2, spaceY * index, 0);
			index++;
		}

		Vector3 hidepos = right.hideWorkerButton.transform.localPosition;
		hidepos.y = spaceY * index + right.workerBarTabel.transform.localPosition.y;
		right.hideWorkerButton.transform.localPosition = hidepos;

		HideWorkBar (right.hideWorkerButton.IsFolder);
	}

	/// <summary>
	/// When folded, only the first 30 bars in enumeration order stay active, and the background is
	/// sized for 30 rows (1650 plus 48). When unfolded, every bar is active and the height is 55
	/// per bar plus 48, or 42 with no bars; for example, 5 bars give 323.
	/// </summary>
	public void HideWorkBar(bool isFolder) {
		int spaceY = -55;
		int index = 0;

		foreach (KeyValuePair<string, WorkerBar> kvp in workerbarDic) {
			index++;
			// Each bar is activated first, so a bar hidden by an earlier fold comes back when the
			// list is unfolded.
			kvp.Value.gameObject.SetActive(true);
			if (isFolder) {
				kvp.Value.gameObject.SetActive(index <= 30);
			}
		}

		Vector3 hidepos = right.hideWorkerButton.transform.localPosition;
		if (isFolder) {
			hidepos.y = spaceY * 30 + right.workerBarTabel.transform.localPosition.y ;
			right.workerBarTabelBg.height = 1650 + (workerbarDic.Count == 0 ? 42 : 48);
		} else {
			hidepos.y = spaceY * index + right.workerBarTabel.transform.localPosition.y ;
			right.workerBarTabelBg.height = 55 * index  + (workerbarDic.Count == 0 ? 42 : 48);
		}
		right.hideWorkerButton.transform.localPosition = hidepos;
	}

	private void LoadWorkerBarPrefab() {
		if (right.workerBarPrefab == null) {
			right.workerBarPrefab = Resources.Load<WorkerBar> ("Prefabs/UI/Chrome/WorkerBar");
		}
	}

	/// <summary>
	/// HideWorkBar runs afterwards and reactivates the bars themselves. So when b is false, the
	/// bars stay hidden through their inactive parent table rather than through their own active
	/// flag.
	/// </summary>
	public void SetWorkerBar(bool b) {
		foreach (KeyValuePair<string, WorkerBar> kvp in workerbarDic) {
			kvp.Value.gameObject.SetActive(b);
		}
		right.workerBarTabel.gameObject.SetActive (b);
        HideWorkBar(right.hideWorkerButton.IsFolder);
	}

	/// <summary>
	/// Acts only while no bars exist. It then slides the empty table in or out depending on which
	/// end of its tween it rests at, and does nothing while the table sits between the two ends.
	/// </summary>
	public void onClickWokerBarNumber() {
        if (workerbarDic.Count > 0)
        {
            return;
        }

		if (right.workerBarTabel.transform.localPosition.x == right.workerBarTabel.to.x) {
            right.workerBarTabel.PlayReverse();
		} else if (right.workerBarTabel.transform.localPosition.x == right.workerBarTabel.from.x) {
			right.workerBarTabel.PlayForward();
		}
	}

	/// <summary>
	/// Shows the bar count over the march-slot property, which starts from the city's slot base;
	/// slot is a float, so the label reads like 2/3. The table slides out when empty and in when
	/// not, but only from a resting end point, so a running tween is not restarted.
	/// </summary>
	public void UpdateWorkerBarTable() {
		right.workerBarTabelBg.height = 55 * workerbarDic.Count  + (workerbarDic.Count == 0 ? 42 : 48);
		float slotBase = CityProxy.Instance.getMarchSlotBase();
		float slot = PropertyProxy.Instance.GetProperty (PropertyConstants.MARCH_SLOTS, slotBase);
		right.workerBarTabelNumber.text = workerbarDic.Count + "/" + slot;

		if (workerbarDic.Count == 0) {
			if (right.workerBarTabel.transform.localPosition.x == right.workerBarTabel.to.x) {
				right.workerBarTabel.PlayReverse();
			}
		} else {
			if (right.workerBarTabel.transform.localPosition.x == right.workerBarTabel.from.x) {
				right.workerBarTabel.PlayForward();
			}
		}
	}

	/// <summary>
	/// Routes the worker to the paid or free builder widget by isPayBuildingWorker.
	/// RemoveBuilderWorker uses the same flag, so the flag must not change between adding and
	/// removing a worker.
	/// </summary>
	public void UpdateBuildingWorker(Worker worker) {
		if (worker.isPayBuildingWorker) {
			rightLayout.payBuildingWorker.AddWorker(worker);
		} else {
			rightLayout.freeBuildingWorker.AddWorker(worker);
		}
	}

	public void RemoveBuilderWorker(Worker worker) {
		if (worker.isPayBuildingWorker) {
			rightLayout.payBuildingWorker.RemoveWorker(worker);
		} else {
			rightLayout.freeBuildingWorker.RemoveWorker(worker);
		}
	}

	public Vector3 GetWidgetPos(Transform trans) {
		return Vector3.zero;
	}

	/// <summary>
	/// Each Register method adds the handler to a widget's event, and its UnRegister twin removes
	/// it. Adding a handler twice makes it run twice, and removal needs an equal delegate: the same
	/// method on the same target.
	/// </summary>
	public void RegisterAvatarEvent(Action handler){
		avatar.ClickAvatarHandler += handler;
	}
	public void UnRegisterAvatarEvent(Action handler){
		avatar.ClickAvatarHandler -= handler;
	}

	public void RegisterResourceEvent(Action<ItemTypeConstants> handler){
		resource.ShowResQuickGetHandler += handler;
	}

	public void UnRegisterResourceEvent(Action<ItemTypeConstants> handler){
		resource.ShowResQuickGetHandler -= handler;
	}

	public void RegisterGoldEvent(Action handler){
		gold.onGoldHandler += handler;
	}

	public void UnregisterGoldEvent(Action handler){
		gold.onGoldHandler -= handler;
	}

	public void RegisterQuestEvent(Action handler){
		leftLayout.OnQuestHandler += handler;
	}

	public void UnRegisterQuestEvent(Action handler){
		leftLayout.OnQuestHandler -= handler;
	}

	public void RegisterQuestLabelEvent(Action handler){
		leftLayout.OnQuestLabelHandler += handler;
	}
	public void UnRegisterQuestLabelEvent(Action handler){
		leftLayout.OnQuestLabelHandler -= handler;
	}

	/// <summary>
	/// Shares ShowStoreHandler, so these subscribers run whenever ShowStore is called.
	/// </summary>
	public void RegisterItemEvent(Action handler){
		ShowStoreHandler += handler;
	}

	public void UnRegisterItemEvent(Action handler){
		ShowStoreHandler -= handler;
	}

	public void RegisterEmailEvent(Action handler){
		leftLayout.OnMailHandler += handler;
	}

	public void UnRegisterEmailEvent(Action handler){
		leftLayout.OnMailHandler -= handler;
	}

	public void RegisterAllianceEvent(Action handler){
		leftLayout.OnAllianceHandler += handler;
	}

	public void UnRegisterAllianceEvent(Action handler){
		leftLayout.OnAllianceHandler -= handler;
	}

	public void RegisterOfferEvent(Action handler){
		rightLayout.OnOfferHandler += handler;
	}

	public void UnRegisterOfferEvent(Action handler){
		rightLayout.OnOfferHandler -= handler;
	}

	public void RegisterFreeBuilderWorker(Action<Worker> handler){
		rightLayout.freeBuildingWorker.OnJobHandler += handler;
	}

	public void UnRegisterFreeBuilderWorker(Action<Worker> handler){
		rightLayout.freeBuildingWorker.OnJobHandler -= handler;
	}

	public void RegisterPayBuilderWorker(Action<Worker> handler){
		rightLayout.payBuildingWorker.OnJobHandler += handler;
	}

	public void UnRegisterPayBuilderWorker(Action<Worker> handler){
		rightLayout.payBuildingWorker.OnJobHandler -= handler;
	}

	public void RegisterUpdateWorkerEvent(Action<WorkerBar> handler) {
		OnWorkerBarButtonClickHandler += handler;
	}

	public void UnRegisterUpdateWorkerEvent(Action<WorkerBar> handler) {
		OnWorkerBarButtonClickHandler -= handler;
	}

	public void RegisterJumpFromWorkerEvent(Action<Worker> handler) {
		OnWorkerBarClickHandler += handler;
	}

	public void UnRegisterJumpFromWorkerEvent(Action<Worker> handler) {
		OnWorkerBarClickHandler -= handler;
	}

	public void RegisterSwitchSceneEvent(Action<SceneState> handler){
		sceneSwitch.SwitchSceneHandler += handler;
	}

	public void UnRegisterSwitchSceneEvent(Action<SceneState> handler){
		sceneSwitch.SwitchSceneHandler -= handler;
	}

	public void RegisterGuidepostEvent(Action handler){
		bottom.OnArrowClickHandler += handler;
	}
	public void UnRegisterGuidepostEvent(Action handler){
		bottom.OnArrowClickHandler -= handler;
	}

	public void RegisterChatEvent(Action handler){
		bottom.OnChatClckHandler += handler;
	}

	public void UnRegisterChatEvent(Action handler){
		bottom.OnChatClckHandler -= handler;
	}

	public void RegisterSearchMapEvent(Action handler) {
		OnSearchMapHandler += handler;
	}

	public void UnRegisterSearchMapEvent(Action handler) {
		OnSearchMapHandler -= handler;
	}

	/// <summary>
	/// The getter reads activeInHierarchy, but the setter sets the group's own flag. So after
	/// setting true, the getter still returns false while a parent is inactive.
	/// </summary>
	public bool arrowVisible {
		get {
			return bottom.arrowGroup.activeInHierarchy; 
		}

		set {
			bottom.arrowGroup.SetActive(value);
		}
	}

	/// <summary>
	/// Stores the last coordinates passed to SetWorldXY for reading back; they are not parsed from
	/// the label.
	/// </summary>
	private int worldX;
	private int worldY;
	public int WorldX{
		get{ return worldX;}
	}

	public int WorldY{
		get{ return worldY;}
	}

	/// <summary>
	/// The label omits kid when it equals GKGameVO.kid and uses the three-part form otherwise. The
	/// stored x and y are updated in both cases.
	/// </summary>
	public void SetWorldXY(int kid, int x, int y) {
		worldX = x;
		worldY = y;
		if (kid == GKGameVO.kid) {
			bottom.lblCoord.text = CoordUtils.FormatCoord2D (x, y);
		} else {
			bottom.lblCoord.text = CoordUtils.FormatCoord3D(kid, x, y);
		}
	}

	public void ClearResourceSelectStatus()
	{
		resource.ClearResourceSelectStatus();
	}

	public void RegisterUpdateWindowDepthHandler(Action handler) {
		updateWindowDepthHandler += handler;
	}
	public void UnRegisterUpdateWindowDepthHandler(Action handler) {
		updateWindowDepthHandler -= handler;
	}
	/// <summary>
	/// Raises the depth subscribers after a null check; levelupViewFinishCheck below follows the
	/// same pattern for its own event.
	/// </summary>
	public void windowdepthupdate()
	{
		if (updateWindowDepthHandler != null) { 
			updateWindowDepthHandler(); 
		} 
	}

	public void levelupViewFinishCheck()
	{
		if (levelupFinishCheckHandler != null) { 
			levelupFinishCheckHandler(); 
		} 
	}

	/// <summary>
	/// searchMapPos is the search widget's resting position, captured in Awake. showLoading records
	/// the latest request, and isLoading is true while the spinner's first turn runs.
	/// </summary>
	private Vector3 searchMapPos;
	private bool showLoading;
	private bool isLoading;

	/// <summary>
	/// Showing starts one 0.8-second relative turn of -119.9 degrees and moves the search widget
	/// off screen. When that turn ends, the spinner either loops forever (iterations -1) or, if
	/// hiding was requested meanwhile, is hidden and the widget put back. A hide that arrives
	/// during the first turn therefore waits until the turn completes; a later hide kills the
	/// looping tween directly.
	/// </summary>
	public void ShowMapLoading(bool b)
	{
		showLoading = b;
		if (b) {
			loading.SetActive (true);
			mapSearch.transform.localPosition = new Vector3 (searchMapPos.x, -10000, searchMapPos.y);
			// Kills any earlier spinner tween so a repeated show does not stack rotations.
			Go.killAllTweensWithTarget (loading.transform);
			isLoading = true;
			Go.to (loading.transform, time, new GoTweenConfig ().localRotation (Quaternion.Euler (new Vector3 (0.0f, 0.0f, angle)), true).setIterations (1)).setOnCompleteHandler (delegate(AbstractGoTween tween) {
				isLoading = false;
				if(showLoading)
				{
					Go.to (loading.transform, time, new GoTweenConfig ().localRotation (Quaternion.Euler (new Vector3 (0.0f, 0.0f, angle)), true).setIterations (-1));
				}else{
					loading.SetActive(false);
					mapSearch.transform.localPosition = searchMapPos;
				}
			});
		} else if(!isLoading){
			Go.killAllTweensWithTarget (loading.transform);
			loading.SetActive (false);
			mapSearch.transform.localPosition = searchMapPos;
		}
	}

	/// <summary>
	/// Duration and step angle shared by both spinner tweens.
	/// </summary>
	private float time = 0.8f;
	private float angle = -119.9f;
	/// <summary>
	/// Runs the depth fix-up as a coroutine so that the popups can finish activating first.
	/// </summary>
	public void updateWindowDepth()
	{
		StartCoroutine(setFlagRenderQueue());
	}

	/// <summary>
	/// Makes two passes 0.06 seconds apart. When the quick-get popup is active, the resource bar's
	/// panel is raised 4 above it; for example, popup depth 10 gives 14. A popup depth of 0 leaves
	/// the resource bar unchanged.
	/// </summary>
	private IEnumerator setFlagRenderQueue() 
	{
		for (int i = 0; i < 2; i++) {
			yield return new WaitForSeconds (0.06f);
			int panelDepth = 0;
			int offset = 0;
			if(floating.playerLevelup.gameObject.activeSelf)
			{
				floating.playerLevelup.setFlagRenderQueue();
			}
			if(floating.resQuickGet.gameObject.activeSelf)
			{
				floating.resQuickGet.setFlagRenderQueue();
				offset = Math.Max(offset, 4);
				UIPanel panel = floating.resQuickGet.GetComponent<UIPanel>();
				panelDepth = Math.Max(panelDepth, panel.depth);
				if(panelDepth > 0)
				{
					resource.setPanelDepth(panelDepth + offset);
				}
			}
		}
	}

	/// <summary>
	/// Undoes the +4 offset for the quick-get popup unless the level-up popup is still active, then
	/// tells the depth subscribers to recompute.
	/// </summary>
	public void subFlagRenderQueue(string type) {
		if (type == "resget" && !floating.playerLevelup.gameObject.activeSelf) {
			resource.subPanelDepth(4);
		}

		if(UpdateChromeDepthHandler != null)
		{
			UpdateChromeDepthHandler();
		}
	}

    /// <summary>
    /// Eight arrow slots, indexed by the constants below.
    /// </summary>
    public UISprite[] fogArrows;
    private const int FOG_TOP_LEFT = 0;
    private const int FOG_TOP = 1;
    private const int FOG_TOP_RIGHT = 2;
    private const int FOG_LEFT = 3;
    private const int FOG_RIGHT = 4;
    private const int FOG_BOTTOM_LEFT = 5;
    private const int FOG_BOTTOM = 6;
    private const int FOG_BOTTOM_RIGHT = 7;
    public GameObject fogArrowContent;

	/// <summary>
	/// Target of GotoFogViewPoint. Both values are -1 until FindViewPoint finds a view point, and
	/// they stay unchanged when a later search finds none.
	/// </summary>
	private int localX = -1;
	private int localY = -1;
	/// <summary>
	/// Jumps the map to the stored view point in the current kingdom by sending a
	/// SearchMapNotification through the facade.
	/// </summary>
	public void GotoFogViewPoint() {
		SELSAVIO.MVC.Facade.Instance.SendNotification(new SearchMapNotification(localX, localY, GKGameVO.kid, false, false, null));
	}

    /// <summary>
    /// 显示迷雾箭头，根据与屏幕中间点的角度显示对应方向
    /// </summary>
    public void ShowFogArrow(int wX, int wY, float angle)
    {
		// The arrow shown is the one opposite angle, and the search cone is angle turned by 180
		// degrees. For example, angle 45 picks FOG_BOTTOM_LEFT and looks for view points between
		// -157.5 and -112.5. An angle that matches no band, such as NaN, keeps index -1 and hides
		// every arrow.
		int index = -1;
		float minAngle = 0f;
		float maxAngle = 0f;
        // 右
        if (angle > -22.5f && angle <= 22.5f)
        {
            // This band's cone straddles ±180, so minAngle is above maxAngle, and FindViewPoint
            // tests it with OR instead of AND.
            index = FOG_LEFT;
			minAngle = 157.5f;
			maxAngle = -157.5f;
        }

        // 上右
        if (angle > 22.5f && angle <= 67.5f)
        {
            index = FOG_BOTTOM_LEFT;
			minAngle = -157.5f;
			maxAngle = -112.5f;
        }

        // 上
        if (angle > 67.5f && angle <= 112.5f)
        {
            index = FOG_BOTTOM;
			minAngle = -112.5f;
			maxAngle = -67.5f;
        }

        // 上左
        if (angle > 112.5f && angle <= 157.5)
        {
            index = FOG_BOTTOM_RIGHT;
			minAngle = -67.5f;
			maxAngle = -22.5f;
        }
        
        // 左
        if (angle > 157.5f || angle <= -157.5)
        {
            index = FOG_RIGHT;
			minAngle = -22.5f;
			maxAngle = 22.5f;
        }

        // 下右
        if (angle > -67.5f && angle <= -22.5f)
        {
            index = FOG_TOP_LEFT;
			minAngle = 112.5f;
			maxAngle = 157.5f;
        }

        // 下
        if (angle > -112.5f && angle <= -67.5f)
        {
            index = FOG_TOP;
			minAngle = 67.5f;
			maxAngle = 112.5f;
        }

        // 下左
        if (angle > -157.5 && angle <= -112.5f)
        {
            index = FOG_TOP_RIGHT;
			minAngle = 22.5f;
			maxAngle = 67.5f;
        }
        
        // Only the chosen arrow goes through FindViewPoint, which shows it just when a matching
        // view point exists; the others are hidden.
        for (int i = 0; i < fogArrows.Length; i++)
        {
            if (i == index)
            {
				FindViewPoint(index, wX, wY, minAngle, maxAngle);
            }
            else
            {
                fogArrows[i].gameObject.SetActive(false);
            }
        }
    }
		
	/// <summary>
	/// Skips view points that are expired or have r of zero or less. For the rest, it measures the
	/// bearing from (wX, wY) with Atan2 on world x and z, and among those inside the cone keeps the
	/// one with the smallest MapCoord distance. On a tie the first point found stays, since only a
	/// strictly smaller distance replaces it.
	/// </summary>
	private void FindViewPoint(int index, int wX, int wY, float minAngle, float maxAngle)
	{
		MapLayout layout = MapProxy.Instance.Layout;
		Vector3 currentPos = layout.MapCoordToWorldPosition (wX, wY);
		MapViewPoint findPoint = null;
		int minDistance = Int32.MaxValue;
		List<MapViewPoint> list = MapFogProxy.Instance.GetAllViewPoints;
		foreach (MapViewPoint vp in list) {
			if (vp.IsExpired || vp.r <= 0) {
				continue;
			}

			// The view point is wrapped in a MapCellVO with the current kingdom id, and its worldx
			// and worldy feed both the bearing and the distance.
			MapCellVO cell = new MapCellVO (vp.x, vp.y, GKGameVO.kid);
			Vector3 vpPos = layout.MapCoordToWorldPosition (cell.worldx, cell.worldy);
			float dir = Mathf.Atan2 (vpPos.z - currentPos.z, vpPos.x - currentPos.x) * Mathf.Rad2Deg;
			bool isMatch = false;
			// 左
			if (index == FOG_LEFT) {
				if (dir > minAngle || dir <= maxAngle) {
					isMatch = true;
				}
			} else {
				if (dir > minAngle && dir <= maxAngle) {
					isMatch = true;
				}
			}

			if (isMatch) {
				MapCoord origin = new MapCoord (wX, wY);
				MapCoord target = new MapCoord (cell.worldx, cell.worldy);
				int dis = origin.Distance (target);
				if (dis < minDistance) {
					minDistance = dis;
					findPoint = vp;
				}
			}
		}

		if (findPoint != null) {
			localX = findPoint.x;
			localY = findPoint.y;
			fogArrows [index].gameObject.SetActive (true);
		} else {
			fogArrows [index].gameObject.SetActive (false);
		}
	}

    /// <summary>
    /// This overload only toggles the arrow container; the parameterized ShowFogArrow picks which
    /// arrow inside it is visible.
    /// </summary>
    public void ShowFogArrow()
    {
        fogArrowContent.gameObject.SetActive(true);
    }

    public void HideFogArrow()
    {
        fogArrowContent.gameObject.SetActive(false);
    }

    public void HideFogArrowList()
    {
        foreach (UISprite icon in fogArrows)
        {
            icon.gameObject.SetActive(false);
        }
    }

	public GameObject allianceEffect;
	public UnityStandardAssets.ImageEffects.MotionBlur motionBlur;

	/// <summary>
	/// The button shows only for a positive count; above 99, the label uses Utils.OverString. The
	/// backing sprite is resized to the label width plus 10. While the button is shown, updatetip
	/// is polled every 5 seconds starting now, and the IsInvoking checks keep a single repeat
	/// running.
	/// </summary>
	public void SetAllianceHelpNumber(int number) {
		bool show = number > 0;
		btnAllianceHelp.gameObject.SetActive (show);
		if (number > 99) {
			lblAllianceHelpNumber.text = Utils.OverString ();
		} else {
			lblAllianceHelpNumber.text = number.ToString ();
		}
		lblAllianceHelpNumberBG.width = lblAllianceHelpNumber.width + 10;

		if (show) {
			if (!IsInvoking ("updatetip")) {
				InvokeRepeating ("updatetip", 0, 5f);
			}
		} else {
			if (IsInvoking ("updatetip")) {
				CancelInvoke ("updatetip");
			}
		}
	}

	/// <summary>
	/// Requests the alliance tip list on each tick, and stops its own repeat once
	/// AllianceTipProxy.Instance is null.
	/// </summary>
	private void updatetip() {
		if (AllianceTipProxy.Instance != null) {
			AllianceTipProxy.Instance.GetTipList ();
		} else {
			CancelInvoke ("updatetip");
		}
	}

    /// <summary>
    /// id arrives as object and is cast, so it must be a string here and a boxed int in
    /// showHospitalFinishedToaster, or the cast throws. Both toasters wait one second in a
    /// coroutine, which Unity stops if this GameObject is deactivated or destroyed first.
    /// </summary>
    public void showResearchFinishedToaster(object id)
    {
        StartCoroutine(showResearchFinishedToasterDelay((string)id));
    }

    public void showHospitalFinishedToaster(object id)
    {
        StartCoroutine(showHospitalFinishedToasterDelay((int)id));
    }
    
    private System.Collections.IEnumerator showHospitalFinishedToasterDelay(int count)
    {
        yield return new WaitForSeconds(1);

        HospitalProxy.Instance.showHospitalFinishToaster(count);
    }

    /// <summary>
    /// The localized text receives the research's display name under the research_name key.
    /// </summary>
    private System.Collections.IEnumerator showResearchFinishedToasterDelay(string id)
    {
        yield return new WaitForSeconds(1);

        Dictionary<string, object> args = new Dictionary<string, object>();
        args["research_name"] = ResearchProxy.Instance.getResearchName(id);

        ToasterProxy.Instance.ShowToaster(I18n.T("toaster.research.research_finished", args), "ico_research");
    }

	public void OnAllianceHelpClick() {
		if (OnHelpAllianceHandler != null) {
			OnHelpAllianceHandler ();
		}
	}

	public void OnWorkerBarClick(Worker worker) {
		if (OnWorkerBarClickHandler != null) {
			OnWorkerBarClickHandler (worker);
		}
	}

	public void OnWorkerBarButtonClick(WorkerBar bar) {
		if (OnWorkerBarButtonClickHandler != null) {
			OnWorkerBarButtonClickHandler (bar);
		}
	}

	public void showLoadingIndicate(bool visible)
	{
	}
		
	public void OnSearch() {
		if (OnSearchMapHandler != null) {
			OnSearchMapHandler ();
		}
	}

	public void OnWatchTowerClick()
	{
		WatcherTowerProxy.Instapnce.ShowWatchTower();
	}

	/// <summary>
	/// When the version flag is set, the whole HUD is mirrored by a negative x scale, and the fog
	/// arrow container gets the same scale. Awake then sets the initial button visibility, hides
	/// all fog arrows, records mapSearch's resting position and fills the localized labels.
	/// </summary>
	public void Awake() {
		if(AppVersion.IS_ARABIC_VERSION)
		{
			//布局反向
			transform.localScale = new Vector3(-1f, 1f, 1f);
			fogArrowContent.transform.localScale = new Vector3(-1f, 1f, 1f);
		}
		allianceTipIco.gameObject.SetActive (false);
		lblWorldListTitle.text = I18n.T("worldlist.title");
		lblWorldListTitle.gameObject.SetActive (false);
		btnTower.gameObject.SetActive (false);
		btnTask.gameObject.SetActive (true);
		btnSettings.gameObject.SetActive (true);
		rightLayout.SetChestButtonVisible(true);
		btnRes.gameObject.SetActive (false);

		foreach (UISprite icon in fogArrows)
		{
			icon.gameObject.SetActive(false);
		}

		// Must be read before any ShowMapLoading call, which moves mapSearch and later restores it
		// to this value.
		searchMapPos = mapSearch.transform.localPosition;

		sceneSwitch.CheckHelper ();

		sceneSwitch.CheckSmallGame ();

		lblMail.text = I18n.T("common.mail");
		lblAlliance.text = I18n.T("common.alliance");
		lblItem.text = I18n.T("common.items");
        sceneSwitch.lblWorldList.text = I18n.T("worldlist.title");
        sceneSwitch.lblGpsList.text = I18n.T("common.gps");
	}

	/// <summary>
	/// The Register and UnRegister pairs for the right-hand panel buttons continue below, with the
	/// same add and remove rules as the pairs above.
	/// </summary>
	public void RegisterIapEvent(Action handler){
		rightLayout.OnIapHandler += handler;
	}

	public void UnRegisterIapEvent(Action handler){
		rightLayout.OnIapHandler -= handler;
	}

	public void RegisterThroneWarEvent(Action handler){
		rightLayout.OnThroneWarHandler += handler;
	}

	public void UnRegisterThroneWarEvent(Action handler){
		rightLayout.OnThroneWarHandler -= handler;
	}
    
	public void RegisterChestEvent(Action handler){
		rightLayout.OnOpenChestHandler += handler;
	}

	public void RegisterEvaGiftEvent(Action handler){
		rightLayout.OnEvaGiftHandler += handler;
	}

	public void RegisterActivityEvent(Action handler){
		rightLayout.OnOpenEventHandler += handler;
	}
	public void RegisterTopUpEvent(Action handler){
		rightLayout.OnOpenTopupHandler += handler;
	}
    public void RegisterDragonTraval(Action handler)
    {
        rightLayout.OnOpenDragonHandler += handler;
    }

    public void RegisterDailyIapEvent(Action handler)
    {
        rightLayout.OnClickDailyIapHandler += handler;
    }

    public void RegisterKVKEvent(Action handler)
    {
        rightLayout.OnClickKVKHandler += handler;
    }

    public void UnRegisterChestEvent(Action handler){
		rightLayout.OnOpenChestHandler -= handler;
	}

	public void RegisterIapRandomEvent(Action handler){
		rightLayout.OnIapRandomHandler += handler;
	}

	public void UnRegisterIapRandomEvent(Action handler){
		rightLayout.OnIapRandomHandler -= handler;
	}

	public void UnRegisterEvaGiftEvent(Action handler){
		rightLayout.OnEvaGiftHandler -= handler;
	}
	public void UnRegisterActivityEvent(Action handler){
		rightLayout.OnOpenEventHandler -= handler;
	}
	public void UnRegisterTopUpEvent(Action handler){
		rightLayout.OnOpenTopupHandler -= handler;
	}

    public void UnRegisterDragonTraval(Action handler)
    {
        rightLayout.OnOpenDragonHandler -= handler;
    }
    public void UnRegisterDailyIapEvent(Action handler)
    {
        rightLayout.OnClickDailyIapHandler -= handler;
    }
    public void UnRegisterKVKEvent(Action handler)
    {
        rightLayout.OnClickKVKHandler -= handler;
    }
}
