/*
 * Info panel for a troop gathering on a resource tile: load, speed with buff, progress, time left,
 * troops and an optional dragon. UpdateData fills it from a MapGatherVO and starts a one-second
 * tick. updateTime refreshes the progress and countdown each second and hides the frame once the
 * time runs out. The help panel and its button swap visibility: OnClickHelp shows the panel, and
 * the panel's close callback brings the button back.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using UnityEngine;

/// <summary>
/// 领地资源信息
/// </summary>
[ContentID("map_gather_info")]
[RegisterAttribute(typeof(MapGatherInfoMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class MapGatherInfo : GKContent
{
    public UILabel lblLoad;
    public UILabel lblLoadNum;
    public UILabel lblSpeed;
    public UILabel lblSpeedNum;
    public UILabel lblProgress;
    public UILabel lblGathering;
    public UILabel lblTime;
    public UILabel lblBuff;
    public UISlider progress;
    public UISprite ico_res;

    public MapTroopInfoContent troopContent;

    public UIHelpContent helpContent;
    public UIButton lblHelp;

    GKView.MapGatherVO vo;

    public void Awake()
    {
        InitHelpContent();
    }

    /// <summary>
    /// When load is above zero, progress is gathered over the resource total. For example, 300 of
    /// 1200 gives 0.25.
    /// </summary>
    public void UpdateData(GKView.MapGatherVO vo, string titleString, int playerID)
    {
        this.vo = vo;
        lblLoad.text = I18n.T("common.loadtotal") + ": ";
        ico_res.spriteName = vo.resSpriteName;
        lblLoadNum.text = string.Format("{0}/{1}", vo.res_amount_total.FormatWithComma(), vo.total.FormatWithComma());
        lblSpeed.text = I18n.T("effect.resource_gethering_speed") + ": ";
        lblSpeedNum.text = vo.speed.FormatWithComma() + "/h";
        Utils.FormatBuffText(vo.buff, lblBuff);
        lblProgress.text = I18n.T("common.progress") + ": ";
        lblGathering.text = string.Format("{0}/{1}", vo.haveGethed.FormatWithComma(), vo.res_amount_total.FormatWithComma());
        lblTime.text = Formatter.FormatTime(vo.leftTime);

        if (vo.load > 0)
        {
            progress.value = vo.haveGethed * 1f / vo.res_amount_total;
        }
        else
        {
            progress.value = 0;
        }

        Utils.ConnectLabel(lblSpeed, lblSpeedNum);
        Utils.ConnectLabel(lblSpeedNum, lblBuff);


        string dragonName = null;
        // The dragon name is only looked up when a dragon type is set and the troop belongs to the
        // viewing player.
        if (vo.dragon_type > -1 && playerID == PlayerProxy.Instance.playerId)
        {
            DragonVO dvo = DragonProxy.Instance.getDragonVOByType(vo.dragon_type);
            dragonName = dvo.name;
        }

        string titleTotal = I18n.T("common.totaltroops");
        troopContent.setData(vo.troops, titleTotal, vo.totalTroops.FormatWithComma(), vo.dragon_type, vo.dragon_level, dragonName);

        InvokeRepeating("updateTime", 0, 1);

        // The close callback shows the help button again, reversing OnClickHelp.
        helpContent.SetAttr(titleString, I18n.T("common.gathering.tip"), () =>
        {
            lblHelp.gameObject.SetActive(true);
            helpContent.Hide();
        });

    }

    public void InitHelpContent()
    {
        helpContent.Hide();
    }

    public void OnClickHelp()
    {
        helpContent.Show();
        lblHelp.gameObject.SetActive(false);
    }

    /// <summary>
    /// vo.leftTime is reread on every tick. At zero the tick stops and the "mapgatherinfo" frame is
    /// hidden.
    /// </summary>
    private void updateTime()
    {
        if (vo.leftTime>0)
        {
            lblGathering.text = string.Format("{0}/{1}", vo.haveGethed, vo.res_amount_total);
            lblTime.text = Formatter.FormatTime(vo.leftTime);

            if (vo.totalRes > 0)
            {
                progress.value = vo.haveGethed * 1f / vo.res_amount_total;
            }
            else
            {
                progress.value = 0;
            }
        }
        else
        {
            CancelInvoke("updateTime");
            GKFrameManager.Instance.Hide("mapgatherinfo");
        }
    }
}
