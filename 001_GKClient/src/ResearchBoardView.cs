/*
 * Research hub that labels seven category buttons, tracks the first busy research worker and,
 * while one exists, refreshes its name, remaining time and progress once a second. Each category
 * click opens a ResearchView with that worker and remembers it, so a research change notification
 * can reload the open list. A set of effect children, named by research type, shows only the one
 * matching the current research.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using SELSAVIO.APP_VERSION;
using System.Collections.Generic;
using GKClient;

[RequireComponent(typeof(__RegisterMediator))]
[Register(typeof(ResearchBoardViewMediator))]
[ContentID("researchboardview_content")]
public class ResearchBoardView : GKContent {
	public UILabel resource;
	public UILabel cityDev;
	public UILabel military;
	public UILabel cityDef;
	public UILabel abilities;
	public UILabel fog;
	public UILabel craft;
	public GameObject workerGroup;
	public UILabel lblDesc;
	public UILabel lblTime;
	public UILabel lblDetails;
	public UISlider progressBar;
	
	public Transform effects;
	
	private ResearchView researchView;
	private Worker worker;
	
	public void Awake(){
		resource.text = I18n.T("common.resource");
		cityDev.text = I18n.T("city.development");
		military.text = I18n.T("common.military");
		cityDef.text = I18n.T("city.defense");
		abilities.text = I18n.T("common.abilities");
		fog.text = I18n.T("common.fog");
		craft.text = I18n.T("common.craft_equipment");
		lblDetails.text = I18n.T("common.details");
		//阿拉伯语版本隐藏右下的研究背景图
		if(AppVersion.IS_ARABIC_VERSION)
		{
			transform.Find("researchbg").gameObject.SetActive(false);
		}
	}
	
	public void initData() {
		// Only the first busy worker is used; with none, the worker group is hidden and no timer
		// runs.
		List<Worker> workers = CityProxy.Instance.GetWorkers (WorkerType.RESEARCH);
		this.worker = workers.Find (w => w.status == WorkerStatus.BUSY);
		// Cancelling first keeps a repeated initData from stacking a second one-second timer.
		if (IsInvoking ("UpdateTimeLeft")) {
			CancelInvoke ("UpdateTimeLeft");
		}
		if (worker!=null) {
			workerGroup.gameObject.SetActive (true);
			UpdateWorker();
		}else{
			workerGroup.gameObject.SetActive (false);
		}
	}

	private void UpdateWorker(){
		//界面特效
		setEffect ();
		// Runs UpdateTimeLeft at once and then every second until it cancels itself.
		InvokeRepeating ("UpdateTimeLeft", 0, 1);
	}
	
	private void SelectResearchItem() {
		int t_id=worker.researchWorker.t_id;
		int researchType = ResearchProxy.Instance.getResearchType (t_id.ToString ());
		switch (researchType) {
		case 4:
			break;
		case 3:
			break;
		case 2:
			break;
		case 5:
			break;
		case 1:
			break;
		}
	}
	
	private void UpdateTimeLeft() {
		// Once the time reaches zero or the research data is gone, the timer stops and the group
		// hides; it only comes back on the next initData.
		if (worker != null && worker.Lefttime > 0 && worker.researchWorker!=null) {
			lblDesc.text = ResearchProxy.Instance.getResearchName(worker.researchWorker.t_id.ToString());
			lblTime.text = Formatter.FormatTime (worker.Lefttime, false);
			progressBar.value = worker.percent;
		} else {
			CancelInvoke ("UpdateTimeLeft");
			workerGroup.gameObject.SetActive (false);
		}
	}
	
	public void clearData(){
		researchView = null;
	}
	
	/*
	 * 销毁时关闭计时
	 */
	public void OnDestroy(){
		CancelInvoke ("UpdateTimeLeft");
	}
	
	public void onDetailsClick(){
		string id = worker.researchWorker.t_id.ToString();
		// Shows the level one below to_level, e.g. to_level 3 opens the info for level 2; needs
		// worker and researchWorker to be set.
		int level = worker.researchWorker.to_level - 1;
		int type = ResearchProxy.Instance.getResearchType(id);
		
		ResearchNode node = new ResearchNode ();
		node.set (id,level,type, false, true);
		window.ShowContent ("researchinfoview_content",node);
		
	}
	
	public void onResourceClick(){
		window.ShowContent("researchresview_content",worker);
		// Read after ShowContent so the current content is the list just opened; it is null if
		// that content is not a ResearchView.
		researchView = window.getCurrentContent () as ResearchView;
	}
	
	public void onCityDevClick(){
		window.ShowContent("researchcitydevview_content",worker);
		researchView = window.getCurrentContent () as ResearchView;
	}
	
	public void onMilitaryClick() {
		window.ShowContent("researchmilitaryview_content",worker);
		researchView = window.getCurrentContent () as ResearchView;
	}
	
	public void onCityDefClick() {
		window.ShowContent("researchcitydefview_content",worker);
		researchView = window.getCurrentContent () as ResearchView;
	}
	
	public void onAbilitiesClick() {
		window.ShowContent("researchabilitiesview_content",worker);
		researchView = window.getCurrentContent () as ResearchView;
	}
	
	public void onFogClick() {
		window.ShowContent("researchfogview_content",worker);
		researchView = window.getCurrentContent () as ResearchView;
	}
	
	public void onCraftClick() {
		window.ShowContent("researchcraftview_content",worker);
		researchView = window.getCurrentContent () as ResearchView;
	}

	//描述：监听 研究基地研究完成  在我的研究中打开的 详细研究界面（当前研究界面），研究得数据刷新
	public void playerResearchChange(){
		if (null != researchView && researchView.gameObject.activeSelf) {
			// Reloads with the same worker and the list's own type, so the open category keeps its
			// category.
			researchView.setData(worker,researchView.type);
		}
	}

	//描述：控制特效的展示与影藏
	private void setEffect(){
		if (worker != null && worker.researchWorker != null) {
			string id = worker.researchWorker.t_id.ToString(); //当前的研究id
			string id_Type = ResearchProxy.Instance.getResearchType (id) + ""; //研究的大类
			for (int i = 0,max = effects.childCount; i < max; i++) {
				Transform _child = effects.GetChild(i);
				// E.g. type 3 turns on the child named "3" and every other child off; with no
				// worker the effects keep their last state.
				if (_child.name == id_Type) {
					_child.gameObject.SetActive(true);
				} else {
					_child.gameObject.SetActive(false);
				}
			}
		}
	}
}
