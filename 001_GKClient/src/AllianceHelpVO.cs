/*
 * Holds one alliance help request and builds its localized description from the worker type. desc
 * casts jw_type to WorkerType, picks a translation key from it and reads the values that type
 * needs from content. isSelf compares playerId with the current player's id from PlayerProxy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.I18N;

public class AllianceHelpVO
{
    public int playerId;

    /// <summary>
    /// Sent back when this request is helped; see AllianceHelpListItem.OnHelp.
    /// </summary>
    public long workerId;

    public int helpType;

    public string avatarPath;

    public string name;

    /// <summary>
    /// current and total drive the row's progress label and slider as current/total.
    /// </summary>
    public int current;

    public int total;

    public int jw_type;

    public int jw_subtype;

    /// <summary>
    /// Values keyed by name for desc: building requests read b_type and to_level, and research
    /// requests read t_id and to_level.
    /// </summary>
    public Dictionary<string, object> content;

    public string desc
    {
        get
        {
            // Worker types not handled in the switch leave the description as this empty string.
            var s = string.Empty;
            WorkerType type = (WorkerType)jw_type;
            Dictionary<string, object> param = new Dictionary<string, object>();
            switch (type)
            {
                case WorkerType.BUILDING:
                    var buildTypeId = Convert.ToInt32(content["b_type"]);
                    var to_level = Convert.ToInt32(content["to_level"]);
                    param["level"] = to_level;
                    // The building id is cast to BuildingConstants, and its lowercased enum name
                    // forms the key building.<name>.name.
                    BuildingConstants buildType = (BuildingConstants)buildTypeId;
                    param["build"] = I18n.T("building." + buildType.ToString().ToLower() + ".name");
                    s = I18n.T("alliancehelp.helpbuild.tip", param);
                    break;
                case WorkerType.CASTLE_FIRE:
                    s = I18n.T("alliancehelp.helpfire.tip");
                    break;
                case WorkerType.RESEARCH:
                    param = new Dictionary<string, object>();
                    string id = content["t_id"].ToString();
                    param["research"] = ResearchProxy.Instance.getResearchName(id);
                    param["level"] = Convert.ToInt32(content["to_level"]);
                    s = I18n.T("alliancehelp.helpresearch.tip", param);
                    break;
                case WorkerType.HOSPITAL:
                    s = I18n.T("alliancehelp.helpheal.tip");
                    break;
                case WorkerType.ALLIANCE_QUEST:
                case WorkerType.PERSONAL_QUEST:
                case WorkerType.VIP_QUEST:
                    // The three quest types share one translation key and differ only in the
                    // quest_type parameter.
                    if (type == WorkerType.PERSONAL_QUEST)
                    {
                        param["quest_type"] = I18n.T("common.personal");
                    }
                    else if (type == WorkerType.ALLIANCE_QUEST)
                    {
                        param["quest_type"] = I18n.T("common.alliance");
                    }
                    else if (type == WorkerType.VIP_QUEST)
                    {
                        param["quest_type"] = I18n.T("common.vip");
                    }
                    s = I18n.T("alliancehelp.helpalliancequest.tip", param);
                    break;
            }
            return s;
        }
    }

    public bool isSelf
    {
        get
        {
            // Computed on every read, so it always uses the current player id.
            return playerId == PlayerProxy.Instance.playerId;
        }
    }
}
