/*
 * Fills the building info panel. SetData sets the icon, description, tips, effects, destroy
 * button, busy label, worker progress bar and level bar for one building. The info and destroy
 * button clicks are passed on through two events to whoever subscribes, presumably the registered
 * BuildInfoMediator. The panel is reused, so SetData shows or hides each element for every
 * building it is given.
 */
using UnityEngine;
using System;
using GKClient;
using SELSAVIO.I18N;
using I18N = SELSAVIO.I18N.I18n;

[ContentID("buildinginfo")]
[RequireComponent(typeof(__RegisterMediator))]
[SELSAVIO.MVC.Register(typeof(BuildInfoMediator))]
public class BuildInfo : GKContent
{
    public UITexture ico;
    public UILabel lblDesc;
    public UILabel lblTips;
    public UILabel lblTipsName;
    public BuildInfoEffect effect;
    public UIButton btnDestory;
    public UILabel lblDestory;
    public GameObject workerContent;
    public UISlider slider;
    public UILabel lblLevel;
    public WorkerSpeedAndCancelBar workerBarPrefab;
    /// <summary>
    /// The worker bar is made from the prefab the first time a worker is found, then kept and only
    /// hidden for buildings with no worker.
    /// </summary>
    WorkerSpeedAndCancelBar workerBar;
    public UILabel labelbusy;

    public event Action OnInfoHandler;
    public event Action OnDestoryHandler;

    void Awake()
    {
        lblTipsName.text = I18N.T("common.tips") + ":";
        lblDestory.text = I18N.T("common.destory");
        labelbusy.text = I18N.T("common.busy");
    }

    public void SetData(BuildingVO buildVO)
    {
        ico.mainTexture = Resources.Load<Texture2D>(buildVO.picPath);
        // MakePixelPerfect first sets the texture's own size; walls and castle then get fixed
        // sizes, and only walls also move the icon down.
        ico.MakePixelPerfect();
        BuildingConstants typeId = (BuildingConstants)buildVO.type_id;
        //城墙图片巨大，太占地方了
        if (typeId == BuildingConstants.WALLS)
        {
            ico.width = 364;
            ico.height = 354;
            Vector3 lp = ico.transform.localPosition;
            lp.y = -184;
            ico.transform.localPosition = lp;
        }
        //城堡图片太大
        else if (typeId == BuildingConstants.CASTLE)
        {
            ico.width = 460;
            ico.height = 460;
        }
        lblDesc.text = buildVO.Desc;
        lblTips.text = buildVO.Tips;
        // Tips and their caption hide when empty and show again otherwise, so a reused panel
        // follows each building.
        if (string.IsNullOrEmpty(buildVO.Tips))
        {
            lblTips.gameObject.SetActive(false);
            lblTipsName.gameObject.SetActive(false);
        }
        else
        {
            lblTips.gameObject.SetActive(true);
            lblTipsName.gameObject.SetActive(true);
        }
        effect.SetData(buildVO);

        //资源类建筑显示删除按钮，建造队列忙时显示正忙提示
        switch (typeId)
        {
            case BuildingConstants.FARM:
            case BuildingConstants.LOGGINGCAMP:
            case BuildingConstants.QUARRY:
            case BuildingConstants.MINE:
            case BuildingConstants.MILITARYTENT:
            case BuildingConstants.MEDICALTENT:
                btnDestory.gameObject.SetActive(true);
                // IsWorkersBusy returning a worker means the building queue is busy, so the busy
                // label shows next to the destroy button.
                var busy = buildVO.city.IsWorkersBusy(WorkerType.BUILDING) != null;
                labelbusy.gameObject.SetActive(busy);
                break;
            default:
                btnDestory.gameObject.SetActive(false);
                labelbusy.gameObject.SetActive(false);
                break;
        }

        // This runs after the switch, so an active worker overrides it: the bar replaces the
        // description and the destroy button and busy label are hidden.
        Worker worker = CityProxy.Instance.GetWorkerByBuilding(buildVO);
        if (worker != null)
        {
            if (workerBar == null)
            {
                workerBar = Instantiate(workerBarPrefab);
                workerBar.transform.parent = workerContent.transform;
                workerBar.transform.Reset();
                workerBar.gameObject.SetActive(true);
            }
            workerBar.UpdateWorker(worker, this.window, true);
            lblDesc.gameObject.SetActive(false);
            btnDestory.gameObject.SetActive(false);
            labelbusy.gameObject.SetActive(false);
        }
        else
        {
            if (workerBar != null)
            {
                workerBar.gameObject.SetActive(false);
            }
            lblDesc.gameObject.SetActive(true);
        }
        // Level 5 of 20 gives 0.25 on the bar and "5/20" on the label; at or above max level the
        // label shows the max-level text.
        slider.value = buildVO.level * 1f / buildVO.maxLevel;
        lblLevel.text = buildVO.level >= buildVO.maxLevel ? I18N.T("common.maxlevel") : string.Format("{0}/{1}", buildVO.level, buildVO.maxLevel);
    }

    /// <summary>
    /// Each click handler calls its event only when something has subscribed.
    /// </summary>
    public void OnInfo() { if (OnInfoHandler != null) { OnInfoHandler(); } }
    public void OnDestoryBuild() { if (OnDestoryHandler != null) { OnDestoryHandler(); } }
}
