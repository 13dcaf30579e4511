/*
 * Turns one battle report, delivered as a JSON string, into the strings, icons, textures, totals
 * and per-player troop lists that a mail view shows. ParseContent or ParseFail fills the private
 * details object first, and almost every other member reads it, so they only work after one of the
 * two has run. A report type is worked out from whether the current player is in the attacker
 * list, the success flag, the winner and the attacker's losses. The title, subtitles, icon, header
 * background and loot flag each switch on that type and on the target's map kind. Per-player troop
 * breakdowns join several parallel lists by index.
 */
namespace GKClient
{
    using SELSAVIO.I18N;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Overrides title, summary, msgIco, headbg, SummaryTitle, ParseContent and ParseFail from
    /// MessageContentVO. Every other public member is added here and reads the parsed report in
    /// details.
    /// </summary>
    public class ReportContent : MessageContentVO
    {
        public List<ReportResourceVO> resources;
        /// <summary>
        /// Parsed report, assigned only by ParseContent or ParseFail. Nearly every member
        /// dereferences it, so reading one of them before either parse hook has run throws a
        /// NullReferenceException.
        /// </summary>
        private PvpReportJson details;
        /// <summary>
        /// Cache shared by headbg and singleheadbg. Both overwrite it whenever a case matches, so a
        /// call that matches no case returns what the previous call or the setter left, starting
        /// from the empty string.
        /// </summary>
        private string _headbg = string.Empty;

        public ReportContent()
        {
        }

        /// <summary>
        /// Subtitle for the current player's side with haveCoord false. It therefore equals summary
        /// except on non-city, non-campsite attack and defence reports, where the coord argument is
        /// left empty.
        /// </summary>
        public string subTitle
        {
            get
            {
                return this.getSubTitle(false, this.GetPvPReportType());
            }
        }

        /// <summary>
        /// Subtitle for a side chosen by the caller rather than looked up from the current player.
        /// Because GetSinglePVPReportType never returns CAMPSITE_DISAPPEAR, the disappeared-camp
        /// text can't come from here.
        /// </summary>
        public string singleSubTitle(bool isAttacker)
        {
            return this.getSubTitle(false, this.GetSinglePVPReportType(isAttacker));
        }

        /// <summary>
        /// Builds a localized subtitle from the report type and the target kind. Campsite targets,
        /// plain or alliance, take their own branch. Elsewhere the opposing player fills the player
        /// argument: a defence report names the attacker and an attack report names the defender,
        /// each bracketed with their alliance tag. City targets use the city keys; other targets
        /// use the res keys with an optional coord argument.
        /// </summary>
        private string getSubTitle(bool haveCoord, PvPReportTypeConstants type)
        {
            string text = string.Empty;
            Dictionary<string, object> args = new Dictionary<string, object>();
            // target_objtype is stored as an int and cast here; a value with no matching enum
            // member fails every comparison below and falls to the non-campsite switch.
            MapTypeConstants target_objtype = (MapTypeConstants) this.details.target_objtype;
            if ((target_objtype == MapTypeConstants.CAMPSITE) || (target_objtype == MapTypeConstants.ALLIANCE_CAMPSITE))
            {
                switch (type)
                {
                    case PvPReportTypeConstants.ATTACK_SUCCEED:
                        // Campsite win and loss texts take the camp level d_level as their only
                        // argument; a disappeared camp uses a fixed text with no arguments.
                        args["level"] = this.details.d_level;
                        return I18n.T("dialogs.barbariancamp.battlesucceed", args);

                    case PvPReportTypeConstants.ATTACK_FAILED:
                    case PvPReportTypeConstants.ATTACK_FAILED_COMPLETELY:
                        args["level"] = this.details.d_level;
                        return I18n.T("dialogs.barbariancamp.battlefailed", args);

                    case PvPReportTypeConstants.CAMPSITE_DISAPPEAR:
                        return I18n.T("dialogs.message.monster.invalidattack", null);
                }
                // Outcomes with no campsite text, such as DEFENSE_SUCCEED or PROTECTION_FAILED,
                // return the empty string.
                return text;
            }
            switch (type)
            {
                case PvPReportTypeConstants.DEFENSE_SUCCEED:
                case PvPReportTypeConstants.DEFENSE_FAILED:
                    // Only index 0 of the attacker name list is used, so a report with several
                    // attackers names just the first; an empty list throws
                    // ArgumentOutOfRangeException.
                    args["player"] = Utils.AddBrackets(this.details.a_alliance_tag, this.details.a_player_name[0]);
                    if (target_objtype == MapTypeConstants.CITY)
                    {
                        return I18n.T("dialogs.pvpreport.defensecity", args);
                    }
                    // With haveCoord true and a target at x 120, y 45 the argument is "x:120
                    // y:45"; with haveCoord false the same translation key is filled with an empty
                    // coord.
                    args["coord"] = haveCoord ? $"x:{this.details.x} y:{this.details.y}" : string.Empty;
                    return I18n.T("dialogs.pvpreport.defenseres", args);

                case PvPReportTypeConstants.ATTACK_SUCCEED:
                case PvPReportTypeConstants.ATTACK_FAILED:
                case PvPReportTypeConstants.ATTACK_FAILED_COMPLETELY:
                    // The attack case names the defender, using the first defender name and the
                    // defender alliance tag.
                    args["player"] = Utils.AddBrackets(this.details.d_alliance_tag, this.details.d_player_name[0]);
                    if (target_objtype == MapTypeConstants.CITY)
                    {
                        return I18n.T("dialogs.pvpreport.attackcity", args);
                    }
                    args["coord"] = haveCoord ? $"x:{this.details.x} y:{this.details.y}" : string.Empty;
                    return I18n.T("dialogs.pvpreport.attackres", args);

                // PROTECTION_FAILED is only produced on the attacker side. It reuses the
                // attack-on-city key with the defender's name, without testing the target kind.
                case PvPReportTypeConstants.PROTECTION_FAILED:
                    args["player"] = Utils.AddBrackets(this.details.d_alliance_tag, this.details.d_player_name[0]);
                    return I18n.T("dialogs.pvpreport.attackcity", args);

                // CAMPSITE_DISAPPEAR on a non-campsite target lands here and gives an empty
                // subtitle.
                default:
                    return text;
            }
        }

        /// <summary>
        /// Headline for the report. Campsite targets always get the camp title, whatever the
        /// outcome. For other targets, a city target picks the siege or defence key for each
        /// outcome, and any other target picks a battle key. A failed defence away from a city
        /// therefore shares the battle-failed key with a failed attack, and a successful defence
        /// shares battle-succeed.
        /// </summary>
        public override string title
        {
            get
            {
                string text = string.Empty;
                MapTypeConstants target_objtype = (MapTypeConstants) this.details.target_objtype;
                if ((target_objtype == MapTypeConstants.CAMPSITE) || (target_objtype == MapTypeConstants.ALLIANCE_CAMPSITE))
                {
                    return I18n.T("dialogs.message.barbariancamp.title", null);
                }
                // CAMPSITE_DISAPPEAR has no case here, so on a non-campsite target it yields the
                // empty string set above.
                switch (this.GetPvPReportType())
                {
                    case PvPReportTypeConstants.ATTACK_FAILED:
                        if (target_objtype == MapTypeConstants.CITY)
                        {
                            text = I18n.T("dialogs.pvpreport.siegefailed", null);
                        }
                        else
                        {
                            text = I18n.T("dialogs.pvpreport.battlefailed", null);
                        }
                        break;

                    case PvPReportTypeConstants.ATTACK_FAILED_COMPLETELY:
                        if (target_objtype == MapTypeConstants.CITY)
                        {
                            text = I18n.T("dialogs.pvpreport.siegefailedcompletely", null);
                        }
                        else
                        {
                            text = I18n.T("dialogs.pvpreport.battlefailedcompletely", null);
                        }
                        break;

                    case PvPReportTypeConstants.ATTACK_SUCCEED:
                        if (target_objtype == MapTypeConstants.CITY)
                        {
                            text = I18n.T("dialogs.pvpreport.siegesucceed", null);
                        }
                        else
                        {
                            text = I18n.T("dialogs.pvpreport.battlesucceed", null);
                        }
                        break;

                    case PvPReportTypeConstants.DEFENSE_FAILED:
                        if (target_objtype == MapTypeConstants.CITY)
                        {
                            text = I18n.T("dialogs.pvpreport.defensefailed", null);
                        }
                        else
                        {
                            text = I18n.T("dialogs.pvpreport.battlefailed", null);
                        }
                        break;

                    case PvPReportTypeConstants.DEFENSE_SUCCEED:
                        if (target_objtype == MapTypeConstants.CITY)
                        {
                            text = I18n.T("dialogs.pvpreport.defensesucceed", null);
                        }
                        else
                        {
                            text = I18n.T("dialogs.pvpreport.battlesucceed", null);
                        }
                        break;

                    // Protection failure always uses the siege-failed key, with no city test.
                    case PvPReportTypeConstants.PROTECTION_FAILED:
                        text = I18n.T("dialogs.pvpreport.siegefailed", null);
                        break;
                }
                return text;
            }
            // The setter only forwards to the base class; the getter never reads that stored value
            // and always recomputes from details.
            set
            {
                base.title = value;
            }
        }

        /// <summary>
        /// Summary is the subtitle with coordinates included, built from the same report type as
        /// subTitle.
        /// </summary>
        public override string summary
        {
            get
            {
                return this.getSubTitle(true, this.GetPvPReportType());
            }
        }

        /// <summary>
        /// True when the attacker has no survivors and lost fewer troops than the configured
        /// minimum; GetPvPReportType then reports ATTACK_FAILED_COMPLETELY instead of
        /// ATTACK_FAILED. Example: 8 sent and 0 survived gives 8 lost, which is true with a minimum
        /// of 10; 12 sent and all lost gives 12, which is false.
        /// </summary>
        private bool hideFullPvPReport2Attacker
        {
            get
            {
                return ((this.survivedATroops <= 0) && (this.lostATroops < GameConfigGDS.attackerLostTroopsMin));
            }
        }

        /// <summary>
        /// Enum view of target_objtype, used by msgIco; other members cast the field inline
        /// instead.
        /// </summary>
        public MapTypeConstants TargetType
        {
            get
            {
                return (MapTypeConstants) this.details.target_objtype;
            }
        }

        /// <summary>
        /// Classifies the report for a given side without looking at the current player. For the
        /// attacker, succ of 0 gives PROTECTION_FAILED before anything else, winner 0 means the
        /// attack succeeded, and a loss splits on hideFullPvPReport2Attacker. For the defender only
        /// winner decides: 1 is a successful defence and any other value a failed one. So a winner
        /// value other than 0 or 1 counts as a loss for both sides.
        /// </summary>
        public PvPReportTypeConstants GetSinglePVPReportType(bool isAttacker)
        {
            PvPReportTypeConstants reportType = PvPReportTypeConstants.ATTACK_FAILED;
            if (isAttacker)
            {
                if (this.details.succ == 0)
                {
                    reportType = PvPReportTypeConstants.PROTECTION_FAILED;
                }
                else if (this.details.winner == 0)
                {
                    reportType = PvPReportTypeConstants.ATTACK_SUCCEED;
                }
                else if (this.hideFullPvPReport2Attacker)
                {
                    reportType = PvPReportTypeConstants.ATTACK_FAILED_COMPLETELY;
                }
                else
                {
                    reportType = PvPReportTypeConstants.ATTACK_FAILED;
                }
            }
            else if (this.details.winner == 1)
            {
                reportType = PvPReportTypeConstants.DEFENSE_SUCCEED;
            }
            else
            {
                reportType = PvPReportTypeConstants.DEFENSE_FAILED;
            }
            return reportType;
        }

        /// <summary>
        /// Same decision as GetSinglePVPReportType, except that the side comes from whether the
        /// current player's id is in the attacker list. A done_time of -1 (hasCampsiteDisappear)
        /// overrides everything. A player in neither list falls to the defender branch and gets
        /// DEFENSE_SUCCEED or DEFENSE_FAILED.
        /// </summary>
        public PvPReportTypeConstants GetPvPReportType()
        {
            if (this.hasCampsiteDisappear)
            {
                return PvPReportTypeConstants.CAMPSITE_DISAPPEAR;
            }
            PvPReportTypeConstants reportType = PvPReportTypeConstants.ATTACK_FAILED;
            // Membership is tested against the whole attacker list, so being any one of several
            // attackers puts the player on the attacker side.
            if (this.details.a_player_id.Contains(PlayerProxy.Instance.playerId))
            {
                if (this.details.succ == 0)
                {
                    reportType = PvPReportTypeConstants.PROTECTION_FAILED;
                }
                else if (this.details.winner == 0)
                {
                    reportType = PvPReportTypeConstants.ATTACK_SUCCEED;
                }
                else if (this.hideFullPvPReport2Attacker)
                {
                    reportType = PvPReportTypeConstants.ATTACK_FAILED_COMPLETELY;
                }
                else
                {
                    reportType = PvPReportTypeConstants.ATTACK_FAILED;
                }
            }
            else if (this.details.winner == 1)
            {
                reportType = PvPReportTypeConstants.DEFENSE_SUCCEED;
            }
            else
            {
                reportType = PvPReportTypeConstants.DEFENSE_FAILED;
            }
            return reportType;
        }

        /// <summary>
        /// True when the current player's id is anywhere in the attacker list. This can be true
        /// together with isDefender if the id is in both lists.
        /// </summary>
        public bool isAttacker
        {
            get
            {
                return this.details.a_player_id.Contains(PlayerProxy.Instance.playerId);
            }
        }

        public long attackerAllianceId
        {
            get
            {
                return this.details.a_alliance_id;
            }
        }

        public bool isDefender
        {
            get
            {
                return this.details.d_player_id.Contains(PlayerProxy.Instance.playerId);
            }
        }

        /// <summary>
        /// Returns 0 for attacker, 1 for defender and -1 for neither. The attacker list is checked
        /// first, so an id present in both lists yields 0.
        /// </summary>
        public int GetRoleByPlayerId()
        {
            if (this.details.a_player_id.Contains(PlayerProxy.Instance.playerId))
            {
                return 0;
            }
            if (this.details.d_player_id.Contains(PlayerProxy.Instance.playerId))
            {
                return 1;
            }
            return -1;
        }

        /// <summary>
        /// Icon name for the mail list. Both campsite kinds are tested first, so their icon doesn't
        /// depend on the outcome. Otherwise only the two defence types get the defend icon; every
        /// other type, including CAMPSITE_DISAPPEAR on another target, gets the attack icon.
        /// </summary>
        public override string msgIco
        {
            get
            {
                if (this.TargetType == MapTypeConstants.CAMPSITE)
                {
                    return "ico_mail_campsite";
                }
                if (this.TargetType == MapTypeConstants.ALLIANCE_CAMPSITE)
                {
                    return "ico_mail_alliance_campsite";
                }
                string icon = string.Empty;
                switch (this.GetPvPReportType())
                {
                    case PvPReportTypeConstants.ATTACK_SUCCEED:
                    case PvPReportTypeConstants.ATTACK_FAILED:
                    case PvPReportTypeConstants.ATTACK_FAILED_COMPLETELY:
                        icon = "ico_mail_attack";
                        break;

                    case PvPReportTypeConstants.DEFENSE_SUCCEED:
                    case PvPReportTypeConstants.DEFENSE_FAILED:
                        icon = "ico_mail_defend";
                        break;

                    case PvPReportTypeConstants.PROTECTION_FAILED:
                        icon = "ico_mail_attack";
                        break;

                    default:
                        icon = "ico_mail_attack";
                        break;
                }
                return icon;
            }
        }

        public string attackerico
        {
            get
            {
                // Avatar path for the first attacker only; defenderico does the same with the
                // first defender. An empty avatar list throws on the index.
                return PlayerProxy.Instance.getIcoPath(this.details.a_player_avatar[0]);
            }
        }

        public string defenderico
        {
            get
            {
                return PlayerProxy.Instance.getIcoPath(this.details.d_player_avatar[0]);
            }
        }

        public string attackername
        {
            get
            {
                // First attacker name with the attacker alliance tag added by Utils.AddBrackets;
                // the noAllianceTag variants below return the bare first name.
                return Utils.AddBrackets(this.details.a_alliance_tag, this.details.a_player_name[0]);
            }
        }

        public string attackernamenoAllianceTag
        {
            get
            {
                return this.details.a_player_name[0];
            }
        }

        public string defendernamenoAllianceTag
        {
            get
            {
                return this.details.d_player_name[0];
            }
        }

        public string defendername
        {
            get
            {
                return Utils.AddBrackets(this.details.d_alliance_tag, this.details.d_player_name[0]);
            }
        }

        public string aAllianceBadge
        {
            get
            {
                return this.details.a_alliance_badge;
            }
        }

        public string dAllianceBadge
        {
            get
            {
                return this.details.d_alliance_badge;
            }
        }

        /// <summary>
        /// Header background key, chosen like title from the outcome and the target kind. For
        /// campsites, success and failure or disappearance each have a key, and any other type
        /// keeps the cached value. Elsewhere city targets get a key for each outcome, while
        /// non-city targets share one key for any win and one for any loss. PROTECTION_FAILED has a
        /// single key whatever the target. The result is written into _headbg before it is
        /// returned.
        /// </summary>
        public override string headbg
        {
            get
            {
                PvPReportTypeConstants pvPReportType = this.GetPvPReportType();
                MapTypeConstants target_objtype = (MapTypeConstants) this.details.target_objtype;
                if ((target_objtype == MapTypeConstants.CAMPSITE) || (target_objtype == MapTypeConstants.ALLIANCE_CAMPSITE))
                {
                    switch (pvPReportType)
                    {
                        case PvPReportTypeConstants.ATTACK_SUCCEED:
                            this._headbg = "msg_15";
                            break;

                        case PvPReportTypeConstants.ATTACK_FAILED:
                        case PvPReportTypeConstants.ATTACK_FAILED_COMPLETELY:
                        case PvPReportTypeConstants.CAMPSITE_DISAPPEAR:
                            this._headbg = "msg_14";
                            break;
                    }
                    // For a campsite whose type has no case above, the value already cached in
                    // _headbg is returned unchanged.
                    return this._headbg;
                }
                switch (pvPReportType)
                {
                    case PvPReportTypeConstants.ATTACK_FAILED:
                        this._headbg = (target_objtype == MapTypeConstants.CITY) ? "msg_8" : "msg_12";
                        break;

                    case PvPReportTypeConstants.ATTACK_FAILED_COMPLETELY:
                        this._headbg = (target_objtype == MapTypeConstants.CITY) ? "msg_8" : "msg_12";
                        break;

                    case PvPReportTypeConstants.ATTACK_SUCCEED:
                        this._headbg = (target_objtype == MapTypeConstants.CITY) ? "msg_5" : "msg_11";
                        break;

                    case PvPReportTypeConstants.DEFENSE_FAILED:
                        this._headbg = (target_objtype == MapTypeConstants.CITY) ? "msg_10" : "msg_12";
                        break;

                    case PvPReportTypeConstants.DEFENSE_SUCCEED:
                        this._headbg = (target_objtype == MapTypeConstants.CITY) ? "msg_9" : "msg_11";
                        break;

                    case PvPReportTypeConstants.PROTECTION_FAILED:
                        this._headbg = "msg_8";
                        break;
                }
                return this._headbg;
            }
            // A value set here lasts only until the next call to the getter or to singleheadbg,
            // which overwrite it whenever a case matches.
            set
            {
                this._headbg = value;
            }
        }

        /// <summary>
        /// Header background for a side chosen by the caller, using the same non-campsite mapping
        /// as headbg. There is no campsite branch, so a campsite target is keyed by its outcome and
        /// the city test, like any other non-city target.
        /// </summary>
        public string singleheadbg(bool isAttacker)
        {
            PvPReportTypeConstants singlePVPReportType = this.GetSinglePVPReportType(isAttacker);
            MapTypeConstants target_objtype = (MapTypeConstants) this.details.target_objtype;
            switch (singlePVPReportType)
            {
                case PvPReportTypeConstants.ATTACK_FAILED:
                    this._headbg = (target_objtype == MapTypeConstants.CITY) ? "msg_8" : "msg_12";
                    break;

                case PvPReportTypeConstants.ATTACK_FAILED_COMPLETELY:
                    this._headbg = (target_objtype == MapTypeConstants.CITY) ? "msg_8" : "msg_12";
                    break;

                case PvPReportTypeConstants.ATTACK_SUCCEED:
                    this._headbg = (target_objtype == MapTypeConstants.CITY) ? "msg_5" : "msg_11";
                    break;

                case PvPReportTypeConstants.DEFENSE_FAILED:
                    this._headbg = (target_objtype == MapTypeConstants.CITY) ? "msg_10" : "msg_12";
                    break;

                case PvPReportTypeConstants.DEFENSE_SUCCEED:
                    this._headbg = (target_objtype == MapTypeConstants.CITY) ? "msg_9" : "msg_11";
                    break;

                case PvPReportTypeConstants.PROTECTION_FAILED:
                    this._headbg = "msg_8";
                    break;
            }
            return this._headbg;
        }

        public override string SummaryTitle
        {
            get
            {
                // Same text as title, recomputed on each read.
                return this.title;
            }
        }

        public ReportResourceVO wood
        {
            get
            {
                // Each loot entry reads only the first element of its looted list and falls back
                // to 0 when the list is null or empty; later elements are not added. food, stone
                // and ore follow the same rule.
                return new ReportResourceVO(I18n.T("common.wood.name", null), 
                                            this.details.wood_looted != null &&
                                            this.details.wood_looted.Count > 0 ? 
                                            this.details.wood_looted[0] : 0);
            }
        }

        public ReportResourceVO food
        {
            get
            {
                return new ReportResourceVO(I18n.T("common.food.name", null), 
                                            this.details.food_looted != null &&
                                            this.details.food_looted.Count > 0 ? 
                                            this.details.food_looted[0] : 0);
            }
        }

        public ReportResourceVO stone
        {
            get
            {
                return new ReportResourceVO(I18n.T("common.stone.name", null), 
                                            this.details.stone_looted != null &&
                                            this.details.stone_looted.Count > 0 ? 
                                            this.details.stone_looted[0] : 0);
            }
        }

        public ReportResourceVO ore
        {
            get
            {
                return new ReportResourceVO(I18n.T("common.ore.name", null), 
                                            this.details.ore_looted != null &&
                                            this.details.ore_looted.Count > 0 ? 
                                            this.details.ore_looted[0] : 0);
            }
        }

        public string defensePlayerName
        {
            get
            {
                // Same value as defendernamenoAllianceTag: the first defender name without the
                // tag.
                return this.details.d_player_name[0];
            }
        }

        public int x
        {
            get
            {
                return this.details.x;
            }
        }

        public int y
        {
            get
            {
                return this.details.y;
            }
        }

        public int dCityX
        {
            get
            {
                // For a throne target the map's middle point is returned instead of the stored
                // defender city coordinates; dCityY does the same for y.
                if (this.IsThrone)
                {
                    return MapVO.MIDDLE.x;
                }
                return this.details.d_city_x;
            }
        }

        public int dCityY
        {
            get
            {
                if (this.IsThrone)
                {
                    return MapVO.MIDDLE.y;
                }
                return this.details.d_city_y;
            }
        }

        public int aCityX
        {
            get
            {
                return this.details.a_city_x;
            }
        }

        public int aCityY
        {
            get
            {
                return this.details.a_city_y;
            }
        }

        public int aLostPower
        {
            get
            {
                return this.details.a_power_delta;
            }
        }

        public int dLostPower
        {
            get
            {
                return this.details.d_power_delta;
            }
        }

        /// <summary>
        /// Sums the attacker's troop counts before the battle. The PvpReportJson setters strip the
        /// "0" key, so it never enters the totals. The map must be non-null, or the loop throws.
        /// </summary>
        public int totalATroops
        {
            get
            {
                int total = 0;
                foreach (KeyValuePair<string, int> pair in this.details.a_troops_before)
                {
                    total += pair.Value;
                }
                return total;
            }
        }

        public int totalDTroops
        {
            get
            {
                int total = 0;
                foreach (KeyValuePair<string, int> pair in this.details.d_troops_before)
                {
                    total += pair.Value;
                }
                return total;
            }
        }

        /// <summary>
        /// Sums the attacker's wounded; killedATroops subtracts this from the loss.
        /// </summary>
        public int woundedATroops
        {
            get
            {
                int total = 0;
                foreach (KeyValuePair<string, int> pair in this.details.a_troops_wounded)
                {
                    total += pair.Value;
                }
                return total;
            }
        }

        public int woundedDTroops
        {
            get
            {
                int total = 0;
                foreach (KeyValuePair<string, int> pair in this.details.d_troops_wounded)
                {
                    total += pair.Value;
                }
                return total;
            }
        }

        /// <summary>
        /// Attacker survivors; this total feeds hideFullPvPReport2Attacker and so the report type.
        /// </summary>
        public int survivedATroops
        {
            get
            {
                int total = 0;
                foreach (KeyValuePair<string, int> pair in this.details.a_troops_after)
                {
                    total += pair.Value;
                }
                return total;
            }
        }

        public int survivedDTroops
        {
            get
            {
                int total = 0;
                foreach (KeyValuePair<string, int> pair in this.details.d_troops_after)
                {
                    total += pair.Value;
                }
                return total;
            }
        }

        /// <summary>
        /// Killed is derived, not stored: total minus survived minus wounded. Example: 100 before,
        /// 60 after and 15 wounded gives 40 lost and 25 killed. The result is only meaningful when
        /// the three maps cover the same troops, and it is not clamped at zero.
        /// </summary>
        public int killedATroops
        {
            get
            {
                return ((this.totalATroops - this.survivedATroops) - this.woundedATroops);
            }
        }

        /// <summary>
        /// Defender killed count, worked out the same way from the three defender maps.
        /// </summary>
        public int killedDTroops
        {
            get
            {
                return ((this.totalDTroops - this.survivedDTroops) - this.woundedDTroops);
            }
        }

        /// <summary>
        /// Lost includes the wounded: 100 before and 60 after gives 40 whatever the wounded count.
        /// </summary>
        public int lostATroops
        {
            get
            {
                return (this.totalATroops - this.survivedATroops);
            }
        }

        public int lostDTroops
        {
            get
            {
                return (this.totalDTroops - this.survivedDTroops);
            }
        }

        public int lostATraps
        {
            get
            {
                return 0;
            }
        }

        public int lostDTraps
        {
            get
            {
                // Trap loss comes from PvpReportJson.d_trap_lost, the difference between summed
                // trap counts before and after.
                return this.details.d_trap_lost;
            }
        }

        public int aDragonType
        {
            get
            {
                return this.details.a_dragon_type;
            }
        }

        public int aDragonLevel
        {
            get
            {
                return this.details.a_dragon_level;
            }
        }

        public int dDragonType
        {
            get
            {
                return this.details.d_dragon_type;
            }
        }

        public int dDragonLevel
        {
            get
            {
                return this.details.d_dragon_level;
            }
        }

        /// <summary>
        /// Returns a buff icon texture when boost has an entry for property, else null. The key is
        /// the property's integer value times ten as a string, so a property with value 3 is looked
        /// up as "30". Only troop attack and troop defense map to a buff subtype; any other
        /// property leaves the subtype at 0 and nothing is loaded. The texture is loaded
        /// synchronously through Resources.Load.
        /// </summary>
        private Texture2D GetBuffFromBoost(PropertyConstants property, Dictionary<string, int> boost)
        {
            Texture2D buffIcon = null;
            if (boost == null)
            {
                return buffIcon;
            }
            string key = ((int) property * 10).ToString();
            if (boost.ContainsKey(key))
            {
                int buffSubType = 0;
                if (property == PropertyConstants.TROOP_ATTACK)
                {
                    buffSubType = (int) BuffSubTypeConstants.ATTACK;
                }
                else if (property == PropertyConstants.TROOP_DEFENSE)
                {
                    buffSubType = (int) BuffSubTypeConstants.DEFENSE;
                }
                if (buffSubType != 0)
                {
                    buffIcon = Resources.Load<Texture2D>("Textures/buff/" + BuffProxy.Instance.getBuffKey(BuffProxy.Instance.getMixType(buffSubType)));
                }
            }
            return buffIcon;
        }

        /// <summary>
        /// Starts an icon load for each talent with a positive value and stores each result in
        /// icoDic under the talent's key string. Loads finish through callbacks, so icoDic may
        /// still be filling after this method returns. A null talents map does nothing, and a key
        /// that is not an integer makes Convert.ToInt32 throw.
        /// </summary>
        private void GetDragonTalents(Dictionary<string, int> talents, Dictionary<string, Texture2D> icoDic)
        {
            if (talents != null)
            {
                foreach (KeyValuePair<string, int> pair in talents)
                {
                    if (pair.Value > 0)
                    {
                        string talentConfigKey = pair.Key;
                        int talent = Convert.ToInt32(talentConfigKey);
                        // talentConfigKey is declared inside the loop body, so each callback
                        // captures its own key rather than the last one.
                        GetDragonTalent(talent, delegate (Texture2D obj) {
                                                icoDic[talentConfigKey] = obj;
                                               });
                    }
                }
            }
        }

        /// <summary>
        /// Ignores talent ids of zero or less. Otherwise it asks ItemProxy to load the icon at the
        /// dragon talent path and passes the texture to callback when callback is non-null.
        /// </summary>
        private void GetDragonTalent(int talent, Action<Texture2D> callback)
        {
            if (talent > 0)
            {
                ItemProxy.Instance.loadItemIconTexture2D(DragonProxy.Instance.getDragonTalentIconPath(talent),
                                                         delegate (Texture2D obj) {
                                                            if (callback != null)
                                                            {
                                                                callback(obj);
                                                            }
                                                          }, null);
            }
        }

        public Texture2D troopAttackBoostA
        {
            get
            {
                // The four boost properties pass each side's boost map with the attack or defense
                // property; a null map, an absent key or a failed load gives null.
                return this.GetBuffFromBoost(PropertyConstants.TROOP_ATTACK, this.details.a_troop_boost);
            }
        }

        public Texture2D troopDefenseBoostA
        {
            get
            {
                return this.GetBuffFromBoost(PropertyConstants.TROOP_DEFENSE, this.details.a_troop_boost);
            }
        }

        public Texture2D troopAttackBoostD
        {
            get
            {
                return this.GetBuffFromBoost(PropertyConstants.TROOP_ATTACK, this.details.d_troop_boost);
            }
        }

        public Texture2D troopDefenseBoostD
        {
            get
            {
                return this.GetBuffFromBoost(PropertyConstants.TROOP_DEFENSE, this.details.d_troop_boost);
            }
        }

        /// <summary>
        /// Fills icoDic asynchronously with the attacker dragon's talent icons;
        /// dragonDefenseTalents does the same for the defender's talents.
        /// </summary>
        public void dragonAttackTalents(Dictionary<string, Texture2D> icoDic)
        {
            this.GetDragonTalents(this.details.a_dragon_talents, icoDic);
        }

        public void dragonDefenseTalents(Dictionary<string, Texture2D> icoDic)
        {
            this.GetDragonTalents(this.details.d_dragon_talents, icoDic);
        }

        public List<int> GetPlayerIds(bool isAttacker)
        {
            // Returns the stored list itself, so changes made by the caller alter this report;
            // GetPlayerAvatars behaves the same way.
            return (isAttacker ? this.details.a_player_id : this.details.d_player_id);
        }

        /// <summary>
        /// Builds a new list in which every name on a side is bracketed with that side's single
        /// alliance tag.
        /// </summary>
        public List<string> GetPlayerNames(bool isAttacker)
        {
            List<string> names = new List<string>();
            List<string> playerNames = isAttacker ? this.details.a_player_name : this.details.d_player_name;
            foreach (string name in playerNames)
            {
                if (isAttacker)
                {
                    names.Add(Utils.AddBrackets(this.details.a_alliance_tag, name));
                }
                else
                {
                    names.Add(Utils.AddBrackets(this.details.d_alliance_tag, name));
                }
            }
            return names;
        }

        public List<int> GetPlayerAvatars(bool isAttacker)
        {
            return (isAttacker ? this.details.a_player_avatar : this.details.d_player_avatar);
        }

        /// <summary>
        /// Builds each player's troop breakdown for one side, keyed by player id. The rest, dead
        /// and optional wounded detail maps at the same index as the id are merged into one
        /// ReportTroop per troop type. On the defender side the first player's list also gets one
        /// entry per trap type. If an id repeats, the list from its later position replaces the
        /// earlier one.
        /// </summary>
        public Dictionary<int, List<ReportTroop>> GetReportTroops(bool isAttacker)
        {
            Dictionary<int, List<ReportTroop>> troopsByPlayer = new Dictionary<int, List<ReportTroop>>();
            List<Dictionary<string, int>> restDetails = isAttacker ? this.details.A_detail_troops_rest : this.details.D_detail_troops_rest;
            List<Dictionary<string, int>> deadDetails = isAttacker ? this.details.A_detail_troops_dead : this.details.D_detail_troops_dead;
            List<Dictionary<string, int>> woundedDetails = isAttacker ? this.details.A_detail_troops_wounded : this.details.D_detail_troops_wounded;
            List<int> playerIds = isAttacker ? this.details.a_player_id : this.details.d_player_id;
            for (int i = 0; i < playerIds.Count; i++)
            {
                // When the first two ids are equal, index 0 is skipped, leaving index 1 to supply
                // that player's list.
                if ((i == 0) && ((playerIds.Count > 1) && (playerIds[0] == playerIds[1])))
                {
                    continue;
                }
                // isFirstPlayer marks index 0, the slot that gets the defender's traps; if index 0 was
                // skipped above, no traps are added for this side.
                bool isFirstPlayer = i == 0;
                // rest, dead and wounded detail lists are indexed by the same position as the
                // player id list, so each must have at least playerIds.Count entries or this indexing
                // throws.
                Dictionary<string, int> restCounts = restDetails[i];
                Dictionary<string, int> deadCounts = deadDetails[i];
                List<ReportTroop> troops = new List<ReportTroop>();
                // Survivor counts. A type key of "0" is ignored, each other key gets one
                // ReportTroop, and before and after stay 0 for troop entries. Example: rest
                // {"5":30} and dead {"5":10} produce one entry with type 5, survied 30 and killed
                // 10.
                foreach (KeyValuePair<string, int> pair in restCounts)
                {
                    string key = pair.Key;
                    if (key != "0")
                    {
                        // The lookup by parsed type lets the dead and wounded maps update the
                        // entry made for the same type rather than add a second one.
                        ReportTroop item = troops.Find(delegate (ReportTroop t) {
                                          return t.type == Convert.ToInt32(key);
                                         });
                        if (item == null)
                        {
                            item = new ReportTroop();
                            item.type = Convert.ToInt32(key);
                            item.before = 0;
                            item.after = 0;
                            troops.Add(item);
                        }
                        item.survied = restCounts[key];
                    }
                }
                foreach (KeyValuePair<string, int> pair in deadCounts)
                {
                    string key = pair.Key;
                    if (key != "0")
                    {
                        ReportTroop item = troops.Find(delegate (ReportTroop t) {
                                          return t.type == Convert.ToInt32(key);
                                         });
                        if (item == null)
                        {
                            item = new ReportTroop();
                            item.type = Convert.ToInt32(key);
                            item.before = 0;
                            item.after = 0;
                            troops.Add(item);
                        }
                        item.killed = deadCounts[key];
                    }
                }
                // Wounded detail is optional. When its list is empty the entries keep their
                // default wounded value; when it has entries, it must reach index i.
                if (woundedDetails.Count > 0)
                {
                    Dictionary<string, int> woundedCounts = woundedDetails[i];
                    foreach (KeyValuePair<string, int> pair in woundedCounts)
                    {
                        string key = pair.Key;
                        if (key != "0")
                        {
                            ReportTroop item = troops.Find(delegate (ReportTroop t) {
                                              return t.type == Convert.ToInt32(key);
                                             });
                            if (item == null)
                            {
                                item = new ReportTroop();
                                item.type = Convert.ToInt32(key);
                                item.before = 0;
                                item.after = 0;
                                troops.Add(item);
                            }
                            item.wounded = woundedCounts[key];
                        }
                    }
                }
                // Trap rows are added only for the defender side at index 0. Each has wounded set
                // to -1, survied equal to the count after, and killed equal to before minus after;
                // a type missing from the after map counts as 0 left. Example: 50 before and 20
                // after gives killed 30 and survied 20.
                if (!isAttacker && isFirstPlayer)
                {
                    Dictionary<string, int> d_traps_before = this.details.d_traps_before;
                    Dictionary<string, int> d_traps_after = this.details.d_traps_after;
                    if ((d_traps_before != null) && (d_traps_after != null))
                    {
                        foreach (KeyValuePair<string, int> pair in d_traps_before)
                        {
                            string key = pair.Key;
                            if (key != "0")
                            {
                                ReportTroop item = new ReportTroop();
                                item.type = Convert.ToInt32(key);
                                item.before = pair.Value;
                                item.after = d_traps_after.ContainsKey(key) ? d_traps_after[key] : 0;
                                item.wounded = -1;
                                item.killed = item.before - item.after;
                                item.survied = item.after;
                                troops.Add(item);
                            }
                        }
                    }
                }
                // Checking ContainsKey before assigning lets a repeated id overwrite the earlier
                // list instead of throwing as Add would.
                if (!troopsByPlayer.ContainsKey(playerIds[i]))
                {
                    troopsByPlayer.Add(playerIds[i], troops);
                    continue;
                }
                troopsByPlayer[playerIds[i]] = troops;
            }
            return troopsByPlayer;
        }

        /// <summary>
        /// Lists the bonuses of the requested side: the attacker's map for true and the defender's
        /// for false. A null map gives an empty list.
        /// </summary>
        public List<ReportBonus> GetReportBonus(bool isAttacker)
        {
            List<ReportBonus> list = new List<ReportBonus>();
            Dictionary<string, float> aBonus = this.details.a_troop_bonus;
            Dictionary<string, float> dBonus = this.details.d_troop_bonus;
            if (isAttacker)
            {
                this.SetBonus(aBonus, dBonus, list);
            }
            else
            {
                this.SetBonus(dBonus, aBonus, list);
            }
            return list;
        }

        /// <summary>
        /// Turns each bonus entry into a ReportBonus named by Utils.getPropertyName of the parsed
        /// key, with displayArrow off. isValue is true when the key's last digit isn't zero: key
        /// "31" gives true and "30" false, so keys in the times-ten form that GetBuffFromBoost
        /// looks up give false. A key that isn't an integer throws.
        /// </summary>
        private void SetBonus(Dictionary<string, float> aBonus, Dictionary<string, float> dBonus, List<ReportBonus> list)
        {
            if (aBonus != null)
            {
                foreach (KeyValuePair<string, float> pair in aBonus)
                {
                    ReportBonus item = new ReportBonus();
                    int type = Convert.ToInt32(pair.Key);
                    item.BonusName = Utils.getPropertyName(type);
                    item.bonusValue = pair.Value;
                    item.displayArrow = false;
                    item.isValue = (type % 10) != 0;
                    list.Add(item);
                }
            }
        }

        /// <summary>
        /// Loot is shown only when the current player won an attack or lost a defence against
        /// a city.
        /// </summary>
        public bool HaveResource
        {
            // Only the two outcomes in the switch can set the flag; campsite and every other
            // non-city target stay false.
            get
            {
                bool haveResource = false;
                switch (this.GetPvPReportType())
                {
                    case PvPReportTypeConstants.DEFENSE_FAILED:
                    case PvPReportTypeConstants.ATTACK_SUCCEED:
                        if (this.details.target_objtype == (int) MapTypeConstants.CITY)
                        {
                            haveResource = true;
                        }
                        break;
                }
                return haveResource;
            }
        }

        public bool IsThrone
        {
            get
            {
                // Also used by dCityX and dCityY to swap in the map middle.
                MapTypeConstants target_objtype = (MapTypeConstants) this.details.target_objtype;
                return (target_objtype == MapTypeConstants.THRONE);
            }
        }

        public bool IsCampsite
        {
            get
            {
                // Checks only the plain campsite; an alliance campsite answers false here and is
                // tested by IsAllianceCampsite.
                MapTypeConstants target_objtype = (MapTypeConstants) this.details.target_objtype;
                return (target_objtype == MapTypeConstants.CAMPSITE);
            }
        }

        public bool IsAllianceCampsite
        {
            get
            {
                MapTypeConstants target_objtype = (MapTypeConstants) this.details.target_objtype;
                return (target_objtype == MapTypeConstants.ALLIANCE_CAMPSITE);
            }
        }

        /// <summary>
        /// Deserializes the report JSON into details. For throne and alliance building targets, the
        /// first defender entry is removed from the id, name and avatar lists and from the rest,
        /// dead and wounded detail lists, so these parallel lists stay aligned by index for
        /// GetReportTroops. Each of these lists except wounded must be non-null and non-empty here,
        /// or RemoveAt throws.
        /// </summary>
        protected override void ParseContent(string content)
        {
            this.details = JsonUtil.ToObject<PvpReportJson>(content);
            MapTypeConstants target_objtype = (MapTypeConstants) this.details.target_objtype;
            if ((target_objtype == MapTypeConstants.THRONE) || (target_objtype == MapTypeConstants.ALLIANCE_BUILDING))
            {
                this.details.d_player_id.RemoveAt(0);
                this.details.d_player_name.RemoveAt(0);
                this.details.d_player_avatar.RemoveAt(0);
                // The removal acts on the raw detail lists, which the D_detail_* properties
                // rebuild from on every read, so the typed views reflect it.
                this.details.d_detail_troops_rest.RemoveAt(0);
                this.details.d_detail_troops_dead.RemoveAt(0);
                if ((this.details.d_detail_troops_wounded != null) && (this.details.d_detail_troops_wounded.Count > 0))
                {
                    this.details.d_detail_troops_wounded.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Installs a default report so details isn't left null after a failed parse. Its numeric
        /// fields take their defaults, with dragon types at -1 and the rest at 0, and its lists and
        /// maps stay null.
        /// </summary>
        protected override void ParseFail()
        {
            this.details = new PvpReportJson();
        }

        public int attack_throne_title_type
        {
            get
            {
                // Title ids for each side, passed through unchanged from the JSON.
                return this.details.a_title_id;
            }
        }

        public int defence_throne_title_type
        {
            get
            {
                return this.details.d_title_id;
            }
        }

        public bool hasCampsiteDisappear
        {
            get
            {
                // GetPvPReportType checks this before anything else and returns CAMPSITE_DISAPPEAR
                // when done_time is -1.
                return (this.details.done_time == -1);
            }
        }

        /// <summary>
        /// Builds a new reward list with first-time items first, each flagged isFirst, then the
        /// regular looted items. looted_items_first may be null or empty, but looted_items is
        /// iterated directly and must be non-null.
        /// </summary>
        public List<RewardVO> getCampsiteRewards
        {
            get
            {
                List<RewardVO> list = new List<RewardVO>();
                if ((this.details.looted_items_first != null) && (this.details.looted_items_first.Count > 0))
                {
                    foreach (KeyValuePair<string, int> pair in this.details.looted_items_first)
                    {
                        this.addCampsiteRewards(pair.Key, pair.Value, list, true);
                    }
                }
                foreach (KeyValuePair<string, int> pair in this.details.looted_items)
                {
                    this.addCampsiteRewards(pair.Key, pair.Value, list, false);
                }
                return list;
            }
        }

        /// <summary>
        /// Resolves one loot key. An id found in the game-data items becomes a RewardVO carrying
        /// that item, with its name and description. Otherwise only ids 2 and 1 get a built-in icon
        /// and the alliance-funds or loyalty text. The key must parse as an int, or int.Parse
        /// throws.
        /// </summary>
        private void addCampsiteRewards(string key, int value, List<RewardVO> list, bool isFirst)
        {
            int itemId = int.Parse(key);
            ItemVO gdsItemVO = ItemProxy.Instance.getGdsItemVO(itemId);
            if (gdsItemVO != null)
            {
                list.Add(new RewardVO { item = gdsItemVO, itemCount = value, itemDesc = gdsItemVO.desc, itemName = gdsItemVO.name, isFirst = isFirst });
            }
            else
            {
                string icon = null;
                string name = null;
                if (itemId == 2)
                {
                    name = I18n.T("common.alliancefunds", null);
                    icon = "common_gold";
                }
                else if (itemId == 1)
                {
                    name = I18n.T("common.loyalty", null);
                    icon = "common_sliver";
                }
                // icon stays null for any other unknown id, so no reward entry is added for it.
                if (icon != null)
                {
                    list.Add(new RewardVO { item = null, item_ico = icon, itemCount = value, itemDesc = name, itemName = name, isFirst = isFirst });
                }
            }
        }

        public int campsite_level
        {
            get
            {
                // Camp level, the same d_level used as the argument of the campsite subtitles.
                return this.details.d_level;
            }
        }

        /// <summary>
        /// Deserialization target for the report JSON. The a_ fields are read for the attacker side
        /// and the d_ fields for the defender side. Player id, name, avatar and detail troop lists
        /// run in parallel, index for index. The map setters drop the "0" key on assignment, and
        /// the capitalised A_ and D_ detail properties turn the untyped detail lists into integer
        /// maps.
        /// </summary>
        private class PvpReportJson
        {
            private Dictionary<string, int> _a_troops_before;
            private Dictionary<string, int> _a_troops_after;
            private Dictionary<string, int> _a_troops_wounded;
            private Dictionary<string, int> _a_troop_boost;
            private Dictionary<string, float> _a_troop_bonus;
            private Dictionary<string, int> _d_troops_before;
            private Dictionary<string, int> _d_troops_after;
            private Dictionary<string, int> _d_troops_wounded;
            private Dictionary<string, int> _d_traps_before;
            private Dictionary<string, int> _d_traps_after;
            private Dictionary<string, int> _d_troop_boost;
            private Dictionary<string, float> _d_troop_bonus;
            /// <summary>
            /// Dragon type is -1 when the JSON omits it, while dragon levels default to 0.
            /// </summary>
            public int a_dragon_type = -1;
            public Dictionary<string, int> _a_dragon_talents;
            public int d_dragon_type = -1;
            public Dictionary<string, int> _d_dragon_talents;
            public int succ;
            public int winner;
            public int grade;
            public long target_objid;
            /// <summary>
            /// Stored as an int; ReportContent casts it to MapTypeConstants for every target check.
            /// </summary>
            public int target_objtype;
            public int x;
            public int y;
            public int done_time;
            /// <summary>
            /// Parallel per-player lists; ReportContent reads index 0 for names and avatars and
            /// walks the whole id list in GetReportTroops.
            /// </summary>
            public List<int> a_player_id;
            public List<string> a_player_name;
            public List<int> a_player_avatar;
            public long a_alliance_id;
            public string a_alliance_name;
            public string a_alliance_tag;
            public string a_alliance_badge;
            public int a_title_id;
            public int d_title_id;
            public int a_city_x;
            public int a_city_y;
            public int a_power_delta;
            /// <summary>
            /// Raw detail lists, one JSON object per attacker in id order, kept untyped and
            /// converted by the A_detail_* properties.
            /// </summary>
            public List<object> a_detail_troops_rest;
            public List<object> a_detail_troops_dead;
            public List<object> a_detail_troops_wounded;
            public int a_dragon_level;
            public int d_dragon_level;
            public List<int> d_player_id;
            public List<string> d_player_name;
            public List<int> d_player_avatar;
            public long d_alliance_id;
            public string d_alliance_name;
            public string d_alliance_tag;
            public string d_alliance_badge;
            /// <summary>
            /// Keys are item ids as strings and values are counts; addCampsiteRewards parses each
            /// key.
            /// </summary>
            public Dictionary<string, int> looted_items;
            public Dictionary<string, int> looted_items_first;
            public int d_level;
            public int d_city_x;
            public int d_city_y;
            public int d_power_delta;
            /// <summary>
            /// Raw defender detail lists in defender id order; ParseContent removes their first
            /// entry for throne and alliance building targets.
            /// </summary>
            public List<object> d_detail_troops_rest;
            public List<object> d_detail_troops_dead;
            public List<object> d_detail_troops_wounded;
            /// <summary>
            /// ReportContent reads only the first element of each of these looted lists.
            /// </summary>
            public List<int> food_looted;
            public List<int> wood_looted;
            public List<int> stone_looted;
            public List<int> ore_looted;
            public List<object> detail_food_looted;
            public List<object> detail_wood_looted;
            public List<object> detail_stone_looted;
            public List<object> detail_ore_looted;

            /// <summary>
            /// Every setter in this group removes a "0" key before storing, so the sums and merges
            /// that read these maps never see it. Setters without a null check throw on a null
            /// value, while the boost, bonus and talent setters accept null.
            /// </summary>
            public Dictionary<string, int> a_troops_before
            {
                get
                {
                    return this._a_troops_before;
                }
                set
                {
                    if (value.ContainsKey("0"))
                    {
                        value.Remove("0");
                    }
                    this._a_troops_before = value;
                }
            }

            public Dictionary<string, int> a_troops_after
            {
                get
                {
                    return this._a_troops_after;
                }
                set
                {
                    if (value.ContainsKey("0"))
                    {
                        value.Remove("0");
                    }
                    this._a_troops_after = value;
                }
            }

            public Dictionary<string, int> a_troops_wounded
            {
                get
                {
                    return this._a_troops_wounded;
                }
                set
                {
                    if (value.ContainsKey("0"))
                    {
                        value.Remove("0");
                    }
                    this._a_troops_wounded = value;
                }
            }

            public Dictionary<string, int> a_troop_boost
            {
                get
                {
                    return this._a_troop_boost;
                }
                set
                {
                    if ((value != null) && value.ContainsKey("0"))
                    {
                        value.Remove("0");
                    }
                    this._a_troop_boost = value;
                }
            }

            public Dictionary<string, float> a_troop_bonus
            {
                get
                {
                    return this._a_troop_bonus;
                }
                set
                {
                    if ((value != null) && value.ContainsKey("0"))
                    {
                        value.Remove("0");
                    }
                    this._a_troop_bonus = value;
                }
            }

            /// <summary>
            /// Builds a fresh typed list on every read. Each raw entry is cast to
            /// Dictionary&lt;string, object&gt; and each value converted with Convert.ToInt32, so a
            /// whole-number JSON value such as 12.0 becomes 12. An entry that isn't a JSON object
            /// makes the cast give null and the inner loop throw. A null or empty raw list yields
            /// an empty list.
            /// </summary>
            public List<Dictionary<string, int>> A_detail_troops_rest
            {
                get
                {
                    List<Dictionary<string, int>> list = new List<Dictionary<string, int>>();
                    if ((this.a_detail_troops_rest != null) && (this.a_detail_troops_rest.Count > 0))
                    {
                        foreach (object entry in this.a_detail_troops_rest)
                        {
                            Dictionary<string, object> rawCounts = entry as Dictionary<string, object>;
                            Dictionary<string, int> counts = new Dictionary<string, int>();
                            foreach (KeyValuePair<string, object> pair in rawCounts)
                            {
                                counts.Add(pair.Key, Convert.ToInt32(pair.Value));
                            }
                            list.Add(counts);
                        }
                    }
                    return list;
                }
            }

            /// <summary>
            /// Same conversion for attacker dead counts, read once per GetReportTroops call.
            /// </summary>
            public List<Dictionary<string, int>> A_detail_troops_dead
            {
                get
                {
                    List<Dictionary<string, int>> list = new List<Dictionary<string, int>>();
                    if ((this.a_detail_troops_dead != null) && (this.a_detail_troops_dead.Count > 0))
                    {
                        foreach (object entry in this.a_detail_troops_dead)
                        {
                            Dictionary<string, object> rawCounts = entry as Dictionary<string, object>;
                            Dictionary<string, int> counts = new Dictionary<string, int>();
                            foreach (KeyValuePair<string, object> pair in rawCounts)
                            {
                                counts.Add(pair.Key, Convert.ToInt32(pair.Value));
                            }
                            list.Add(counts);
                        }
                    }
                    return list;
                }
            }

            /// <summary>
            /// Same conversion for attacker wounded counts; an empty result makes GetReportTroops
            /// skip the wounded merge.
            /// </summary>
            public List<Dictionary<string, int>> A_detail_troops_wounded
            {
                get
                {
                    List<Dictionary<string, int>> list = new List<Dictionary<string, int>>();
                    if ((this.a_detail_troops_wounded != null) && (this.a_detail_troops_wounded.Count > 0))
                    {
                        foreach (object entry in this.a_detail_troops_wounded)
                        {
                            Dictionary<string, object> rawCounts = entry as Dictionary<string, object>;
                            Dictionary<string, int> counts = new Dictionary<string, int>();
                            foreach (KeyValuePair<string, object> pair in rawCounts)
                            {
                                counts.Add(pair.Key, Convert.ToInt32(pair.Value));
                            }
                            list.Add(counts);
                        }
                    }
                    return list;
                }
            }

            /// <summary>
            /// Defender troop setters strip the "0" key like the attacker ones, and also throw on
            /// null.
            /// </summary>
            public Dictionary<string, int> d_troops_before
            {
                get
                {
                    return this._d_troops_before;
                }
                set
                {
                    if (value.ContainsKey("0"))
                    {
                        value.Remove("0");
                    }
                    this._d_troops_before = value;
                }
            }

            public Dictionary<string, int> d_troops_after
            {
                get
                {
                    return this._d_troops_after;
                }
                set
                {
                    if (value.ContainsKey("0"))
                    {
                        value.Remove("0");
                    }
                    this._d_troops_after = value;
                }
            }

            public Dictionary<string, int> d_troops_wounded
            {
                get
                {
                    return this._d_troops_wounded;
                }
                set
                {
                    if (value.ContainsKey("0"))
                    {
                        value.Remove("0");
                    }
                    this._d_troops_wounded = value;
                }
            }

            /// <summary>
            /// Total traps lost is the sum of the before counts minus the sum of the after counts,
            /// with a missing map counting as 0. Example: before {a:50, b:10} and after {a:20,
            /// b:10} gives 60 - 30 = 30.
            /// </summary>
            public int d_trap_lost
            {
                get
                {
                    int totalBefore = 0;
                    int totalAfter = 0;
                    if (this.d_traps_before != null)
                    {
                        foreach (KeyValuePair<string, int> pair in this.d_traps_before)
                        {
                            totalBefore += pair.Value;
                        }
                    }
                    if (this.d_traps_after != null)
                    {
                        foreach (KeyValuePair<string, int> pair in this.d_traps_after)
                        {
                            totalAfter += pair.Value;
                        }
                    }
                    return (totalBefore - totalAfter);
                }
            }

            /// <summary>
            /// The trap maps feed both d_trap_lost and the trap rows GetReportTroops adds for the
            /// first defender.
            /// </summary>
            public Dictionary<string, int> d_traps_before
            {
                get
                {
                    return this._d_traps_before;
                }
                set
                {
                    if (value.ContainsKey("0"))
                    {
                        value.Remove("0");
                    }
                    this._d_traps_before = value;
                }
            }

            public Dictionary<string, int> d_traps_after
            {
                get
                {
                    return this._d_traps_after;
                }
                set
                {
                    if (value.ContainsKey("0"))
                    {
                        value.Remove("0");
                    }
                    this._d_traps_after = value;
                }
            }

            /// <summary>
            /// Defender boost map, read by the troop boost icon properties; null is accepted.
            /// </summary>
            public Dictionary<string, int> d_troop_boost
            {
                get
                {
                    return this._d_troop_boost;
                }
                set
                {
                    if ((value != null) && value.ContainsKey("0"))
                    {
                        value.Remove("0");
                    }
                    this._d_troop_boost = value;
                }
            }

            public Dictionary<string, float> d_troop_bonus
            {
                get
                {
                    return this._d_troop_bonus;
                }
                set
                {
                    if ((value != null) && value.ContainsKey("0"))
                    {
                        value.Remove("0");
                    }
                    this._d_troop_bonus = value;
                }
            }

            /// <summary>
            /// Talent maps: even after the "0" key is removed, GetDragonTalents still skips entries
            /// whose value isn't positive.
            /// </summary>
            public Dictionary<string, int> a_dragon_talents
            {
                get
                {
                    return this._a_dragon_talents;
                }
                set
                {
                    if ((value != null) && value.ContainsKey("0"))
                    {
                        value.Remove("0");
                    }
                    this._a_dragon_talents = value;
                }
            }

            public Dictionary<string, int> d_dragon_talents
            {
                get
                {
                    return this._d_dragon_talents;
                }
                set
                {
                    if ((value != null) && value.ContainsKey("0"))
                    {
                        value.Remove("0");
                    }
                    this._d_dragon_talents = value;
                }
            }

            /// <summary>
            /// Defender conversions mirror the attacker ones above. Because the list is rebuilt on
            /// every read, the removal of index 0 by ParseContent shows up here.
            /// </summary>
            public List<Dictionary<string, int>> D_detail_troops_rest
            {
                get
                {
                    List<Dictionary<string, int>> list = new List<Dictionary<string, int>>();
                    if ((this.d_detail_troops_rest != null) && (this.d_detail_troops_rest.Count > 0))
                    {
                        foreach (object entry in this.d_detail_troops_rest)
                        {
                            Dictionary<string, object> rawCounts = entry as Dictionary<string, object>;
                            Dictionary<string, int> counts = new Dictionary<string, int>();
                            foreach (KeyValuePair<string, object> pair in rawCounts)
                            {
                                counts.Add(pair.Key, Convert.ToInt32(pair.Value));
                            }
                            list.Add(counts);
                        }
                    }
                    return list;
                }
            }

            /// <summary>
            /// Same conversion for defender dead counts, aligned by index with d_player_id.
            /// </summary>
            public List<Dictionary<string, int>> D_detail_troops_dead
            {
                get
                {
                    List<Dictionary<string, int>> list = new List<Dictionary<string, int>>();
                    if ((this.d_detail_troops_dead != null) && (this.d_detail_troops_dead.Count > 0))
                    {
                        foreach (object entry in this.d_detail_troops_dead)
                        {
                            Dictionary<string, object> rawCounts = entry as Dictionary<string, object>;
                            Dictionary<string, int> counts = new Dictionary<string, int>();
                            foreach (KeyValuePair<string, object> pair in rawCounts)
                            {
                                counts.Add(pair.Key, Convert.ToInt32(pair.Value));
                            }
                            list.Add(counts);
                        }
                    }
                    return list;
                }
            }

            /// <summary>
            /// Same conversion for defender wounded counts; the list may be empty, which
            /// GetReportTroops allows.
            /// </summary>
            public List<Dictionary<string, int>> D_detail_troops_wounded
            {
                get
                {
                    List<Dictionary<string, int>> list = new List<Dictionary<string, int>>();
                    if ((this.d_detail_troops_wounded != null) && (this.d_detail_troops_wounded.Count > 0))
                    {
                        foreach (object entry in this.d_detail_troops_wounded)
                        {
                            Dictionary<string, object> rawCounts = entry as Dictionary<string, object>;
                            Dictionary<string, int> counts = new Dictionary<string, int>();
                            foreach (KeyValuePair<string, object> pair in rawCounts)
                            {
                                counts.Add(pair.Key, Convert.ToInt32(pair.Value));
                            }
                            list.Add(counts);
                        }
                    }
                    return list;
                }
            }
        }
    }
}
