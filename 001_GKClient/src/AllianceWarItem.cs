/*
 * Fills one row of the alliance war list from an AllianceWarItemVO. The attacker side shows an
 * icon, a name and a member count. The defender is drawn one of four ways by map object type:
 * alliance building, throne or throne tower, alliance campsite, or player city. initData must run
 * first, because it stores the VO that the once-a-second refreshRallyTime timer reads for the
 * rally bar and countdown. Clicks and the end of a rally are passed up the hierarchy with
 * SendMessageUpwards, so a parent component does the handling.
 */
using UnityEngine;
using SELSAVIO.I18N;
using GKClient;

public class AllianceWarItem : ViewListItem
{
    public static string TypeName = "AllianceWarItem";
    public UITexture attackIco;
    public UILabel attackName;
    public UILabel attackMembers;
    public UISprite vsSprite;
    public UITexture defenseIco;
    public UITexture towerPart;
    public NGUICastleSlot castleSlot;
    public UILabel defenseName;
    public UILabel defensePosition;
    public UILabel defenseMembers;
    public UILabel troops;
    public UISlider rally;
    public UILabel rallyTime;
    public UISprite throneIco;

    public override string Type
    {
        get
        {
            return TypeName;
        }
    }

    private AllianceWarItemVO vo;
    /// <summary>
    /// Defender coordinates as displayed and as sent by OnClickDefense; for throne targets they are
    /// replaced by the map centre instead of the VO's d_x and d_y.
    /// </summary>
    private int defenseX;
    private int defenseY;
    /// <summary>
    /// Copied from vo.rallyStatus; refreshRallyTime treats 0 and 2 specially and every other value
    /// as one shared third case.
    /// </summary>
    public int rallyStatues { get; set; }

    public override void initUI()
    {
        this.transform.Reset();
    }

    public void initData(GKClientVO _vo)
    {
        vo = _vo as AllianceWarItemVO;
        rallyStatues = vo.rallyStatus;
        MapTypeConstants TYPE = (MapTypeConstants)vo.d_objtype;

        var defenseId = vo.d_obj_typeid;
        defenseX = vo.d_x;
        defenseY = vo.d_y;
        attackIco.mainTexture = PlayerProxy.Instance.loadIcoTexture(vo.a_player_icon);
        attackName.text = Utils.AddBrackets(vo.a_alliance_tag, vo.a_player_name);
        attackMembers.text = vo.a_member_count.FormatWithComma();
        vsSprite.spriteName = vo.midIcoName;
        // Sprite names containing "vs" get the smaller 80x44 size; any other middle icon is drawn
        // at 98x108.
        if (vo.midIcoName.Contains("vs"))
        {
            vsSprite.width = 80;
            vsSprite.height = 44;
        }
        else
        {
            vsSprite.width = 98;
            vsSprite.height = 108;            
        }
        // The default troop line is "count/capacity"; the building and campsite branches below
        // replace it with the count alone when the VO has no details.
        troops.text = string.Format(I18n.T("common.troops") + ": {0}/{1}", vo.GetTroopCount().FormatWithComma(), vo.GetCapacity().FormatWithComma());

        // Clears any earlier timer on this reused row before starting a new one, so a row given
        // new data never runs two refresh loops; the direct call fills the bar and label at once
        // instead of waiting for the first tick.
        if (base.IsInvoking())
        {
            base.CancelInvoke();
        }
        base.InvokeRepeating("refreshRallyTime", 0f, 1f);
        refreshRallyTime();

        towerPart.gameObject.SetActive(false);
        throneIco.gameObject.SetActive(false);
        if (TYPE == MapTypeConstants.ALLIANCE_BUILDING)
        {
            defenseName.text = Utils.AddBrackets(vo.d_alliance_tag, vo.d_alliance_id > 0 ? vo.d_alliance_name : vo.d_player_name);
            if (vo.NoDetails)
            {
                troops.text = string.Format(I18n.T("common.troops") + ": {0}", vo.GetTroopCount().FormatWithComma());
            }
            castleSlot.gameObject.SetActive(false);
            defenseIco.mainTexture = Resources.Load<Texture2D>(AllianceTerritoryProxy.Instance.GetBuildingIco(defenseId, false));
            // The tower part overlay is shown only for building type id 3; it and the throne icon
            // were hidden just above so a reused row doesn't keep them from earlier data.
            if (defenseId == 3)
            {
                towerPart.gameObject.SetActive(true);
            }
        }
        else if (TYPE == MapTypeConstants.THRONE || TYPE == MapTypeConstants.THRONE_TOWER)
        {
            // Throne targets ignore the VO's coordinates and point at the map centre, which is
            // also what a defense click sends.
            defenseX = MapVO.MIDDLE.x;
            defenseY = MapVO.MIDDLE.y;
            defenseName.text = I18n.T("common.thronerally.display");
            castleSlot.gameObject.SetActive(false);
            throneIco.gameObject.SetActive(true);
            defenseIco.mainTexture = null;
        }
        else if(TYPE == MapTypeConstants.ALLIANCE_CAMPSITE)
        {
            CampsiteGDS data = GDSManager.Instance.campsiteGDS [defenseId];
            defenseName.text = Utils.GetCampsiteName(data.LEVEL);
            if (vo.NoDetails)
            {
                troops.text = string.Format(I18n.T("common.troops") + ": {0}", vo.GetTroopCount().FormatWithComma());
            }
            castleSlot.gameObject.SetActive(false);
            defenseIco.mainTexture = MapProxy.Instance.loadCampsite(false);

        }
        else
        {
            defenseName.text = Utils.AddBrackets(vo.d_alliance_tag, vo.d_player_name);
            defenseIco.mainTexture = null;
            castleSlot.gameObject.SetActive(true);
            castleSlot.ShowLevel(vo.d_city_level);
        }
        defenseMembers.text = vo.d_member_count.FormatWithComma();
        defensePosition.text = string.Format("X:{0} Y:{1}", defenseX, defenseY);
    }
    /// <summary>
    /// Counts end-of-rally refresh requests sent while the timer stays at or past the end, so the
    /// list is asked to refresh at most twice per finished rally.
    /// </summary>
    private int refreshCount = 0;
    public void refreshRallyTime()
    {
        int passTime = 0;
        int spendTime = 0;
        spendTime = vo.a_rally_end - vo.a_rally_start;
        // Elapsed time is capped at the total, so the bar never passes 1 and the countdown stops
        // at zero; e.g. start 100, end 160, server time 190 gives spend 60, pass 60, value 1 and 0
        // remaining.
        passTime = Mathf.Min(Settings.ServerTime - vo.a_rally_start, spendTime);
       
        rally.value = (float)passTime / spendTime;
        // The no-details case overrides every status with the destroying label; otherwise status 0
        // shows rally time, 2 shows returning and any other value the rally attack label.
        if (vo.NoDetails)
        {
            rallyTime.text = I18n.T("common.status.destroying") + ": " + Formatter.FormatTime(spendTime - passTime);
        }
        else if (rallyStatues == 0)
        {
            rallyTime.text = I18n.T("common.rallytime.title") + ": " + Formatter.FormatTime(spendTime - passTime);
        }
        else if (rallyStatues == 2)
        {
            rallyTime.text = I18n.T("common.returning") + ": " + Formatter.FormatTime(spendTime - passTime);
        }
        else
        {
            rallyTime.text = I18n.T("common.rally_attack_master") + ": " + Formatter.FormatTime(spendTime - passTime);
        }
        // Once finished, each tick schedules a list refresh 0.2 s later until two have been sent;
        // dropping back below the end, e.g. after new data, resets the counter.
        if (passTime >= spendTime)
        {
            if (refreshCount < 2)
            {
                base.Invoke("refreshRallyListatEnd", 0.2f);
                refreshCount++;
            }
        }
        else
        {
            refreshCount = 0;
        }
    }

    protected void refreshRallyListatEnd()
    {
        SendMessageUpwards("refreshRallyList", SendMessageOptions.DontRequireReceiver);
    }

    public void OnClickItem()
    {
        // Rows without details cannot be opened.
        if (vo.NoDetails)
        {
            return;
        }
        SendMessageUpwards("clickWarRallyItem", vo);
    }
    public void OnClickDefense()
    {
        // Sends the possibly throne-adjusted coordinates as a two-element array [x, y].
        SendMessageUpwards("clickDefenseIco", new int[] { defenseX, defenseY});
    }

    public void OnDestroy()
    {
        // Cancels the repeating refresh started in initData along with any pending end-of-rally
        // refresh.
        if (base.IsInvoking())
        {
            base.CancelInvoke();
        }
    }
}
