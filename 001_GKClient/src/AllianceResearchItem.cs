/*
 * Shows one alliance research's icon, name, level, recommend marker and one of three panels: max
 * level, donation progress, or a researching countdown. setData is the entry point: it stores the
 * VO and Id, then setLevel must run before setStatus, which reads level. The researching panel
 * polls the matching worker every second through InvokeRepeating, and the other panels cancel that
 * timer. A click sends the VO upward as OnAllianceResearchItemClick.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using GKClient;
using System;
using UnityEngine;
using System.Collections.Generic;

public class AllianceResearchItem : GridItem
{
	public UILabel lbName;

	public UILabel lblLevel; // 等级
	public UISprite lblLevelBg; // 等级背景
	public UISlider donatingProgress; // 进度条
	public UILabel donatingStatus; // 捐赠/研究
	public UILabel donatingCount; // 捐赠进度

	public UISlider researchingProgress;
	public UILabel researchingStatus; // 研究中
	public UILabel researchingTime; // 研究倒计时

	public GameObject maxLevelGO;
	public UILabel lblMaxlevel; // 最高等级

	public GameObject recommendGO;

	public GameObject effectGO; // 游戏建筑特效

	private GKClient.AllianceResearchVO allianceResearchVo;

	public Worker worker { set; get; }

	public int level { set; get; }

	/// <summary>
	/// Used for grid rows: it reparents the item and resets its transform; init below only runs the
	/// base setup, and setData then reparents.
	/// </summary>
	public override void initUI(Transform parent) {
		base.initUI (parent);
		transform.parent = parent;
		ExtraMethods.Reset (transform);
	}

	public void init(Transform parent) {
		base.initUI(parent);
	}

	public void setData(Transform parent, GKClientVO clientVO, bool isDetail) {
		this.gameObject.SetActive(true);
		this.transform.parent = parent;
	
		allianceResearchVo = (GKClient.AllianceResearchVO)clientVO;
		Id = allianceResearchVo.id;
		this.gameObject.name = Id.ToString();

		// The icon arrives through a callback from the proxy, so it may appear after the other
		// fields.
		AllianceResearchProxy.Instance.loadIconTexture2D(Id, (Texture2D obj) => { setIco(obj); }, this.gameObject);
		setName(isDetail); // 名称
		setLevel(); // 等级
		setRecommend(); // 推荐
		setStatus(); // 状态
	}

	// 设置名称
	private void setName(bool isDetail) {
		// Detail mode shows the description; grid rows show the name.
		this.lbName.text = isDetail ? allianceResearchVo.Desc : allianceResearchVo.Name;
	}

	// 设置等级
	public void setLevel() {
		// The detail view reads this level right after setData.
		this.level = AllianceResearchProxy.Instance.getAllianceResearchLevel (Id, allianceResearchVo.Type);
		this.lblLevel.text = string.Format(I18n.T("common.level.value"), this.level);
	}

	// 设置推荐
	public void setRecommend() {
		recommendGO.SetActive(allianceResearchVo.isRecommend);
	}

	// 设置状态
	public void setStatus() {
		bool isMaxLvl = level >= allianceResearchVo.MaxLevel;
		if (isMaxLvl) {
			setMaxLevel();

		} else {
			int status = AllianceResearchProxy.Instance.getStatus(Id, allianceResearchVo.Type);
			if(status == AllianceResearchProxy.STATUS_RESEARCHING) {
				// Takes the first busy alliance-research worker and keeps it only if its research
				// id matches this item; otherwise the panels are left as they were and a log line
				// is written.
				List<Worker> workerList = CityProxy.Instance.GetWorkers(WorkerType.ALLIANCE_RESEARCH);
				Worker researcher = workerList.Find(w => w.status == WorkerStatus.BUSY);
				if (researcher != null && researcher.allianceResearchWorker != null && 
				    researcher.allianceResearchWorker.r_id == Id) {
					worker = researcher;
				} else {
					worker = null;
				}
				
				if (worker != null) {
					setResearching();
				} else {
					Debug.Log("Alliance research: " + Id + " worker is null");
				}
				
			} else {
				setDonating(status);
				
				worker = null;
			}

		}
	}

	// 最高等级
	private void setMaxLevel() {
		maxLevelGO.SetActive(true);
		donatingProgress.gameObject.SetActive(false);
		researchingProgress.gameObject.SetActive(false);
		if (effectGO != null) {
			effectGO.SetActive(false);
		}

		if(String.IsNullOrEmpty(lblMaxlevel.text)) {
			lblMaxlevel.text = I18n.T("common.maxlevel");
		}

		if (IsInvoking("UpdateResearchingTime")) {
			CancelInvoke("UpdateResearchingTime");
		}
	}

	// 判断是在捐赠倒计时还是在捐赠进行中
	private void setDonating(int status) {
		maxLevelGO.SetActive(false);
		donatingProgress.gameObject.SetActive(true);
		researchingProgress.gameObject.SetActive(false);
		if (effectGO != null) {
			effectGO.SetActive(false);
		}

		AllianceResearchProxy ARProxy = AllianceResearchProxy.Instance;
		// Progress is measured against the limit for level + 1 and capped there, so 1,500 points
		// against a limit of 1,000 shows 1,000/1,000 and a full bar.
		int total = ARProxy.getScheduleUpperLimit(Id, level + 1);
		int count = Math.Min(ARProxy.getCurrentSchedule(Id, allianceResearchVo.Type), total);

		donatingProgress.value = count * 1.0f / total;
		donatingCount.text = count.FormatWithComma() + "/" + total.FormatWithComma();
		// The status text reads "research" only in the completed state; otherwise it is blank.
		donatingStatus.text = status == AllianceResearchProxy.STATUS_COMPLETED_CLICKING ? I18n.T("common.research") : string.Empty;

		if (IsInvoking("UpdateResearchingTime")) {
			CancelInvoke("UpdateResearchingTime");
		}
	}

	// 研究进度
	private void setResearching() {
		if (worker == null) {
			Debug.Log("Alliance research worker is null");
			return;
		}

		maxLevelGO.SetActive(false);
		donatingProgress.gameObject.SetActive(false);
		researchingProgress.gameObject.SetActive(true);
		if (effectGO != null) {
			effectGO.SetActive(true);
		}
		

		researchingStatus.text = I18n.T("common.researching");

		if (!IsInvoking("UpdateResearchingTime")) {
			InvokeRepeating("UpdateResearchingTime", 0.0f, 1.0f);
		}
	}

	// 研究时剩余时间
	protected void UpdateResearchingTime() {
		// Reads the worker's percent and remaining time each second and stops itself when no
		// worker is set.
		if (worker == null) {
			CancelInvoke("UpdateResearchingTime");
			return;
		}
		researchingProgress.value = worker.percent;
		researchingTime.text = Formatter.FormatTime(worker.Lefttime);
	}

	public void OnDestroy() {
		CancelInvoke();
	}

	public void onItemClick(){
		SendMessageUpwards("OnAllianceResearchItemClick", allianceResearchVo);
		Debug.Log("-----onItemClick");
	}
}
