/*
 * Draws a report's four-resource box. One SetData overload styles it for a transport, with an
 * unsigned tag prefix. The other chooses a loot or lost style by isDefender and builds a signed
 * prefix for each amount. Both end in Layout, which shows stone and ore only when the city
 * displays them.
 */
using UnityEngine;
using SELSAVIO;
using GKClient;
using I18N = SELSAVIO.I18N;
public class ResourceReport : MonoBehaviour
{
    public UILabel lblTitle;
    public GameObject content;
    public ReportResourceItem wood;
    public ReportResourceItem food;
    public ReportResourceItem stone;
    public ReportResourceItem ore;
    public UISprite bg;
    public UISprite bgTab;
    public UISprite border;
    public UISprite bgBorder;
    private ReportContent report;
    public void Awake()
    {
        lblTitle.text = I18N.I18n.T("common.resource");
    } 

    /// <summary>
    /// 派兵过来的资源运输
    /// </summary>
    /// <param name="transport"></param>
    public void SetData(TransportContent transport)
    {
        bg.spriteName = "common_bluebg";
        bgTab.spriteName = "common_messagetab_green";
        bgBorder.spriteName = "common_out_bg";
        lblTitle.effectColor = NGUIText.ParseColor("364838");
        lblTitle.color = NGUIText.ParseColor("a9e5c8");
        // Transport amounts get the colour tag with no sign.
        this.wood.SetData(transport.wood, "[2A5E2F]");
        this.food.SetData(transport.food, "[2A5E2F]");
        this.stone.SetData(transport.stone, "[2A5E2F]");
        this.ore.SetData(transport.ore, "[2A5E2F]");
        Layout();
    }

    public void SetData(ReportContent report)
    {
        this.report = report;
        if (!report.isDefender)
        {
            this.lblTitle.text = I18N.I18n.T("dialogs.report.resource.loot");
            bg.spriteName = "common_redbg";
            bgTab.spriteName = "common_messagetab_red";
            bgBorder.spriteName = "hongsediban";
            lblTitle.effectColor = NGUIText.ParseColor("061b12");
            lblTitle.color = NGUIText.ParseColor("ff6815");
        }
        else
        {
            this.lblTitle.text = I18N.I18n.T("dialogs.report.resource.lost");
            bg.spriteName = "common_bluebg";
            bgTab.spriteName = "common_messagetab_green";
            bgBorder.spriteName = "common_out_bg";
            lblTitle.effectColor = NGUIText.ParseColor("364838");
            lblTitle.color = NGUIText.ParseColor("a9e5c8");
        }
        // The tab is widened to fit the translated title plus 68; only this overload does that.
        this.bgTab.width = this.lblTitle.width + 68;
        this.wood.SetData(report.wood, GetPrefix(report.wood.lost));
        this.food.SetData(report.food, GetPrefix(report.food.lost));
        this.stone.SetData(report.stone, GetPrefix(report.stone.lost));
        this.ore.SetData(report.ore, GetPrefix(report.ore.lost));
        Layout();
    }

    /// <summary>
    /// Stone and ore are hidden and the borders reset to 127 first, so repeated calls start from
    /// the same state. Either resource being displayed raises both borders to 177.
    /// </summary>
    private void Layout()
    {
        this.stone.gameObject.SetActive(false);
        this.ore.gameObject.SetActive(false);
        this.border.height = 127;
        this.bgBorder.height = 127;
        if (CityProxy.Instance.IsResDisplay(ResourceConstants.STONE))
        {
            this.border.height = this.bgBorder.height = 177;
            this.stone.gameObject.SetActive(true);
        }
        if (CityProxy.Instance.IsResDisplay(ResourceConstants.ORE))
        {
            this.border.height = this.bgBorder.height = 177;
            this.ore.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Reads the stored report, so it relies on SetData(ReportContent) assigning it first. For
    /// example, 500 for an attacker gives "[2A5E2F]+" and the item shows "[2A5E2F]+500". A defender
    /// gets the other tag and "-". Zero or negative amounts get the tag only.
    /// </summary>
    private string GetPrefix(int num)
    {
        string prefix = string.Empty;
        if (!report.isDefender)
        {
            prefix = "[2A5E2F]" + (num > 0 ? "+" : string.Empty);
        }
        else
        {
            prefix = "[9D1E0C]" + (num > 0 ? "-" : string.Empty);
        }
        return prefix;
    }
}
