/*
 * Draws and tracks the world-space markers floating over city buildings. These include
 * alliance-help flags, resource and collection flags, free-finish flags, worker progress bars,
 * idle, blacksmith and resource-output animations, troop-collected popups and upgrade particle
 * effects. Each marker kind lives in its own dictionary so that repeated Show calls reuse the
 * existing object, and the matching Remove call destroys it. Help, collection and free flags share
 * a suppression list: a Remove call blocks the next Show from recreating that id until the
 * matching Final method clears it. Timers started with InvokeRepeating refresh collection and free
 * flags once a second.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

/// <summary>
/// Collection flags are parented next to the scene's template flag, so that template must stay in
/// the scene even though Awake hides it.
/// </summary>
public class InCityUI : MonoBehaviour {
	public event System.Action <GKClient.BuildingVO> OnCollect;
	public event System.Action <GKClient.Worker> OnAllianceHelp;
	
	public MenuList circleMenu;
	public CityWorkerBar workeBarPrefab;
	public CityFlag flag;
	public GameObject buildingSleepAni;
	public GameObject buildingUpgradeEffect;
	public GameObject castleUpgradeEffect;
	public GameObject resourceUpAni;
	public GameObject BlacksmithWorkingAni;
	public TroopCollectAnimation TroopCollectingAni;
	
	public UILabel wheelGameTitle;
	
	/// <summary>
	/// Help flags keyed by worker id.
	/// </summary>
	private Dictionary<long,CollectionFlag> helpFlag=new Dictionary<long, CollectionFlag> ();
	/// <summary>
	/// Progress bars keyed by the building id passed as buildid, so each building has at most one
	/// bar.
	/// </summary>
	private Dictionary<long,CityWorkerBar> workerBarDic = new Dictionary<long, CityWorkerBar>();
	/// <summary>
	/// Idle animations keyed by building type id, not by building, so all buildings of one type
	/// share a single animation.
	/// </summary>
	private Dictionary<int,GameObject> buildingSleepAniDic = new Dictionary<int, GameObject>();
	/// <summary>
	/// Holds one object, not a dictionary; a non-null value means the blacksmith animation is
	/// currently shown.
	/// </summary>
	private GameObject blacksmithWorkingAniDic = null;
	/// <summary>
	/// Resource-output animations keyed by slot id.
	/// </summary>
	private Dictionary<int,GameObject> resourceUpAniDic = new Dictionary<int, GameObject>();

	/// <summary>
	/// Collection flags keyed by building id, one per building.
	/// </summary>
	private Dictionary<long,CollectionFlag> collectionFlag = new Dictionary<long, CollectionFlag> ();
	
	/// <summary>
	/// Free-finish flags keyed by worker id.
	/// </summary>
	private Dictionary<long,CollectionFlag> collectionFreeFlag = new Dictionary<long, CollectionFlag> ();
	
	/// <summary>
	/// Ids whose flag was removed and must not be recreated by a Show call until a Final method
	/// takes them out again. Worker ids and building ids share this one list.
	/// </summary>
	private List<long> removeCollectFlags=new List<long>();

	public void Awake(){
		// The template flag only supplies prefabs and a parent transform, so it is hidden.
		flag.gameObject.SetActive (false);
		 wheelGameTitle.text = I18n.T("wheelgame.name");  
	}

	public void ShowCircleMenu(Vector3 pos, Dictionary<string, int> dic)
	{
		// The menu is moved to the given world position, and this object is activated so the menu
		// can be seen.
		circleMenu.gameObject.SetActive(true);
		circleMenu.transform.position = pos;
		gameObject.SetActive(true);
	}

	public void RemoveHelp(long workerId){
		// Nothing happens for an id with no help flag, so that id is not added to the suppression
		// list either.
		if (helpFlag.ContainsKey (workerId)) {
			if(helpFlag[workerId].gameObject!=null)
				Destroy(helpFlag[workerId].gameObject);
			helpFlag.Remove (workerId);
			// Suppresses recreation, so a ShowHelp arriving later for the same worker does nothing
			// until ShowHelpFinal or RemoveHelpFinal runs.
			if(!removeCollectFlags.Contains(workerId)){
				removeCollectFlags.Add(workerId);
			}
		}
	}


	public void ShowHelp (GKClient.Worker worker, Vector3 position)
	{
		// Shows no help flag for a castle worker whose target level is 3.
		if (worker.type == WorkerType.BUILDING) {
			if (worker.buildingWorker != null) {
				if (worker.buildingWorker.b_type == (int)BuildingConstants.CASTLE) {
					if (worker.buildingWorker.to_level == 3) {
						return;
					}
				}
			}
		}

		CollectionFlag flag = null;
		// An existing flag is reused and only repositioned below. A new one is made only if the id
		// is not suppressed.
		if(helpFlag.ContainsKey(worker.id)){
			flag=helpFlag[worker.id];
		}
		else if(!isRemoveCollectContains(worker.id)){
			// Only these four worker types get a help flag; any other type leaves flag null and
			// nothing is shown.
			switch (worker.type) {
				case WorkerType.BUILDING:
				case WorkerType.RESEARCH:
				case WorkerType.HOSPITAL:
				case WorkerType.CASTLE_FIRE:
					flag=Instantiate (this.flag.helpFlag);
					break;
				default:
					break;
			}
			if (flag != null) {
				flag.worker=worker;
				helpFlag[worker.id]=flag;
			}
		}
		if (flag != null) {
			// Each flag is parented beside the template, shrunk to 0.03 scale, placed at the given
			// world point, and then raised 1.5 local units above it.
			flag.transform.parent = this.flag.transform.parent ;
			flag.transform.localRotation = Quaternion.identity;
			flag.transform.localScale = new Vector3( 0.03f, 0.03f, 0.03f );
			flag.transform.position = position;
			Vector3 v=flag.transform.localPosition;
			v.y+=1.5f;
			flag.transform.localPosition=v;
			BoxCollider b=(BoxCollider)flag.GetComponent(typeof(BoxCollider));
			// Castle-related flags get a collider centred higher, at y 108 instead of 10, so the
			// tap area matches the taller icon.
			if (worker.type == WorkerType.CASTLE_FIRE || (worker.type == WorkerType.BUILDING && worker.buildingWorker != null && worker.buildingWorker.b_type == (int)BuildingConstants.CASTLE))
			{
				b.center =new Vector3(0,108,0);
			}
			else
			{
				b.center = new Vector3(0, 10, 0);
			}
			b.size =new Vector3(150,150,1);
			flag.gameObject.SetActive(true);
		}

	}
	/// <summary>
	/// Removes the flag and then clears suppression, leaving the worker free to get a new flag
	/// later.
	/// </summary>
	public void RemoveHelpFinal(long workerId){
		RemoveHelp (workerId);
		if (removeCollectFlags.Contains (workerId)) {
			removeCollectFlags.Remove(workerId);		
		}
	}
	/// <summary>
	/// Only lifts suppression; the caller must call ShowHelp again to draw the flag.
	/// </summary>
	public void ShowHelpFinal(long workerId){
		if (removeCollectFlags.Contains (workerId)) {
			removeCollectFlags.Remove(workerId);
		}
	}

	/// <summary>
	/// id is used only for blacksmith flags, to pick which equipment icon to show.
	/// </summary>
	public void ShowResource(GKClient.BuildingVO build,Vector3 position,int id = 0)
	{
		CollectionFlag c = null;
		// When a flag already exists, it is not moved or rebuilt, but the notification and timer
		// restart below still run.
		if(collectionFlag.ContainsKey(build.id)){
			c=collectionFlag[build.id];
		}
		else if(!isRemoveCollectContains(build.id)){
			// A building type with no case here leaves c null, and the method returns without
			// showing anything.
			switch ((BuildingConstants)(build.type_id))
			{
			case BuildingConstants.FARM:
				c = Instantiate(flag.foodPrefab);
				break;
			case BuildingConstants.LOGGINGCAMP:
				c = Instantiate(flag.woodPrefab);
				break;
			case BuildingConstants.QUARRY:
				c = Instantiate(flag.stonePrefab);
				break;
			case BuildingConstants.MINE:
				c = Instantiate(flag.oreFlag);
				break;
			case BuildingConstants.BARRACKS:
			case BuildingConstants.STABLES:
			case BuildingConstants.RANGE:
			case BuildingConstants.CHARIOT:
				c = Instantiate(flag.troopFlag);
				break;
			case BuildingConstants.WALLS:
				c = Instantiate(flag.trapFlag);
				break;
			case BuildingConstants.HOSPITAL:
				c = Instantiate(flag.hospitalFlag);
				break;
			case BuildingConstants.CASTLE:
				c = Instantiate (flag.castleFireFlag);
				break;
			case BuildingConstants.BLACKSMITH:
				//铁匠铺显示问题
				c = Instantiate(flag.equipFlag);
				UITexture icon=c.transform.GetComponentInChildren<UITexture>();
				// Takes the first equipment buff entry whose class equals id. The icon texture
				// arrives through a callback, so the flag may appear before its icon does.
				EquipGDS ege = GDSManager.Instance.equipmentBuffGDS.Find( e => e.EQUIP_CLASS == id );
				EquipProxy.Instance.loadEquipIconTexture2D(ege.EQUIP_ID,(Texture2D receive)=>{
					icon.mainTexture=receive;
				},icon.gameObject);
				
				break;
			}

			if (c == null)
				return;
			// The flag keeps its BuildingVO so that the timer can read resourcePercent from it on
			// every tick.
			c.buildVO=build;
			collectionFlag[build.id]=c;
			c.transform.parent =flag.transform.parent;
			c.transform.localRotation = Quaternion.identity;
			c.transform.localScale = new Vector3( 0.03f, 0.03f, 0.03f );
			c.transform.position = position;
			Vector3 v=c.transform.localPosition;
			v.y+=1.5f;
			c.transform.localPosition=v;
			BoxCollider b=(BoxCollider)c.GetComponent(typeof(BoxCollider));
			// Type 1 buildings get the taller collider. They are also shown only when CityProxy's
			// isShowCastleFire is set, while every other type is activated right away.
			b.center=new Vector3(0,build.type_id == 1 ? 108:10 ,0);
			b.size =new Vector3(150,150,1);
			if(build.type_id != 1)
				c.gameObject.SetActive(true);
			else
				c.gameObject.SetActive(CityProxy.Instance.isShowCastleFire);
		}
		if(c!=null){
			((INotifier)Facade.Instance).SendNotification(new DefaultNotication("show_flag_noti"));
			string name=build.type_id == 1 ? "updateCastleFire":"updateResource";
			// Cancelling first keeps one repeating timer per method name; it runs at once and then
			// every second.
			if(IsInvoking(name)){
				CancelInvoke(name);
			}
			InvokeRepeating(name,0,1);
			// A building with a collection flag loses its idle animation.
			RemoveBuildingSleepAni(build.type_id);
		}
	}
	private void updateResource(){
		if(CityProxy.Instance==null)
			return;
		foreach(KeyValuePair<long,CollectionFlag> kvp in collectionFlag){
			// Skips the flag keyed by the city's castle id and any flag with a worker attached;
			// all other flags get the building's current resource percent.
			if(kvp.Key != CityProxy.Instance.City.CastleID && kvp.Value.worker == null)
				kvp.Value.SetPrecent(kvp.Value.buildVO.resourcePercent);
		}
	}

	private void updateCastleFire(){
	}

	public bool HaveCollectFlag(GKClient.BuildingVO buildVO)
	{
		if(collectionFlag!=null && buildVO != null){
			// A flag on a type 1 building does not count as a collection flag.
			return collectionFlag.ContainsKey(buildVO.id) && buildVO.type_id != 1;
		}
		return false;
	}

	public bool HaveFreeFlag(GKClient.BuildingVO buildVO)
	{
		// Looks in the collection flags by building id, not in the free flags, and returns true
		// only when that flag holds a building-type worker.
		if(collectionFlag!=null && buildVO != null && collectionFlag.ContainsKey(buildVO.id))
		{
			CollectionFlag flag = collectionFlag[buildVO.id];
			if(flag.worker != null && flag.worker.type == WorkerType.BUILDING)
			{
				return true;
			}
		}
		return false;
	}
	public bool HaveHelpFlag(GKClient.Worker worker)
	{
		if(helpFlag!=null && worker != null){
			return helpFlag.ContainsKey(worker.id);
		}
		return false;
	}

	public void ShowFree (Vector3 position, GKClient.Worker worker, System.Action showHelpCallBack , System.Action removeHelpCallBack)
	{
		// A free flag needs a building worker with a nonzero b_id; otherwise the method does
		// nothing.
		if(worker == null || worker.buildingWorker == null || worker.buildingWorker.b_id == 0)
			return ;

		CollectionFlag flag = null;
		if(collectionFreeFlag.ContainsKey(worker.id)){
			flag=collectionFreeFlag[worker.id];
		}
		else if(!isRemoveCollectContains(worker.id)){
			flag=Instantiate (this.flag.freeFlag);
			collectionFreeFlag[worker.id]=flag;
			// The parent is set only when the flag is created; a reused flag keeps its parent and
			// is moved below.
			flag.transform.parent =  this.flag.transform.parent ;
		}

		if (flag != null) 
		{ 
			if(IsInvoking("updateFree")){
				CancelInvoke("updateFree");
			}
			// The callbacks and worker are replaced on every call, so the last caller's callbacks
			// win.
			flag.removeHelpCallBack = removeHelpCallBack;
			flag.showHelpCallBack = showHelpCallBack;
			flag.worker = worker;
			flag.transform.localRotation = Quaternion.identity;
			flag.transform.localScale = new Vector3( 0.03f, 0.03f, 0.03f );
			flag.transform.position = position;
			Vector3 v=flag.transform.localPosition;
			v.y+=1.5f;
			flag.transform.localPosition=v;
			BoxCollider b=(BoxCollider)flag.GetComponent(typeof(BoxCollider));
			b.center =new Vector3(0,worker.buildingWorker.b_type == (int)BuildingConstants.CASTLE ? 108:10,0);
			b.size = new Vector3(150,150,1);
			flag.gameObject.SetActive(true);
			((INotifier)Facade.Instance).SendNotification(new DefaultNotication("show_free_noti"));
			// Restarts the once-a-second free-status refresh, which was cancelled above.
			InvokeRepeating("updateFree",0,1);
		}

	}

	public void RemoveFree (long workerId)
	{
		if(collectionFreeFlag.ContainsKey(workerId)){
			// Checks the Unity object before Destroy, then drops the entry and suppresses
			// recreation just as RemoveHelp does.
			if(collectionFreeFlag[workerId].gameObject!=null)
				Destroy(collectionFreeFlag[workerId].gameObject);
			collectionFreeFlag.Remove(workerId);
			if(!removeCollectFlags.Contains(workerId)){
				removeCollectFlags.Add(workerId);
			}
		}
	}
	public void RemoveFreeFinal (long workerId)
	{
		RemoveFree (workerId);
		if (removeCollectFlags.Contains (workerId)) {
			removeCollectFlags.Remove(workerId);		
		}
	}
	public void ShowFreeFinal(long workerId){
		if (removeCollectFlags.Contains (workerId)) {
			removeCollectFlags.Remove(workerId);
		}
	}

	private void updateFree(){
		foreach(KeyValuePair<long,CollectionFlag> kvp in collectionFreeFlag){
			// Only flags holding a building-type worker get their status refreshed.
			if(kvp.Value.worker != null &&kvp.Value.worker.type == WorkerType.BUILDING)
				kvp.Value.SetFreeStatus();
		}
	}

	public bool isRemoveCollectContains(long id){
		return removeCollectFlags.Contains(id);
	}

	public void OnCollectionClick (GKClient.BuildingVO vo)
	{
		// The event fires only when something has subscribed.
		if (this.OnCollect != null) {
			this.OnCollect (vo);		
		}
	}
	public void OnAllianceHelpClick(GKClient.Worker worker){
		if (this.OnAllianceHelp != null) {
			this.OnAllianceHelp(worker);
			// The help flag is removed only when a subscriber exists. Removing it also suppresses
			// the id until a Final call.
			RemoveHelp(worker.id);
		}
	}
	public void RemoveResourceFinal (GKClient.BuildingVO build, Vector3 position, bool isShowBuildingSleep = true)
	{
		RemoveResource (build, position, isShowBuildingSleep);
		if (removeCollectFlags.Contains (build.id)) {
			removeCollectFlags.Remove(build.id);		
		}
	}
	public void ShowResourceFinal(GKClient.BuildingVO build,Vector3 position){
		if (removeCollectFlags.Contains (build.id)) {
			removeCollectFlags.Remove(build.id);
		}
	}
	/// <summary>
	/// Shows the building type's idle animation when isShowBuildingSleep is set, even if no
	/// collection flag was there.
	/// </summary>
	public void RemoveResource (GKClient.BuildingVO build, Vector3 position, bool isShowBuildingSleep = true)
	{
		if(collectionFlag.ContainsKey(build.id)){
			Destroy(collectionFlag[build.id].gameObject);
			collectionFlag.Remove(build.id);
			if(!removeCollectFlags.Contains(build.id)){
				removeCollectFlags.Add(build.id);
			}
		}
		if(isShowBuildingSleep){
			ShowBuildingSleepAni(build.type_id,position);
		}
	}

	//显示进度条
	public void ShowProgressBar(int id,float percent, string time,string ico, Vector3 position,long buildid)
	{
		CityWorkerBar workerBar = null;
		// Creates, places and gives an icon to a bar only the first time for a buildid. Later
		// calls update just the slider and time, so a changed position or ico is ignored.
		if (!workerBarDic.ContainsKey(buildid))
		{
			workerBar = Instantiate(workeBarPrefab);
			workerBar.transform.parent = transform;
			workerBar.transform.Reset();
			workerBar.transform.localScale = new Vector3(0.03f, 0.03f, 0.03f);
			workerBarDic[buildid] = workerBar;

			workerBar.transform.position = position;
			Vector3 v=workerBar.transform.localPosition;
			// Moves the bar 1.66 local units below the given point.
			v.y = v.y - 0.76f - 0.9f;
			workerBar.transform.localPosition=v;
			
			workerBar.gameObject.SetActive(true);
			workerBar.ico.spriteName = ico;
		}
		else
		{
			workerBar = workerBarDic[buildid];
		}
		// percent runs 0 to 100 and the slider 0 to 1; for example, 45 becomes 0.45.
		workerBar.slider.value = percent / 100f;
		workerBar.lblTime.text = time;
		// A working building hides its idle animation and starts its training and blacksmith
		// animations, each of which only acts for its own type ids.
		RemoveBuildingSleepAni(id);

		showBuildingTranAni(id);//建筑建造动画
		ShowBlacksmithWorkingAni(id,position);
	}
	//删除进度条
	public void RemoveProgressBar(int id,Vector3 position,long buildid,bool isShowBuildingSleep = true)
	{
		if (workerBarDic.ContainsKey(buildid))
		{
			// Destroys the bar, then puts back the idle animation and stops the training and
			// blacksmith animations.
			Destroy(workerBarDic[buildid].gameObject);
			workerBarDic.Remove(buildid);
		}
		if(isShowBuildingSleep){
			ShowBuildingSleepAni(id,position);
		}
		hideBuildingTranAni (id);
		RemoveBlacksmithWorkingAni(id);
	}

	//显示建筑空闲动画
	public void ShowBuildingSleepAni(int id,Vector3 position)
	{
		// Only these five type ids get an idle animation, and at most one exists per type.
		if ((id == 5) || 
		    (id == 6) || 
		    (id == 7) || 
		    (id == 8) ||
		    (id == 14))
		{
			if(!buildingSleepAniDic.ContainsKey(id)){
				GameObject buildingSleepAni = Instantiate(this.buildingSleepAni);
				buildingSleepAni.transform.parent = transform;
				buildingSleepAni.transform.Reset();
				buildingSleepAni.transform.localScale = new Vector3(0.02f, 0.02f, 0.02f);
				buildingSleepAniDic[id] = buildingSleepAni;
				
				buildingSleepAni.transform.position = position;
				buildingSleepAni.gameObject.SetActive(true);
			}
		}
	}
	//删除建筑空闲动画
	public void RemoveBuildingSleepAni(int id)
	{
		if ((id == 5) || 
		    (id == 6) || 
		    (id == 7) || 
		    (id == 8) ||
		    (id == 14))
		{
			if(buildingSleepAniDic.ContainsKey(id)){
				Destroy(buildingSleepAniDic[id].gameObject);
				buildingSleepAniDic.Remove(id);
			}
		}
	}

	//显示铁匠工作动画
	public void ShowBlacksmithWorkingAni(int id,Vector3 position)
	{
		if (id == 11)
		{
			GKClient.Worker wo = CityProxy.Instance.getEquipCraftWorker();
			// Created only while the equipment-craft worker is busy and has not reached its end
			// time, and only if no animation is already shown.
			if(wo != null && wo.isBusy && !wo.ReachEndTime && blacksmithWorkingAniDic == null){
				GameObject obj = Instantiate(this.BlacksmithWorkingAni);
				obj.transform.parent = transform;
				obj.transform.Reset();
				obj.transform.localScale = new Vector3(0.02f, 0.02f, 0.02f);
				blacksmithWorkingAniDic = obj;
				obj.transform.position = position;
				obj.gameObject.SetActive(true);
			}
		}
	}
	//删除铁匠工作动画
	public void RemoveBlacksmithWorkingAni(int id)
	{
		if (id == 11)
		{
			GKClient.Worker wo = CityProxy.Instance.getEquipCraftWorker();
			// Removed only once the craft worker has reached its end time; at any earlier time
			// this call keeps the animation.
			if(wo != null && wo.ReachEndTime && blacksmithWorkingAniDic != null){
				Destroy(blacksmithWorkingAniDic);
				blacksmithWorkingAniDic = null;
			}
		}
	}

	/// <summary>
	/// 联盟科技研究搭建过程中的动画
	/// </summary>
	/// <param name="id">Type_id</param>
	public void showBuildingTranAni(int id){
		// Only types 5, 6 and 7 are handled. Their slot's building must be a TrainingBuilding, or
		// the cast throws.
		if (id == 5 ||
		    id == 7 ||
		    id == 6) {
			GKClient.BuildingVO build = CityProxy.Instance.City.FindBuildingVOByType(id);
			if(build != null){
				Slot slot = MainGame.Instance.city.Slots.Find(s=>s.Id == build.slot);
				if(slot != null){
					((TrainingBuilding)slot.Building).showTrainAnimator();//显示正在研究动画
				}
			}
		}
	}

	/// <summary>
	/// 联盟科技研究搭建过程中的动画
	/// </summary>
	/// <param name="id">Type_id</param>
	public void hideBuildingTranAni(int id){
		if (id == 5 ||
		    id == 7 ||
		    id == 6) {
			GKClient.BuildingVO build = CityProxy.Instance.City.FindBuildingVOByType(id);
			if(build != null){
				Slot slot = MainGame.Instance.city.Slots.Find(s=>s.Id == build.slot);
				if(slot != null){
					((TrainingBuilding)slot.Building).hideTrainAnimator();
				}
			}
		}
	}

	public void ShowTroopCollectAni(Vector3 position, Dictionary<int, int> resTroops, List<GKClient.TroopVO> curTroops)
	{ 
		// Both inputs are needed; if either is null, nothing is shown.
		if (resTroops == null || curTroops == null)
			return;

		int index = 0;
		foreach (GKClient.TroopVO vo in curTroops) 
		{
			// resTroops holds the earlier count for each troop type. An animation shows only the
			// gain, or the full count for a type not listed there.
			if(resTroops.ContainsKey(vo.type_id))
			{
				if(resTroops[vo.type_id] < vo.count)
				{
					// Example: resTroops {3:10}, with curTroops type 3 at 15 and type 4 at 2,
					// gives "x 5" with index 0, then "x 2" with index 1.
					createTroopCollectAni(vo.type_id,(vo.count - resTroops[vo.type_id]),vo.name,position,index++);
				}
			}
			else
			{
				createTroopCollectAni(vo.type_id,vo.count,vo.name,position,index++);
			}
		}
	}

	private void createTroopCollectAni(int typeID,int count,string name,Vector3 position,int index)
	{
		GameObject collectAni = Instantiate(TroopCollectingAni.gameObject);
		collectAni.transform.parent = transform;
		collectAni.transform.Reset();
		collectAni.transform.localScale = new Vector3(0.02f, 0.02f, 0.02f);
		collectAni.transform.position = position;
		collectAni.gameObject.SetActive(true);
		
		TroopCollectAnimation troopAni = collectAni.GetComponent<TroopCollectAnimation>();
		troopAni.troopTex.mainTexture = CityProxy.Instance.loadTroopIcoTexture(typeID);
		troopAni.troopCount.text = name + " x " + count.FormatWithComma();
		
		// Each popup's tweens are delayed by its index in seconds, so popups appear one after
		// another instead of overlapping.
		collectAni.GetComponentInChildren<TweenPosition>().delay = index*1.0f;
		collectAni.GetComponentInChildren<TweenAlpha>().delay = index*1.0f;
	}
	public bool hasResourceUpAni(int slotID)
	{
		return resourceUpAniDic.ContainsKey(slotID);
	}
	//产出动画
	public void ShowResourceUpAni(int slotID, Vector3 position, int type)
	{
		// At most one output animation per slot; further calls for a slot already shown do
		// nothing.
		if (!resourceUpAniDic.ContainsKey(slotID))
		{
			GameObject resourceUpAni = Instantiate(this.resourceUpAni);
			resourceUpAni.transform.parent = transform;
			resourceUpAni.transform.Reset();
			resourceUpAni.transform.localScale = new Vector3(0.02f, 0.02f, 0.02f);
			resourceUpAni.transform.position = position;
			UITexture tt=resourceUpAni.transform.Find("rotation").GetComponentInChildren<UITexture>();
			// Tints the texture under the "rotation" child for the four resource types; other
			// types keep the prefab's colour.
			switch ((BuildingConstants)type)
			{
			case BuildingConstants.FARM:
				tt.color=new Color(0.5f,0.99f,0.5f);
				break;
			case BuildingConstants.LOGGINGCAMP:
				tt.color=new Color(0.99f,0.99f,0.0f);
				break;
			case BuildingConstants.QUARRY:
				tt.color=new Color(0.0f,0.99f,0.99f);
				break;
			case BuildingConstants.MINE:
				tt.color=new Color(0.5f,0.5f,0.99f);
				break;
			}
			resourceUpAni.gameObject.SetActive(true);
			
			resourceUpAniDic[slotID] = resourceUpAni;

		}
	}

	public void RemoveAllRes(){
		// Clears progress bars only.
		RemoveAllProgressBar ();
	}

	public void removeAllAnimation()
	{
		// Clears idle and output animations and all collection and free flags. Help flags,
		// progress bars, the blacksmith animation and the suppression list stay.
		RemoveAllBuildingSleepAni();
		RemoveAllResourceUpAni();
		RemoveAllResource();
	}

	public void RemoveResourceUpAni(int slotID)
	{
		if (resourceUpAniDic.ContainsKey(slotID))
		{
			Destroy(resourceUpAniDic[slotID].gameObject);
			resourceUpAniDic.Remove(slotID);
		}
	}
	public void RemoveAllResource(){
		foreach(KeyValuePair<long,CollectionFlag> kvp in collectionFlag){
			GameObject item = collectionFlag[kvp.Key].gameObject;
			Object.Destroy(item);
			item = null;
		}
		collectionFlag.Clear();

		foreach(KeyValuePair<long,CollectionFlag> kvp in collectionFreeFlag){
			GameObject item = collectionFreeFlag[kvp.Key].gameObject;
			Object.Destroy(item);
			item = null;
		}
		collectionFreeFlag.Clear();

		// After destroying the flags, buildings of types 16 to 19 are told to hide their collect
		// state as well.
		List<GKClient.BuildingVO> building = CityProxy.Instance.City.Buildings.FindAll(b=>(b.type_id==16 || 
		                                                                              b.type_id==17 || 
		                                                                              b.type_id==18 || 
		                                                                              b.type_id==19));
		foreach(GKClient.BuildingVO b in building){
			b.HideCollectResource();
		}

	}

	public void RemoveAllProgressBar()
	{
		foreach(KeyValuePair<long,CityWorkerBar> kvp in workerBarDic){
			Destroy(workerBarDic[kvp.Key].gameObject);
		}
		workerBarDic.Clear();
	}

	public void RemoveAllBuildingSleepAni()
	{
		foreach(KeyValuePair<int,GameObject> kvp in buildingSleepAniDic){
			GameObject item = buildingSleepAniDic[kvp.Key];
			Object.Destroy(item);
			item = null;
		}
		buildingSleepAniDic.Clear();
	}

	public void RemoveAllBlacksmithWorkingAni()
	{
		if(blacksmithWorkingAniDic != null){
			Destroy(blacksmithWorkingAniDic);
			blacksmithWorkingAniDic = null;
		}
	}

	 

	public void RemoveAllResourceUpAni()
	{
		foreach(KeyValuePair<int,GameObject> kvp in resourceUpAniDic){
			GameObject item = resourceUpAniDic[kvp.Key];
			Object.Destroy(item);
			item = null;
		}
		resourceUpAniDic.Clear();
	}

	public void showBuildingUpgradeEffect(Slot slot){
		// Type 1 uses the castle effect and other types the building effect. Either one is reused
		// if a copy already hangs under this object.
		if(slot.Building.type_id == 1){
			GameObject obj = getCastleUpgradeEffect();
			obj.transform.position = slot.transform.position;
			Vector3 v=obj.transform.localPosition;
			obj.transform.localPosition=v;
			obj.SetActive(true);
			ParticleSystem[] pss = obj.GetComponentsInChildren<ParticleSystem>();
			foreach(ParticleSystem pst in pss){
				if(!pst.gameObject.activeSelf)
					pst.gameObject.SetActive(true);
			}
		}else{
			GameObject obj = getBuildingUpgradeEffect();
			// Type 2 uses scale 2, slots with id below 100 use 1.5, and any other slot uses the
			// prefab's own scale of one.
			if(slot.Building.type_id == 2){
				obj.transform.localScale = new Vector3(2.0f,2.0f,2.0f);
			}else{
				if(slot.Id < 100)
					obj.transform.localScale = new Vector3(1.5f,1.5f,1.5f);
				else
					obj.transform.localScale = Vector3.one;
			}
				

			if(slot.Id < 100){
				obj.transform.position = slot.transform.position;
				Vector3 v=obj.transform.localPosition;
				obj.transform.localPosition=v;
			}else{
				obj.transform.position = slot.transform.position;
				Vector3 v=obj.transform.localPosition;
				obj.transform.localPosition=v;
			}

			obj.SetActive(true);
			ParticleSystem[] pss = obj.GetComponentsInChildren<ParticleSystem>();
			foreach(ParticleSystem pst in pss){
				if(pst.gameObject.name == "CFXM3 Spikes"){
					// The child particle named "CFXM3 Spikes" is not reactivated for type 2; every
					// other inactive particle object is.
					if(slot.Building.type_id != 2 && !pst.gameObject.activeSelf)
						pst.gameObject.SetActive(true);
				}else{
					if(!pst.gameObject.activeSelf){
						pst.gameObject.SetActive(true);
					}
				}
			}
		}
		// Each call schedules one hide after a second, and that hide destroys both effect copies.
		Invoke("hideBuildingUpgradeEffect",1.0f);
		SoundManager.Instance.PlaySound("building_levelup");//播放升级音效
	}

	/// <summary>
	/// 建造完成后 隐藏特效物体
	/// </summary>
	private void hideBuildingUpgradeEffect(){
		// Finds the effects by name, so a missing copy is simply skipped.
		Transform transform = getBuildingUpgradeEffectTrans();
		if(transform != null){
			Object.Destroy(transform.gameObject);
		}
		Transform transCastle = getCastleUpgradeEffectTrans();
		if(transCastle != null){
			Object.Destroy(transCastle.gameObject);
		}
	}

	/// <summary>
	/// 获取建筑升级特效 如果已存在就直接取 否则就克隆
	/// </summary>
	/// <returns>The building upgrade effect.</returns>
	private GameObject getBuildingUpgradeEffect(){
		Transform trans = getBuildingUpgradeEffectTrans();
		GameObject result = null;
		// Reuses the existing copy; otherwise it instantiates one under this object, rotated -90
		// degrees on x.
		if(trans == null){
			result = Instantiate(buildingUpgradeEffect);
			result.transform.parent = transform;
			result.transform.Reset();
			result.transform.localRotation = Quaternion.Euler(new Vector3(-90,0,0));
		}else{
			result = trans.gameObject;
		}
		return result;
	}

	/// <summary>
	/// 如果已经有克隆好的建筑升级特效 则直接返回
	/// </summary>
	/// <returns>The building upgrade effect trans.</returns>
	private Transform getBuildingUpgradeEffectTrans(){
		// Unity appends "(Clone)" to instantiated names. This lookup therefore only finds the copy
		// while the prefab keeps this name; otherwise each upgrade makes a new copy and the hide
		// never finds it.
		return transform.Find("Building_ResurrectionLight_Circle(Clone)");
	}

	private GameObject getCastleUpgradeEffect(){
		Transform trans = getCastleUpgradeEffectTrans();
		GameObject result = null;
		if(trans == null){
			result = Instantiate(castleUpgradeEffect);
			result.transform.parent = transform;
			result.transform.Reset();
			result.transform.localRotation = Quaternion.Euler(new Vector3(-90,0,0));
		}else{
			result = trans.gameObject;
		}
		return result;
	}

	private Transform getCastleUpgradeEffectTrans(){
		// Matches the castle effect copy by name, following the same rule as the building effect
		// lookup.
		return transform.Find("Castle_ResurrectionLight_Circle(Clone)");
	}
}
