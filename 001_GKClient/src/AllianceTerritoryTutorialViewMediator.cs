/*
 * Fills the building-requirements view once, at creation, using the alliance, research and
 * territory proxies and the thresholds in GameConfigGDS. The creation data must be a boxed int
 * building type. Types 1 and 3 each get their own set of conditions, and any other value leaves
 * the view cleared with an empty title. No notifications are listed, so the values stay as they
 * were when the view opened.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GKClient;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using SELSAVIO;
using UnityEngine;

public class AllianceTerritoryTutorialViewMediator : GKContentMediator {
    public const string NAME = "AllianceTerritoryTutorialViewMediator";
    int m_buildingType;
    public AllianceTerritoryTutorialViewMediator(object viewComponent) : base(NAME, viewComponent) {
    }
    public override void OnRegister() {
        base.OnRegister();

    }
    public override void OnRemove() {
        base.OnRemove();

    }
    protected override void OnCreate(object data) { 
        base.OnCreate(data);
        // The cast throws InvalidCastException if data is not a boxed int.
        m_buildingType = (int)data;
        // The title starts empty; types 1 and 3 overwrite it.
        SetTitle(string.Empty);
        UpdateDesc();
    }
    void UpdateDesc() {
        view.Clear();
        // Type 1 compares total tech level, alliance power and member count with the configured
        // requirements. Each row gets its tick when the current value is at least the required
        // one, so 12 members against 20 reads 12/20 with no tick.
        if (m_buildingType == 1) {
            int tech_lv = AllianceResearchProxy.Instance.getTotalLevels();
            int tech_need = GameConfigGDS.req_alliance_tech_level;
            string tech_text = I18n.T("common.alliancetechlevel");
            // The localized level prefix goes before both numbers, so level 8 of 10 reads as
            // prefix 8 / prefix 10.
            string tech_value_text = I18n.T("common.lv") + tech_lv + "/" + I18n.T("common.lv") + tech_need;
            long alliance_power = AllianceProxy.Instance.alliance.Power;
            long need_alliance_power = GameConfigGDS.req_alliance_power;
            string power_text = I18n.T("common.alliancepower");
            string power_value_text = alliance_power.FormatWithComma() + "/" + need_alliance_power.FormatWithComma();
            int member_count = AllianceProxy.Instance.alliance.MemberCount;
            int need_member_count = GameConfigGDS.req_alliance_member_count;
            string member_text = I18n.T("common.alliancemembercount");
            string member_value_text = member_count.FormatWithComma() + "/" + need_member_count.FormatWithComma();

            view.SetAllianceTechLevel(tech_text, tech_value_text, tech_lv >= tech_need, 0);
            view.SetAlliancePower(power_text, power_value_text, alliance_power >= need_alliance_power);
            view.SetAllianceMemberCount(member_text, member_value_text, member_count >= need_member_count);
            view.SetTitle(GKClient.AllianceBuildingVO.GetBuildingNameByTypeId(1));
            view.SetDesc(I18n.T("common.openalliancecity.tip", new Dictionary<string, object>() { { "typename", GKClient.AllianceBuildingVO.GetBuildingNameByTypeId(1) } }));
        } else if (m_buildingType == 3) {
            view.SetTitle(GKClient.AllianceBuildingVO.GetBuildingNameByTypeId(3));
            view.SetDesc(I18n.T("common.openalliancecity.tip", new Dictionary<string, object>() { { "typename", GKClient.AllianceBuildingVO.GetBuildingNameByTypeId(3) } }));

            // The row's label is the name of building type 1, and its tick comes from
            // HasBeenBuildCity(3).
            view.SetAllianceCity(GKClient.AllianceBuildingVO.GetBuildingNameByTypeId(1), I18n.T("common.alliancecity.finished"), AllianceTerritoryProxy.Instance.territory.HasBeenBuildCity(3));
            // Gift level 3 against a limit of 5 reads Lv.3/Lv.5, and the row is met once
            // gift_level reaches the limit.
            string text = string.Format("Lv.{0}/Lv.{1}", AllianceProxy.Instance.alliance.gift_level, AllianceTerritoryProxy.Instance.alliance_tower_limit_level);
            view.SetAllianceGift(I18n.T("dialogs.alliancegift.title"), text, AllianceProxy.Instance.alliance.gift_level >= AllianceTerritoryProxy.Instance.alliance_tower_limit_level);
            int level = AllianceResearchProxy.Instance.getTotalLevels();
            int need = GameConfigGDS.req_alliance_tower_tech_level;
            string techTitle = I18n.T("common.alliancetechlevel");
            string techLevelText = I18n.T("common.lv") + level + "/" + I18n.T("common.lv") + need;
            view.SetAllianceTechLevel(techTitle, techLevelText, level >= need, 1);
        }
    }
    public override IDictionary<string, Action<INotification>> ListNotificationInterests() {
        return new Dictionary<string, Action<INotification>>();
    }
    public AllianceTerritoryTutorialView view {
        get { return ViewComponent as AllianceTerritoryTutorialView; }
    }
}
