/*
 * Shows the alliance research board: total research levels, the recommended research, and buttons
 * that open the research list for each category. While an alliance research worker is busy, it
 * also shows the current research with a countdown and progress bar. initData runs on creation and
 * on worker notifications; it picks the busy worker from CityProxy and turns the worker panel and
 * its once-a-second UpdateTimeLeft timer on or off. A help panel is cloned from the help prefab in
 * Awake and toggled against the help button. Clicks open other contents through
 * window.ShowContent, passing a research VO or a category id.
 */
using UnityEngine;
using System.Collections.Generic;
using I18N = SELSAVIO.I18N.I18n;

[ContentID("alliance_research_board_view")]
[SELSAVIO.MVC.Register(typeof(AllianceResearchBoardViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class AllianceResearchBoardView : GKContent
{
    public UILabel lblProduction;
    public UILabel lblBattle;
    public UILabel lblOther;
    public UILabel lblTotal;
    public UILabel lblTotalValue;
    public UILabel lblCurrent;
    public UILabel lblCurrentValue;
    public GameObject workerGroup;
    public UILabel lblDesc;
    public UILabel lblTime;
    public UILabel lblDetails;
    public UISlider progressBar;
    public Transform effects;
    public UIHelpContent helpContent;
    public UIButton btnHelp;
    public GameObject goRecommend;

    /// <summary>
    /// The busy alliance research worker found by initData, or null when none is busy.
    /// </summary>
    private GKClient.Worker worker;

    public void Awake()
    {
        lblProduction.text = I18N.T("common.production");
        lblBattle.text = I18N.T("common.battle");
        lblOther.text = I18N.T("common.other");
        lblDetails.text = I18N.T("common.details");

        lblTotal.text = I18N.T("common.research.alliance.total") + ": ";
        lblCurrent.text = "   " + I18N.T("common.research.alliance.current") + ": ";
        InitHelpContent();

        // Arabic builds hide the "researchbg" child.
        if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
        {
            Transform researchBg = transform.Find("researchbg");
            researchBg.gameObject.SetActive(false);
        }
    }

    public void initData()
    {
        List<GKClient.Worker> list = CityProxy.Instance.GetWorkers(WorkerType.ALLIANCE_RESEARCH);
        // Only the first busy worker is used.
        worker = list.Find(w => { return w.status == WorkerStatus.BUSY; });
        setOverview();

        if (isWorker())
        {
            workerGroup.gameObject.SetActive(true);
            UpdateWorker();
        }
        else
        {
            workerGroup.gameObject.SetActive(false);
            // Stops the timer when no research is running, so the countdown is not rewritten.
            if (IsInvoking("UpdateTimeLeft"))
            {
                CancelInvoke("UpdateTimeLeft");
            }
        }
    }

    public void InitHelpContent()
    {
        // The field starts as the prefab reference and is replaced by a clone parented to this
        // view. It is called once, from Awake; a second call would clone the clone.
        helpContent = Instantiate(helpContent);
        helpContent.transform.parent = transform;

        helpContent.transform.Reset();
        helpContent.transform.localPosition = new Vector3(300, -190, 0);
        helpContent.Hide();

        // The close callback brings back the help button, which OnClickHelp hides.
        helpContent.SetAttr(I18N.T("common.alliance_research"), I18N.T("research.alliance.board_help.content"), delegate
        {
            btnHelp.gameObject.SetActive(true);
            helpContent.Hide();
        });
    }

    private void UpdateWorker()
    {
        setEffect();

        // The guard keeps repeated initData calls from stacking a second repeating call. The first
        // tick runs at once, then one runs every second.
        if (!IsInvoking("UpdateTimeLeft"))
        {
            InvokeRepeating("UpdateTimeLeft", 0, 1);
        }
    }

    private void UpdateTimeLeft()
    {
        // When the time runs out or the worker data is gone, the timer stops itself and hides the
        // panel.
        if (isWorker())
        {
            AllianceResearchProxy proxy = AllianceResearchProxy.Instance;
            lblDesc.text = proxy.getResearchName(worker.allianceResearchWorker.r_id);
            lblTime.text = Formatter.FormatTime(worker.Lefttime);
            progressBar.value = worker.percent;
        }
        else
        {
            CancelInvoke("UpdateTimeLeft");
            workerGroup.gameObject.SetActive(false);
        }
    }

    public void OnDestroy()
    {
        // Stops the repeating call when the view is destroyed.
        CancelInvoke("UpdateTimeLeft");
    }

    public void onDetailsClick()
    {
        int id = worker.allianceResearchWorker.r_id;
        // The detail opens at the level before the target; researching to level 4 shows level 3
        // data.
        int level = worker.allianceResearchWorker.to_level - 1;
        GKClient.AllianceResearchVO researchVO = AllianceResearchProxy.Instance.getResearchVO(id, level);
        window.ShowContent("alliance_research_detail", researchVO);
    }

    public void onClickToRecommend()
    {
        AllianceResearchProxy proxy = AllianceResearchProxy.Instance;
        int id = proxy.getRecommendID();
        // A non-positive id means there is no recommendation, and the click does nothing.
        if (id > 0)
        {
            int type = proxy.getResearchType(id);
            int level = proxy.getAllianceResearchLevel(id, type);
            GKClient.AllianceResearchVO researchVO = AllianceResearchProxy.Instance.getResearchVO(id, level);
            window.ShowContent("alliance_research_detail", researchVO);
        }
    }

    public void onProductionClick()
    {
        window.ShowContent("alliance_research_listview", (int)ARESEARCHTYPE.PRODUCTION);
    }

    public void onBattleClick()
    {
        window.ShowContent("alliance_research_listview", (int)ARESEARCHTYPE.BATTLE);
    }

    public void onOtherClick()
    {
        window.ShowContent("alliance_research_listview", (int)ARESEARCHTYPE.OTHER);
    }

    public void OnClickHelp()
    {
        btnHelp.gameObject.SetActive(false);
        helpContent.Show();
    }

    private void setEffect()
    {
        if (isWorker())
        {
            AllianceResearchProxy proxy = AllianceResearchProxy.Instance;
            // Effect children are named after the research type number, and only the matching one
            // is activated.
            string researchType = proxy.getResearchType(worker.allianceResearchWorker.r_id).ToString();
            int childrenCount = effects.childCount;
            for (int i = 0; i < childrenCount; i++)
            {
                Transform child = effects.GetChild(i);
                child.gameObject.SetActive(child.name == researchType);
            }
        }
    }

    private bool isWorker()
    {
        // A running research needs a worker, positive time left and research data.
        return (worker != null && worker.Lefttime > 0 && worker.allianceResearchWorker != null);
    }

    /// <summary>
    /// Lays the overview out in a row: each label is placed after the previous one by half the sum
    /// of both widths, which lines them up edge to edge when pivots are centred.
    /// </summary>
    private void setOverview()
    {
        AllianceResearchProxy proxy = AllianceResearchProxy.Instance;
        Transform bg = lblTotal.transform.parent.Find("bg");
        UITexture sp = bg.GetComponent<UITexture>();
        Vector3 position = lblTotal.transform.localPosition;
        // This puts lblTotal's left edge 38 units past the bg texture's left edge. With bg at 0, a
        // 600-wide texture and a 100-wide label, x = (100-600)*0.5+38 = -212.
        position.x = bg.localPosition.x + (lblTotal.width - sp.width) * 0.5f + 38;
        lblTotal.transform.localPosition = position;

        lblTotalValue.text = proxy.getTotalLevels().ToString();
        position.x += (lblTotal.width + lblTotalValue.width) * 0.5f;
        lblTotalValue.transform.localPosition = position;

        position.x += (lblTotalValue.width + lblCurrent.width) * 0.5f;
        lblCurrent.transform.localPosition = position;
        int id = proxy.getRecommendID();
        string curName = id > 0 ? proxy.getResearchName(id) : I18N.T("common.none");
        lblCurrentValue.text = curName;
        position.x += (lblCurrent.width + lblCurrentValue.width) * 0.5f;
        lblCurrentValue.transform.localPosition = position;

        // The recommend marker sits 75 units left of the matching category's parent; an unknown
        // type keeps the current x.
        if (id > 0)
        {
            goRecommend.SetActive(true);
            position = goRecommend.transform.localPosition;
            int type = proxy.getResearchType(id);
            if (type == (int)ARESEARCHTYPE.PRODUCTION)
            {
                position.x = lblProduction.transform.parent.localPosition.x - 75;
            }
            else if (type == (int)ARESEARCHTYPE.BATTLE)
            {
                position.x = lblBattle.transform.parent.localPosition.x - 75;
            }
            else if (type == (int)ARESEARCHTYPE.OTHER)
            {
                position.x = lblOther.transform.parent.localPosition.x - 75;
            }
            goRecommend.transform.localPosition = position;
        }
        else
        {
            goRecommend.SetActive(false);
        }
    }
}
